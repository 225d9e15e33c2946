/*
 * Drives the home screen's online count, league position, league icon and trend arrow, and the
 * profile window's standings, against the game server. Each test starts from the same returning
 * player through Start, which builds a GameRun and lets the caller seed the server (mostly rival
 * league points) before the five-second wait, so the first league request already sees them. Later
 * changes are made on the server and read back after tapping the league item and waiting. Uid
 * gives the id the game stored for itself, so a test can set the player's own points; Rows returns
 * the loaded standings rows in position order.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue10OnlineLeagueProfileTests
	{
		// A named player past the tutorial, today's daily bonus taken, the game rated: no window opens by itself.
		static GameRun Start(Action<GameServer.Server> server = null)
		{
			var run = new GameRun(() =>
			{
				PlayerPrefs.SetString("playerName", "Tester");
				PlayerPrefs.SetInt("level", 12);
				PlayerPrefs.SetString("newDailyBonusDate", DateTime.Now.Ticks.ToString());
				PlayerPrefs.SetInt("gameRated", 1);
			});
			// The hook runs after the host has started; the wait below gives the first online and
			// league requests time to see what it set.
			if (server != null)
				server(run.Server);
			run.Wait(5);
			return run;
		}

		/// <summary>
		/// Read from PlayerPrefs on each use, so it holds whatever id the game has stored by then
		/// in this run.
		/// </summary>
		static string Uid { get { return PlayerPrefs.GetString("online_uid"); } }

		static string Sprite(GameRun run, string path)
		{
			// Throws when the path finds no object, since the null from Find is dereferenced; the
			// tests only pass paths they expect to exist.
			return run.Find(path).GetComponent<tk2dSprite>().CurrentSprite.name;
		}

		static ProfileLeaguePositionItem[] Rows(GameRun run)
		{
			// Passing true includes inactive rows, which matters because rows out of view are
			// deactivated; only rows marked loaded count, and sorting on the number in
			// positionText ("12." gives 12) gives standings order whatever the child order.
			return run.Find("windows/profile/page2/leaguePositionItems").GetComponentsInChildren<ProfileLeaguePositionItem>(true)
				.Where(r => r.loaded).OrderBy(r => int.Parse(r.positionText.text.TrimEnd('.'))).ToArray();
		}

		[Fact]
		public void HomeShowsOnlineCountAndLeaguePositionThenOfflineWithoutServer()
		{
			// With one rival at 500 points the player ranks below it, so the label shows second,
			// and the online count is 1.
			using (var run = Start(s => s.SetLeaguePoints("rival", 500)))
			{
				Assert.Equal("1 online", run.Text("homeController/onlineInfoTextMesh"));
				Assert.Equal("2.", run.Text("homeController/leaguePosition"));
				// Stopping the server and then tapping the league item is what turns both labels
				// to their offline texts.
				run.Server.Stop();
				Assert.True(run.Tap("homeController/leagueItem"));
				run.Wait(1);
				Assert.Equal("- offline -", run.Text("homeController/onlineInfoTextMesh"));
				Assert.Equal("offline", run.Text("homeController/leaguePosition"));
			}
		}

		[Fact]
		public void LeaguePointsPastThresholdOpenNewLeagueWindowOnce()
		{
			using (var run = Start())
			{
				Assert.False(run.Shown("windows/newLeague"));
				// 1500 points put the player in the silver league; the window only appears after
				// the next refresh through the league item.
				run.Server.SetLeaguePoints(Uid, 1500);
				run.Tap("homeController/leagueItem");
				run.Wait(3);
				Assert.True(run.Shown("windows/newLeague"));
				Assert.Equal("You are now in the SILVER league!", run.Text("windows/newLeague/leagueText"));
				Assert.Equal("league_silver", Sprite(run, "homeController/leagueIcon"));
				run.Send("windows/newLeague", "HideWindow");
				run.Wait(3);
				Assert.False(run.Shown("windows/newLeague"));
				// After a restart the window stays shut while the icon is still silver, so having
				// shown it once carries across a restart.
				run.Restart();
				run.Wait(5);
				Assert.False(run.Shown("windows/newLeague"));
				Assert.Equal("league_silver", Sprite(run, "homeController/leagueIcon"));
			}
		}

		[Fact]
		public void ProfileShowsStatsAndStandingsWithPlayersRow()
		{
			using (var run = Start(s => s.SetLeaguePoints("rival", 500)))
			{
				// Set after the start, so they take effect when the profile opens; the photo
				// texture check below needs the non-guest flag and fcbId.
				PlayerPrefs.SetInt("playerIsGuest", 0);
				PlayerPrefs.SetString("fcbId", "100001");
				Assert.True(run.Tap("homeController/playerInfoButton"));
				run.Wait(2);
				string screen = run.Screen();
				Assert.Contains("windows/profile/playerNameShadow: \"Tester\"", screen);
				Assert.Contains("statTitle: \"Quests done\"", screen);
				Assert.Contains("statValue: \"???\"", screen);
				var rows = Rows(run);
				// In position order the rival's row shows "-" as its name and the player's row
				// shows the stored name, second; only the player's row is online.
				Assert.Equal(new[] { "-", "Tester" }, rows.Select(r => r.nameText.text));
				Assert.Equal(new[] { "offline", "online" }, rows.Select(r => r.onlineSprite.CurrentSprite.name));
				// The player's row has its name tinted; its green channel is compared to 227/255
				// to three decimal places.
				Assert.Equal(227f / 255, rows[1].nameText.color.g, 3);
				Assert.NotNull(run.Find("windows/profile/playerFoto").GetComponent<Renderer>().material.mainTexture);
				// The focus marker is reparented under the player's row.
				Assert.Same(rows[1].transform, run.Find("windows/profile").GetComponent<ProfileWindow>().leaguPosFocus.transform.parent);
			}
		}

		[Fact]
		public void NetworkLossShowsOfflineAndItsReturnOnline()
		{
			using (var run = Start())
			{
				// Only reachability changes while the server keeps running; the count turns
				// offline within a second and comes back without any tap.
				Player.InternetReachability = NetworkReachability.NotReachable;
				run.Wait(1);
				Assert.Equal("- offline -", run.Text("homeController/onlineInfoTextMesh"));
				Player.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				run.Wait(1);
				Assert.Equal("1 online", run.Text("homeController/onlineInfoTextMesh"));
			}
		}

		// Falling back shows the red arrow, climbing the green one, no change none (home and profile).
		[Fact]
		public void TrendArrowFollowsThePositionChange()
		{
			using (var run = Start())
			{
				run.Tap("homeController/playerInfoButton");
				run.Wait(2);
				// The run starts with no rivals set, and at this first open there is no change in
				// position to show.
				Assert.False(run.Shown("windows/profile/playerPositionTrend"));
				run.Send("windows/profile", "HideWindow");
				// A rival at 100 points moves the player from first, alone, to second: a fall, so
				// the red arrow shows on home and then in the profile.
				run.Server.SetLeaguePoints("rival", 100);
				run.Tap("homeController/leagueItem");
				run.Wait(1);
				Assert.Equal("2.", run.Text("homeController/leaguePosition"));
				Assert.True(run.Shown("homeController/leagueTrend"));
				Assert.Equal("SipkaCervena", Sprite(run, "homeController/leagueTrend"));
				run.Tap("homeController/playerInfoButton");
				run.Wait(2);
				Assert.Equal("SipkaCervena", Sprite(run, "windows/profile/playerPositionTrend"));
				// 200 points pass the rival's 100, so the player goes from second to first and the
				// arrow turns green; the next refresh, with no change, hides it.
				run.Server.SetLeaguePoints(Uid, 200);
				run.Tap("homeController/leagueItem");
				run.Wait(1);
				Assert.Equal("SipkaZelena", Sprite(run, "homeController/leagueTrend"));
				run.Tap("homeController/leagueItem");
				run.Wait(1);
				Assert.False(run.Shown("homeController/leagueTrend"));
			}
		}

		// The error text shows when the standings cannot load, also after an earlier load hid it.
		[Fact]
		public void ProfileShowsErrorWhenStandingsCannotLoad()
		{
			using (var run = Start())
			{
				run.Tap("homeController/playerInfoButton");
				run.Wait(2);
				// The first open loads the standings and hides the text; the second, with the
				// server stopped, must show it again and leave every row inactive.
				Assert.False(run.Shown("windows/profile/page2/leaguePostionInfoText"));
				run.Send("windows/profile", "HideWindow");
				run.Wait(1);
				run.Server.Stop();
				run.Tap("homeController/playerInfoButton");
				run.Wait(2);
				Assert.True(run.Shown("windows/profile/page2/leaguePostionInfoText"));
				Assert.Equal("Unable to connect", run.Text("windows/profile/page2/leaguePostionInfoText"));
				Assert.DoesNotContain(Rows(run), r => r.gameObject.activeSelf);
			}
		}

		// A long list opens scrolled to the player's row, also when reopened, and the finger scrolls it to the top.
		[Fact]
		public void LongStandingsOpenAtPlayersRowAndScrollToTop()
		{
			using (var run = Start(s =>
			{
				// Twenty rivals at 100 to 2000 points plus the player make 21 rows; each open must
				// show the last row (index 20) and not the first.
				for (int i = 1; i <= 20; i++)
					s.SetLeaguePoints("rival" + i, i * 100);
			}))
			{
				ProfileLeaguePositionItem[] rows = null;
				// HideWindow before every open makes both rounds go the same way; the second round
				// checks that reopening scrolls to the row again.
				for (int open = 0; open < 2; open++)
				{
					run.Send("windows/profile", "HideWindow");
					run.Tap("homeController/playerInfoButton");
					run.Wait(2);
					rows = Rows(run);
					Assert.Equal(21, rows.Length);
					Assert.True(rows[20].gameObject.activeSelf);
					Assert.False(rows[0].gameObject.activeSelf);
				}
				// Ten Moved touches, each with a y delta of -100, scroll the list until the first
				// row shows and the last has left the view.
				TouchScreen.Queue(Enumerable.Range(0, 10).Select(i => new[] { TouchScreen.Make(TouchPhase.Moved, new Vector2(512, 300), new Vector2(0, -100)) }));
				run.Wait(1);
				Assert.True(rows[0].gameObject.activeSelf);
				Assert.False(rows[20].gameObject.activeSelf);
			}
		}
	}
}
