/*
 * Holds shared, mutable state as public static fields with starting values, so any code can read
 * or overwrite it without an instance. Nothing here orders or guards those reads and writes.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RenteNix
{
    public static class GameManagerStatics
    {

        /// <summary>
        /// Until assigned, this holds DateTime's default, DateTime.MinValue.
        /// </summary>
        public static System.DateTime serverTime;


        public static bool firstTimeLoad = true;

        public static int machineToLoad = 1;

        /// <summary>
        /// One list instance is shared, so additions from any caller persist until it is cleared or
        /// replaced.
        /// </summary>
        public static List<int> machinesToAnimate = new List<int>();

        public static bool showAnimWindowInMenu = false;

        /// <summary>
        /// Nullable, so null can mean no stored position, as distinct from 0.
        /// </summary>
        public static float? homeMachinesPosition = null;

        public static bool firtsTimeInGame = true;

        public static bool loadMachineFromGame = false;

        public static SolvoTix.Tuple<MachineInfo, int> lastLevelProgressInfo = null;

        public static string tournamentId = null;

        /// <summary>
        /// The anti-cheat library's obscured types keep values encoded in memory and convert
        /// implicitly from plain literals such as 0.
        /// </summary>
        public static ObscuredInt tournamentCredits = 0;
        public static ObscuredInt tournamentMachineId = 0;
        public static ObscuredInt tournamentBuyIn = 0;
        public static ObscuredInt tournamentBuyInOriginal = 0;
        public static ObscuredInt tournamentMaxBet = 0;
        public static ObscuredBool tournamentForBeginner = false;

        public static WindowType openWindowAtSceneStart = WindowType.none;

        public static ObscuredString tournamentReBuyItem = "coins_tournament_rebuy";
        public static ObscuredString tournamentReBuyItemBig = "coins_tournament_rebuy_big";
        public static ObscuredString tournamentReBuyItemVeryBig = "coins_tournament_rebuy_verybig";

        public static ObscuredBool dailyBonusLoadBonusGame = false;
        public static ObscuredInt dailyBonusBet = 0;


        public static ObscuredInt hitVersion = 2;

        public static SceneMode sceneMode = SceneMode.home;

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public static ObscuredString gcmId = null;

    }
}
