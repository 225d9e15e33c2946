using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RenteNix;
using UnityEngine;

namespace RenteNixHost
{
	// The windows under "windows" (inactive, one per WindowType) and what the scene holds for them.
	public static class HomeWindows
	{
		// By WindowType, in the enum's order (none first).
		static readonly Type[] classes = { null, typeof(DialogVindow), typeof(MachineInfoWindow), typeof(QuestsMenuWindow),
			typeof(VideoRewardWindow), typeof(TournamentWinWindow), typeof(GoToWorldWindow), typeof(NewVersionVindow),
			typeof(NewLeagueWindow), typeof(DailyBonus), typeof(CoinStore), typeof(CoinStore), typeof(SettingsWindow),
			typeof(TournamentsMenuWindow), typeof(FreeCoinsWindow), typeof(RateUsWindow), typeof(EnterNameWindow), typeof(ProfileWindow) };

		// The given windows, or all of them; list entries are made before the scene is filled.
		public static void Build(GameObject windows, params WindowType[] types)
		{
			if (types.Length == 0)
				types = Enumerable.Range(1, classes.Length - 1).Select(i => (WindowType)i).ToArray();
			foreach (WindowType t in types)
			{
				GameObject go = Host.Obj(t.ToString(), windows, classes[(int)t]);
				go.GetComponent<Window>().windowType = t;
				go.SetActive(false);
			}
			var leagues = Host.Config("leagues").Elements("league").Select(l => "league_" + ((string)l.Attribute("name")).ToLower()).ToList();
			foreach (MachineInfoWindow w in windows.GetComponentsInChildren<MachineInfoWindow>(true))
			{
				w.leagueSprites.AddRange(leagues);
				w.infoItems.AddRange(Items<MachineInfoItem>(w, "infoItem", 8));
			}
			foreach (NewLeagueWindow w in windows.GetComponentsInChildren<NewLeagueWindow>(true))
				w.leagueSprites.AddRange(leagues);
			foreach (ProfileWindow w in windows.GetComponentsInChildren<ProfileWindow>(true))
			{
				w.leagueSprites.AddRange(leagues);
				w.leagueItems.AddRange(Items<ProfileLeagueItem>(w, "leagueItem", 4));
			}
			foreach (RateUsWindow w in windows.GetComponentsInChildren<RateUsWindow>(true))
				w.rateStars = Items<tk2dSprite>(w, "rateStar", 5).ToArray();
			foreach (DailyBonus w in windows.GetComponentsInChildren<DailyBonus>(true))
				w.bonusGames.AddRange(Items<DailyBonusGame>(w, "bonusGame", 3));
			foreach (GoToWorldWindow w in windows.GetComponentsInChildren<GoToWorldWindow>(true))
				w.worlds = Items<WorldItem>(w, "worldItem", Host.Config("worlds").Elements("world").Count()).ToArray();
			foreach (FreeCoinsWindow w in windows.GetComponentsInChildren<FreeCoinsWindow>(true))
			{
				foreach (FreeCoins.FreeCoinsEnum type in Enum.GetValues(typeof(FreeCoins.FreeCoinsEnum)))
				{
					FreeCoinsItem item = Host.Obj(type.ToString(), w.gameObject, typeof(FreeCoinsItem)).GetComponent<FreeCoinsItem>();
					item.type = type;
					item.freeCoinsMenu = w;
					w.items.Add(item);
				}
			}
		}

		// After the filler: what a filled field cannot say.
		public static void Complete(GameObject windows)
		{
			foreach (WorldItem item in windows.GetComponentsInChildren<WorldItem>(true))
			{
				UnityEngine.Object.DestroyImmediate(item.world.gameObject);
				item.world = null;
				item.gameObject.AddComponent<BundleDownloader>();
			}
			foreach (QuestsMenuWindow w in windows.GetComponentsInChildren<QuestsMenuWindow>(true))
			{
				Host.Bind(w.royalTab.gameObject, w.gameObject, "ShowRoyal");
				Host.Bind(w.inGameTab.gameObject, w.gameObject, "ShowInGame");
				Host.Bind(w.collectionTab.gameObject, w.gameObject, "ShowCollections");
			}
			foreach (SettingsWindow w in windows.GetComponentsInChildren<SettingsWindow>(true))
			{
				Host.Bind(Host.Obj("stoneHengeButton", w.gameObject), w.gameObject, "OpenStoneHangeUrl");
				Host.Bind(Host.Obj("helpButton", w.gameObject), w.gameObject, "OpenHelpUrl");
				Host.Bind(Host.Obj("rateUsButton", w.rateGroup), w.gameObject, "OpenRateUsUrl");
			}
			foreach (ProfileWindow w in windows.GetComponentsInChildren<ProfileWindow>(true))
			{
				// Page 1: the stats; page 2: the standings, rows shown within 250 of its middle, the first one on top.
				w.statsGroup.transform.SetParent(w.page1.transform, false);
				w.leaguePostionInfoText.transform.SetParent(w.page2.transform, false);
				w.leaguePositionItems.transform.SetParent(w.page2.transform, false);
				w.leaguePosItem.transform.SetParent(w.leaguePositionItems.transform, false);
				w.leaguePosItem.transform.localPosition = new Vector3(0, 220, 0);
				UnityEngine.Object.DestroyImmediate(w.leaguePosItem.leaguePositionObject);
				w.leaguePosItem.leaguePositionObject = w.page2;
			}
			foreach (MachineInfoItem item in windows.GetComponentsInChildren<MachineInfoItem>(true))
				item.icon.gameObject.AddComponent<Highlight>();
			foreach (TournamentItem item in windows.GetComponentsInChildren<TournamentItem>(true))
			{
				item.normalMaterial = new Material();
				item.grayMaterial = new Material();
				item.gameObject.AddComponent<BundleDownloader>();
			}
			int icons = Host.Config("quests").Descendants("collection").Max(c => (int)c.Attribute("needed"));
			foreach (QuestsMenuWindow w in windows.GetComponentsInChildren<QuestsMenuWindow>(true))
				w.collectQuestPrefab.icons.AddRange(Items<tk2dSprite>(w.collectQuestPrefab, "icon", icons));
		}

		static List<T> Items<T>(Component owner, string name, int count) where T : Component
		{
			return Enumerable.Range(0, count).Select(i => Host.Obj(name + i, owner.gameObject, typeof(T)).GetComponent<T>()).ToList();
		}
	}
}
