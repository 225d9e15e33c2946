/*
 * Creates the window objects under the windows root, one inactive object per requested WindowType,
 * and supplies what each window needs before and after Host.Fill runs. Build makes each window and
 * its repeated entries, with counts fixed here or read from the leagues, worlds and quests
 * configs. Complete then reparents parts, adds sprites, effects and downloaders, and binds close
 * and tab buttons. HomeScene.Build calls it with every type and BuildLoaderGame with five; both
 * call Build, then Host.Fill, then Complete. Lookups pass true to GetComponentsInChildren because
 * the windows are inactive, and a type that was not built simply yields no matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
			// With no types given, every WindowType from 1 to classes.Length - 1 is built, here 1
			// to 17, skipping none at 0; each enum value indexes classes directly.
			if (types.Length == 0)
				types = Enumerable.Range(1, classes.Length - 1).Select(i => (WindowType)i).ToArray();
			foreach (WindowType t in types)
			{
				// Each window object is named after its WindowType, and the window is deactivated
				// only after its type is set.
				GameObject go = Host.Obj(t.ToString(), windows, classes[(int)t]);
				go.GetComponent<Window>().windowType = t;
				go.SetActive(false);
			}
			// There is one sprite name per league element; for example, name="Gold" becomes
			// league_gold. AddRange copies the entries into each window that shows leagues.
			var leagues = Host.Config("leagues").Elements("league").Select(l => "league_" + ((string)l.Attribute("name")).ToLower()).ToList();
			foreach (MachineInfoWindow w in windows.GetComponentsInChildren<MachineInfoWindow>(true))
			{
				w.leagueSprites.AddRange(leagues);
				// Makes eight children, infoItem0 to infoItem7, in order.
				w.infoItems.AddRange(Items<MachineInfoItem>(w, "infoItem", 8));
				// The league badge of the diamonds item.
				w.diamondPercents = Host.Obj("diamondPercents", w.gameObject);
				w.leagueIcon = Host.Obj("leagueIcon", w.diamondPercents, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
				w.leagueText = Host.Obj("leagueText", w.diamondPercents, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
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
			{
				w.bonusGames.AddRange(Items<DailyBonusGame>(w, "bonusGame", 3));
				// One start button, moved to the picked game; the prize texts turn with the wheel.
				w.bonusStartButton = Host.Obj("bonusStartButton", w.gameObject, typeof(AlphaHelper), typeof(tk2dUIItem), typeof(tk2dSprite)).GetComponent<AlphaHelper>();
				w.bonusStart = w.bonusStartButton.GetComponent<tk2dUIItem>();
				foreach (DailyBonusGame g in w.bonusGames)
				{
					g.startButton = w.bonusStartButton;
					g.ram = Host.Obj("ram", g.gameObject, typeof(tk2dSprite));
				}
				w.wheel = Host.Obj("wheel", w.gameObject);
				// The bet text is a child of the wheel, placed 163 up from the wheel's centre.
				w.bet = Host.Obj("bet", w.wheel, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
				w.bet.transform.localPosition = new Vector3(0, 163, 0);
			}
			foreach (GoToWorldWindow w in windows.GetComponentsInChildren<GoToWorldWindow>(true))
				w.worlds = Items<WorldItem>(w, "worldItem", Host.Config("worlds").Elements("world").Count()).ToArray();
			foreach (FreeCoinsWindow w in windows.GetComponentsInChildren<FreeCoinsWindow>(true))
			{
				// Makes one item per FreeCoinsEnum value, named after the value and pointing back
				// at its window.
				foreach (FreeCoins.FreeCoinsEnum type in Enum.GetValues(typeof(FreeCoins.FreeCoinsEnum)))
				{
					FreeCoinsItem item = Host.Obj(type.ToString(), w.gameObject, typeof(FreeCoinsItem)).GetComponent<FreeCoinsItem>();
					item.type = type;
					item.freeCoinsMenu = w;
					w.items.Add(item);
				}
			}
			foreach (VideoRewardWindow w in windows.GetComponentsInChildren<VideoRewardWindow>(true))
			{
				w.chests = Host.Obj("chests", w.gameObject, typeof(Chests)).GetComponent<Chests>();
				w.chests.chests.AddRange(Items<TreasureChest>(w.chests, "chest", 4));
				// lastTreasure is private, so it is set by reflection, and only on the fourth and
				// last chest.
				typeof(TreasureChest).GetField("lastTreasure", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(w.chests.chests.Last(), true);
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
			foreach (GoToWorldWindow w in windows.GetComponentsInChildren<GoToWorldWindow>(true))
				Host.Bind(Host.Obj("closeButton", w.gameObject), w.gameObject, "HideWindow");
			foreach (QuestsMenuWindow w in windows.GetComponentsInChildren<QuestsMenuWindow>(true))
			{
				Host.Bind(w.royalTab.gameObject, w.gameObject, "ShowRoyal");
				Host.Bind(w.inGameTab.gameObject, w.gameObject, "ShowInGame");
				Host.Bind(w.collectionTab.gameObject, w.gameObject, "ShowCollections");
				Host.Bind(Host.Obj("closeButton", w.gameObject), w.gameObject, "WannaHideWindow");
				// Each tab's rows are in the tab's group.
				w.royalItems.transform.SetParent(w.royal.transform, false);
				w.inGameItems.transform.SetParent(w.inGame.transform, false);
				w.collectionItems.transform.SetParent(w.collection.transform, false);
			}
			foreach (SettingsWindow w in windows.GetComponentsInChildren<SettingsWindow>(true))
			{
				Host.Bind(Host.Obj("stoneHengeButton", w.gameObject), w.gameObject, "OpenStoneHangeUrl");
				Host.Bind(Host.Obj("helpButton", w.gameObject), w.gameObject, "OpenHelpUrl");
				// The rate-us button is placed in the rate group, not on the window root.
				Host.Bind(Host.Obj("rateUsButton", w.rateGroup), w.gameObject, "OpenRateUsUrl");
				Host.Bind(Host.Obj("closeButton", w.gameObject), w.gameObject, "WannaHideWindow");
			}
			foreach (EnterNameWindow w in windows.GetComponentsInChildren<EnterNameWindow>(true))
				w.CFX_EffectPrefab.AddComponent<ParticleSystem>();
			foreach (FreeCoinsItem item in windows.GetComponentsInChildren<FreeCoinsItem>(true))
			{
				// This runs after the fill because timeText, done and getButton are read here, and
				// nothing in this file sets them.
				item.timeText.gameObject.SetActive(false);
				Sprite(item.done, "done");
				Sprite(item.getButton.gameObject, "getButton");
			}
			foreach (TreasureChest chest in windows.GetComponentsInChildren<TreasureChest>(true))
			{
				// Field reads the chest's private claimButton. The button starts hidden, and a tap
				// sends GetBonus to the chest itself.
				GameObject button = Sprite(Field(chest, "claimButton"), "claimButton");
				button.SetActive(false);
				Host.Bind(button, chest.gameObject, "GetBonus");
				Sprite(Field(chest, "nike"), "nike");
			}
			foreach (CoinStore w in windows.GetComponentsInChildren<CoinStore>(true))
				Host.SetLayer(w.itemPrefab.gameObject, "window");
			foreach (DailyBonus w in windows.GetComponentsInChildren<DailyBonus>(true))
				w.CFX_EffectPrefab.AddComponent<ParticleSystem>();
			foreach (ProfileWindow w in windows.GetComponentsInChildren<ProfileWindow>(true))
			{
				// Page 1: the stats; page 2: the standings, rows shown within 250 of its middle, the first one on top.
				w.statsGroup.transform.SetParent(w.page1.transform, false);
				w.leaguePostionInfoText.transform.SetParent(w.page2.transform, false);
				w.leaguePositionItems.transform.SetParent(w.page2.transform, false);
				w.leaguePosItem.transform.SetParent(w.leaguePositionItems.transform, false);
				// The row template sits 220 up on page 2. Its own position object is destroyed and
				// page 2 takes its place.
				w.leaguePosItem.transform.localPosition = new Vector3(0, 220, 0);
				UnityEngine.Object.DestroyImmediate(w.leaguePosItem.leaguePositionObject);
				w.leaguePosItem.leaguePositionObject = w.page2;
				Host.Bind(Host.Obj("closeButton", w.gameObject), w.gameObject, "WannaHideWindow");
			}
			foreach (MachineInfoItem item in windows.GetComponentsInChildren<MachineInfoItem>(true))
				item.icon.gameObject.AddComponent<Highlight>();
			// The windows with nothing else to complete: a close button each.
			foreach (Window w in windows.GetComponentsInChildren<Window>(true))
				if (w is RateUsWindow || w is MachineInfoWindow || w is FreeCoinsWindow || w is CoinStore || w is VideoRewardWindow || w is TournamentsMenuWindow)
					Host.Bind(Host.Obj("closeButton", w.gameObject), w.gameObject, "WannaHideWindow");
			foreach (TournamentItem item in windows.GetComponentsInChildren<TournamentItem>(true))
			{
				// Each tournament item gets fresh materials and a downloader, and its unlock text
				// moves under the lock so it shows with it.
				item.normalMaterial = new Material();
				item.grayMaterial = new Material();
				item.gameObject.AddComponent<BundleDownloader>();
				item.unlockLevelText.transform.SetParent(item.lockObject.transform, false);
			}
			// The number of icon slots is the largest needed value of any collection in the quests
			// config; for example, needed values 3, 5 and 4 give 5. Max throws when the config has
			// no collection.
			int icons = Host.Config("quests").Descendants("collection").Max(c => (int)c.Attribute("needed"));
			foreach (QuestsMenuWindow w in windows.GetComponentsInChildren<QuestsMenuWindow>(true))
			{
				w.collectQuestPrefab.icons.AddRange(Items<tk2dSprite>(w.collectQuestPrefab, "icon", icons));
				// A collection row's reward group holds its coins and count.
				w.collectQuestPrefab.coins.transform.SetParent(w.collectQuestPrefab.rewards.transform, false);
				w.collectQuestPrefab.infoText.transform.SetParent(w.collectQuestPrefab.rewards.transform, false);
			}
		}

		/// <summary>
		/// Returns the same object so the call can be wrapped, as it is for the chest's claim
		/// button.
		/// </summary>
		static GameObject Sprite(GameObject go, string name)
		{
			go.AddComponent<tk2dSprite>().SetSprite(name);
			return go;
		}

		/// <summary>
		/// Reads a private instance field of TreasureChest by name and casts the value to
		/// GameObject.
		/// </summary>
		static GameObject Field(TreasureChest chest, string name)
		{
			return (GameObject)typeof(TreasureChest).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chest);
		}

		/// <summary>
		/// Makes count children named name0 to name(count-1) under the owner's object, one T each,
		/// and returns them in that order; a count of 0 gives an empty list.
		/// </summary>
		static List<T> Items<T>(Component owner, string name, int count) where T : Component
		{
			return Enumerable.Range(0, count).Select(i => Host.Obj(name + i, owner.gameObject, typeof(T)).GetComponent<T>()).ToList();
		}
	}
}
