#region

using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace RenteNix
{
    /// <summary>
    /// Tournament description parsed from a server node. IsValid tells whether the tournament's
    /// machine is known to GameManager.
    /// </summary>
    public class TournamentInfo : IXmlInfo
    {
        public TournamentInfo(XElement xel)
        {
            Load(xel);
        }

        public bool IsValid { get; protected set; }

        public ObscuredString tournamentId { get; private set; }
        public ObscuredInt automatId { get; set; }

        public ObscuredInt buyIn { get; set; }
        public ObscuredInt maxBet { get; set; } // basic bet мах значение ставки туда проставляют
        public ObscuredBool forBeginner { get; set; }
        public ObscuredInt win { get; set; }
        public ObscuredInt paidPositions { get; private set; } // плотиться позиций - paidPositions (сколько позиций призовитых минимум)


        public ObscuredInt userCount { get; protected set; } // сколько всего юзеров участвуют
        public ObscuredDouble start { get; protected set; } // start - время начало турнира
        public ObscuredDouble finish { get; protected set; } // finish время - конца турнира
        public ObscuredInt points { get; protected set; } // сколько очков наиграл
        public ObscuredInt position { get; protected set; } // на каком месте находишься
        public ObscuredInt remaining { get; protected set; } // remaining - осталось ли времени на турнире до заврешение


        /// <summary>
        /// The machine lookup runs first. If the machine is unknown, IsValid is false, every other
        /// field keeps its default, and the method returns early.
        /// </summary>
        public virtual void Load(XElement xel)
        {
            tournamentId = xel.ChildStringValue("tournamentId");
            automatId = xel.ChildIntValue("automatId");
            // скипаем если играем на машине которой не добавлен
            GameManager gm = SolvoTix.MonoSingleton<GameManager>.Instance;

            // GameManager must already hold its machine list, because this runs inside the
            // constructor.
            var mi = gm.GetMachineInfoByAssetNum(automatId);
            if (mi == null)
            {
                IsValid = false;
                return;
            }

            // Паспортные данные турнира
            buyIn = xel.ChildIntValue("buyIn");
            win = xel.ChildIntValue("win");
            maxBet = xel.ChildIntValue("maxBet");
            // Only exactly 1 means a beginner tournament. A missing node or any other value gives
            // false.
            forBeginner = (xel.ChildIntValue("forBeginner", 0) == 1);
            paidPositions = xel.ChildIntValue("paidPositions");


            userCount = xel.ChildIntValue("userCount");
            start = xel.ChildDoubleValue("start");
            finish = xel.ChildDoubleValue("finish");


            points = xel.ChildIntValue("points");
            position = xel.ChildIntValue("position");
            remaining = xel.ChildIntValue("remaining");

            IsValid = true;
        }
    }
}
