/*
 * Plays tournaments end to end against the game's server object: the menu tabs and history, the
 * home badges, joining a round that first downloads its machine, the in-game ranking panel, prize
 * claims and the offline messages. Start signs in Alice at level 30 with 50,000 coins and can take
 * a custom server; Post sends requests as other clients straight to the server's Answer, bypassing
 * the game; EndTournament closes a round. Rows reads the listed names, sorted so that scene order
 * does not matter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue9TournamentsTests
	{
		// A signed-in player (uid u-alice) at level 30 with 50,000 coins.
		static GameRun Start(GameServer.Server server = null)
		{
			return new GameRun(() =>
			{
				PlayerPrefs.SetString("playerName", "Alice");
				PlayerPrefs.SetInt("playerIsGuest", 0);
				PlayerPrefs.SetString("online_uid", "u-alice");
				PlayerPrefs.SetInt("level", 30);
				PlayerPrefs.SetString("credits", "50000");
			}, server);
		}

		// Another client's request, straight to the server.
		static System.Xml.Linq.XElement Post(GameRun run, string path, params string[] kv)
		{
			var q = new Dictionary<string, string>();
			// kv is read as key, value pairs; a repeated key keeps its last value.
			for (int i = 0; i < kv.Length; i += 2)
				q[kv[i]] = kv[i + 1];
			// The reply is XML; tests look for a prize element in it.
			return run.Server.Game.Answer(path, q);
		}

		static List<string> Rows(GameRun run)
		{
			// The names are sorted alphabetically, so the result does not depend on the order that
			// FindObjectsOfType returns.
			return Object.FindObjectsOfType<TournamentItem>().Select(t => t.descText.text).OrderBy(n => n).ToList();
		}

		static void OpenMenu(GameRun run)
		{
			run.Wait(3);
			Assert.True(run.Tap("homeController/tournamentsButton"));
			run.Wait(1);
		}

		// Alice and Bob played high101-1, which has ended: Alice won.
		static void FinishedWin(GameRun run)
		{
			// Alice's 20,000 points against Bob's 5,000 put her first when the round ends.
			Post(run, "/tournamenthit", "uid", "u-alice", "tid", "high101-1", "points", "20000");
			Post(run, "/tournamenthit", "uid", "u-bob", "tid", "high101-1", "points", "5000");
			Assert.True(run.Server.EndTournament("high101-1"));
		}

		[Fact]
		public void MenuListsTournamentsByTabAndHistoryShowsTheWin()
		{
			using (var run = Start())
			{
				FinishedWin(run);
				OpenMenu(run);
				Assert.Equal(new[] { "Dragon Hoard", "Mega Diamonds", "Viking Gold", "Wild Fruits" }, Rows(run));
				run.Tap("windows/tournaments/tournametsTab");
				// This tab holds the round that JoinHigh joins, high101-1.
				Assert.Equal(new[] { "Gump Gold" }, Rows(run));
				run.Tap("windows/tournaments/historyTab");
				Assert.Equal("1", run.Text("windows/tournaments/historyNumero"));
				Assert.Equal("1.", run.Text("windows/tournaments/tournamentHistoryItem/positionText"));
				Assert.Equal("$83,333", run.Text("windows/tournaments/tournamentHistoryItem/prizeText"));
			}
		}

		[Fact]
		public void HomeShowsTournamentPlayersAndWins()
		{
			using (var run = Start())
			{
				FinishedWin(run);
				Post(run, "/tournamenthit", "uid", "u-bob", "tid", "low102-1", "points", "2000");
				Post(run, "/tournamenthit", "uid", "u-carl", "tid", "low103-1", "points", "1000");
				run.Wait(3);
				Assert.Equal("2", run.Text("homeController/tournamentsPlayersText"));
				Assert.True(run.Shown("homeController/tournamentsPlayersBubble"));
				Assert.Equal("1", run.Text("homeController/tournamentsNumWinObj/tournamentsNumWinText"));
				Assert.True(run.Find("homeController/tournamentsNumWinObj").activeSelf);
			}
		}

		[Fact]
		public void PlayDownloadsTheMachineThenLoadsItInTheTournament()
		{
			using (var run = Start())
			{
				OpenMenu(run);
				var row = run.Find("windows/tournaments/tournamentItem").GetComponent<TournamentItem>();
				Assert.Equal("The machine will be downloaded.", row.bundleInfoText.text);
				Assert.True(run.Tap("windows/tournaments/tournamentItem/playButton"));
				// Right after the tap, the progress bar is already at full width.
				Assert.Equal(1f, row.progressBar.bar.ClipRect.width);
				run.Wait(3);
				Assert.Equal("loadergame", Application.loadedLevelName);
				Assert.Equal("low203-1", GameManagerStatics.tournamentId);
				Assert.Equal(5000, (int)GameManagerStatics.tournamentCredits);
				Assert.True(File.Exists(Path.Combine(run.DataFolder, "machine203.unity3d")));
				// Entry took the 5,000 buy-in: 50,000 became 45,000, and the round starts with
				// 5,000 tournament credits.
				Assert.Equal("45000", PlayerPrefs.GetString("credits"));
			}
		}

		// Six low rounds, the first of three hours: its row shows the hours, and the list scrolls until the last row
		// reaches the second slot (four rows of 250).
		[Fact]
		public void LongRoundShowsItsHoursAndALongListScrollsToItsEnd()
		{
			// A private folder holds a copy of products.xml and six generated rounds, so the
			// server starts with this list only.
			string folder = Path.Combine(Path.GetTempPath(), "rentenix-server-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.Copy(Path.Combine(System.AppContext.BaseDirectory, "products.xml"), Path.Combine(folder, "products.xml"));
			// Round i has a buy-in of 6,000 minus 1,000·i (6,000 down to 1,000) and asset 101 to
			// 105, then 101 again; only round 0 lasts 180 minutes, the rest 30.
			File.WriteAllText(Path.Combine(folder, "tournaments.xml"), "<tournaments>" + string.Concat(Enumerable.Range(0, 6).Select(i =>
				"<tournament id=\"low" + i + "\" asset=\"10" + (i % 5 + 1) + "\" buyIn=\"" + (6000 - i * 1000) + "\" win=\"20000\" maxBet=\"50\" forBeginner=\"0\" paidPositions=\"3\" minutes=\"" + (i == 0 ? 180 : 30) + "\" />")) + "</tournaments>");
			using (var run = Start(new GameServer.Server(folder)))
			{
				OpenMenu(run);
				// The 180-minute round shows hours, 02:5x:xx; a 30-minute clone shows 29:xx.
				Assert.Matches(@"^02:5\d:\d\d$", run.Text("windows/tournaments/tournamentItem/timeText"));
				Assert.Matches(@"^29:\d\d$", run.Text("windows/tournaments/tournamentItem(Clone)/timeText"));
				// Twenty touch frames of 100 units each ask for 2,000, more than the list can
				// scroll, so its position stops at the limit of 1,000.
				TouchScreen.Queue(Enumerable.Range(0, 20).Select(i => new[] { TouchScreen.Make(TouchPhase.Moved, new Vector2(512, 300), new Vector2(0, 100)) }));
				run.Wait(1);
				Assert.Equal(4 * 250f, run.Find("windows/tournaments/tournamentItems").transform.localPosition.y);
			}
			// The server folder is removed once the run is disposed.
			Directory.Delete(folder, true);
		}

		static void JoinHigh(GameRun run)
		{
			OpenMenu(run);
			run.Tap("windows/tournaments/tournametsTab");
			Assert.True(run.Tap("windows/tournaments/tournamentItem/playButton"));
			run.Wait(5);
			Assert.Equal("loadergame", Application.loadedLevelName);
		}

		[Fact]
		public void PanelRanksTwoPlayersAndTheWinnerIsPaidOnce()
		{
			using (var run = Start())
			{
				// Bob holds 15,000 points before Alice joins.
				Post(run, "/tournamenthit", "uid", "u-bob", "tid", "high101-1", "points", "15000", "name", "Bob");
				JoinHigh(run);
				Assert.Equal("Bob", run.Text("tournamentWindow/player0/nameText"));
				Assert.Equal("1.", run.Text("tournamentWindow/player0/positionText"));
				Assert.Equal("Alice", run.Text("tournamentWindow/player1/nameText"));
				Assert.Equal("2.", run.Text("tournamentWindow/player1/positionText"));
				Assert.Equal("My position 2", run.Text("tournamentWindow/positionText"));
				Assert.Equal("My prize $66,666", run.Text("tournamentWindow/prizeText"));
				// Alice's spins win 10,000 points: she passes Bob.
				run.Find("machine").GetComponent<Machine>().AddCredits(10000, false);
				run.Wait(5);
				Assert.Equal("My position 1", run.Text("tournamentWindow/positionText"));
				Assert.Equal("Bob", run.Text("tournamentWindow/player1/nameText"));
				// Ending the round with Alice first opens the win window within six seconds.
				Assert.True(run.Server.EndTournament("high101-1"));
				run.Wait(6);
				Assert.True(run.Find("windows/tournamentWinWindow").activeSelf);
				Assert.True(run.Tap("windows/tournamentWinWindow/okButton"));
				run.Wait(3);
				Assert.Equal("home", Application.loadedLevelName);
				// 40,000 left after the 10,000 buy-in, plus the $83,333 prize.
				Assert.Equal("$123,333", run.Text("homeController/creditsText"));
				// A second claim finds no prize element, so the prize was paid once.
				Assert.Null(Post(run, "/tournamentwin", "uid", "u-alice", "tid", "high101-1").Element("prize"));
			}
		}

		// Home before the round ends: the last points reach the server, the lobby shows and pays the coins, "Back" returns with the points.
		[Fact]
		public void GoingHomeMidRoundKeepsCoinsAndPoints()
		{
			using (var run = Start())
			{
				OpenMenu(run);
				Assert.True(run.Tap("windows/tournaments/tournamentItem/playButton"));
				run.Wait(5);
				// IncActualCredits adds 500 to the round's 5,000 credits, making 5,500 points.
				run.Send("GameManager", "IncActualCredits", "500");
				run.Send("gameController", "GoHome");
				run.Wait(3);
				// Tournament credits do not reach the home balance: it stays at 45,000.
				Assert.Equal("$45,000", run.Text("homeController/creditsText"));
				Assert.Equal(5500, run.Server.Tournaments.Single(t => t.Id == "low203-1").Entry("u-alice").Points);
				// The time bonus for level 30 is added to the home balance and shown again in the
				// menu.
				long bonus = Object.FindObjectOfType<GameManager>().GetTimeBonus(30);
				Assert.True(run.Tap("homeController/bonusButton"));
				run.Wait(3);
				string coins = Utils.GetNumberWithSign(45000 + bonus);
				Assert.Equal(coins, run.Text("homeController/creditsText"));
				OpenMenu(run);
				Assert.Equal(coins, run.Text("windows/tournaments/creditsText"));
				// The row's buy-in text now shows the kept 5,500 points.
				Assert.Equal("5,500", run.Text("windows/tournaments/tournamentItem/buyInText"));
				Assert.True(run.Tap("windows/tournaments/tournamentItem/playButton"));
				run.Wait(5);
				Assert.Equal(5500, (int)GameManagerStatics.tournamentCredits);
				// Re-entering takes no new buy-in: the stored credits still equal 45,000 plus the
				// bonus.
				Assert.Equal((45000 + bonus).ToString(), PlayerPrefs.GetString("credits"));
			}
		}

		// A prize claimed before (another device) is refused: the window says so and OK pays nothing.
		[Fact]
		public void RefusedClaimPaysNothing()
		{
			using (var run = Start())
			{
				JoinHigh(run);
				run.Server.EndTournament("high101-1");
				// Another client claims first and gets the prize, so the game's own claim is
				// refused.
				Assert.NotNull(Post(run, "/tournamentwin", "uid", "u-alice", "tid", "high101-1").Element("prize"));
				run.Wait(6);
				Assert.Equal("Unable to connect", run.Text("windows/tournamentWinWindow/infoText"));
				run.Tap("windows/tournamentWinWindow/okButton");
				run.Wait(3);
				// 50,000 minus the 10,000 buy-in, with no prize added.
				Assert.Equal("$40,000", run.Text("homeController/creditsText"));
			}
		}

		// Without the server: the download fails with the row's message, the history says it cannot connect.
		[Fact]
		public void ServerUnreachable()
		{
			using (var run = Start())
			{
				OpenMenu(run);
				run.Server.Stop();
				Assert.True(run.Tap("windows/tournaments/tournamentItem/playButton"));
				run.Wait(1);
				var row = run.Find("windows/tournaments/tournamentItem").GetComponent<TournamentItem>();
				Assert.Equal("Unable to download machine,\nplease try again later.", row.bundleInfoText.text);
				// The play button is enabled again for a retry, and the scene stays home.
				Assert.True(row.playButton.enabled);
				Assert.Equal("home", Application.loadedLevelName);
				run.Tap("windows/tournaments/historyTab");
				Assert.Equal("Unable to connect", run.Text("windows/tournaments/infoText"));
				// Drops every BundleDownloader log line, however many the failed download wrote.
				run.Log.RemoveAll(e => e.message.StartsWith("BundleDownloader"));
			}
		}
	}
}
