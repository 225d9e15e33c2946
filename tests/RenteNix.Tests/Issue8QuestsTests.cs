using UnityEngine;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue8QuestsTests
	{
		const string Royal = "windows/questsMenu/royal/royalItems/";
		const string Gold = "windows/questsMenu/collection/collectionItems/Gold Coins/";
		const string Pop = "questInfoWindow/anchor/";

		static GameRun Start(string stat, long value, int level = 10, int collected = 0)
		{
			var run = new GameRun(() =>
			{
				PlayerPrefs.SetInt("level", level);
				PlayerPrefs.SetString("stat_" + stat, value.ToString());
				PlayerPrefs.SetInt("collection_101_collected", collected);
			});
			run.Wait(3);
			return run;
		}

		// The player plays the first machine.
		static GameRun InMachine(string stat, long value, int level = 10)
		{
			GameRun run = Start(stat, value, level);
			run.Tap("machines/mach1/playButton");
			run.Wait(5);
			return run;
		}

		// The machine scene's code tells the pop-up that the stat changed; whether the pop-up shows half a second later.
		static bool Check(GameRun run, string stat)
		{
			run.Send("questInfoWindow", "CheckProgressValueToAdd", stat);
			run.Wait(0.5f);
			return Shown(run);
		}

		static void OpenMenu(GameRun run)
		{
			Assert.True(run.Tap("homeController/questButton"));
			run.Wait(1);
		}

		// Closes the menu: the home screen shows the credits; the player reopens the game (nothing pending) and the menu.
		static void PaidAndKept(GameRun run, string credits)
		{
			run.Tap("windows/questsMenu/closeButton");
			run.Wait(1);
			Assert.Equal(credits, run.Text("homeController/creditsText"));
			run.Restart();
			run.Wait(3);
			Assert.Equal("0", run.Text("homeController/questNumero/questNumberText"));
			OpenMenu(run);
		}

		static bool Shown(GameRun run)
		{
			return run.Shown(Pop + "description");
		}

		// Job 1: spins past the first level: badge 1, the row's claim pays its coins, the badge goes to 0.
		[Fact]
		public void RoyalQuestClaimPaysAndClearsTheBadge()
		{
			using (var run = Start("SPINS", 120))
			{
				Assert.Equal("1", run.Text("homeController/questNumero/questNumberText"));
				OpenMenu(run);
				Assert.Equal("100 / 100", run.Text(Royal + "SPINS/progressText"));
				Assert.True(run.Tap(Royal + "SPINS/claimButton"));
				Assert.Equal("Spin 1,000 times", run.Text(Royal + "SPINS/description"));
				Assert.Equal("0", run.Text("windows/questsMenu/royalTabText"));
				Assert.True(run.Tap("windows/questsMenu/closeButton"));
				run.Wait(1);
				Assert.Equal("$6,000", run.Text("homeController/creditsText"));
				Assert.Equal("0", run.Text("homeController/questNumero/questNumberText"));
				Assert.False(run.Find("homeController/questNumero").activeSelf);
			}
		}

		// Job 2: a collection quest with all its items pays once, also after a restart.
		[Fact]
		public void CompletedCollectionQuestPaysOnce()
		{
			using (var run = Start("SPINS", 0, 10, 10))
			{
				OpenMenu(run);
				Assert.True(run.Tap("windows/questsMenu/collectionTab"));
				Assert.Equal("10/10", run.Text(Gold + "rewards/infoText"));
				Assert.Equal("1", run.Text("windows/questsMenu/collectionTabText"));
				Assert.True(run.Tap(Gold + "claimButton"));
				Assert.False(run.Tap(Gold + "claimButton"));
				Assert.True(run.Find(Gold + "infoDone").activeSelf);
				PaidAndKept(run, "$10,000");
				Assert.True(run.Tap("windows/questsMenu/collectionTab"));
				Assert.True(run.Find(Gold + "infoDone").activeSelf);
				Assert.False(run.Tap(Gold + "claimButton"));
				Assert.Equal("$10,000", run.Text("homeController/creditsText"));
			}
		}

		// Job 3: in the machine scene, TOURNAMENT_WINS at its target shows the pop-up for 3.4 s.
		[Fact]
		public void TournamentWinAtShowPointShowsThePopUp()
		{
			using (var run = InMachine("TOURNAMENT_WINS", 1))
			{
				Assert.False(Shown(run));
				Assert.True(Check(run, "TOURNAMENT_WINS"));
				Assert.Equal("Win 1 tournaments", run.Text(Pop + "description"));
				Assert.Equal("Completed", run.Text(Pop + "progressBarText"));
				Assert.Equal("Claim", run.Text(Pop + "claimText"));
				run.Wait(3);
				Assert.True(Shown(run));
				run.Wait(1);
				Assert.False(Shown(run));
			}
		}

		// The close button ends the pop-up early; Claim opens the quests menu when the home screen starts.
		[Fact]
		public void PopUpCloseEndsItAndClaimOpensQuestsMenuAtHome()
		{
			using (var run = InMachine("TOURNAMENT_WINS", 1))
			{
				Assert.True(Check(run, "TOURNAMENT_WINS"));
				Assert.True(run.Tap(Pop + "closeButton"));
				run.Wait(0.5f);
				Assert.False(Shown(run));
				Assert.True(Check(run, "TOURNAMENT_WINS"));
				Assert.True(run.Tap(Pop + "claimButton"));
				run.Send("gameController", "GoHome");
				run.Wait(5);
				Assert.True(run.Find("windows/questsMenu").activeSelf);
				Assert.True(run.Find(Royal + "TOURNAMENT_WINS/claimButton").activeSelf);
			}
		}

		// Show points: a step of infoVal shows the partial progress; a value between steps, or a level below the unlock, shows nothing.
		[Fact]
		public void PopUpShowsOnlyAtShowPointsFromTheUnlockLevel()
		{
			using (var run = InMachine("SPINS", 51))
			{
				Assert.False(Check(run, "SPINS"));
				PlayerPrefs.SetString("stat_SPINS", "50");
				Assert.True(Check(run, "SPINS"));
				Assert.Equal("50 / 100", run.Text(Pop + "progressBarText"));
				Assert.Equal("Info", run.Text(Pop + "claimText"));
			}
			using (var run = InMachine("TOURNAMENT_WINS", 1, 2))
			{
				Assert.False(Check(run, "TOURNAMENT_WINS"));
			}
		}

		// Every level reached is claimed in turn with its own reward; the last claim leaves the row done, also after a restart.
		[Fact]
		public void RoyalQuestLevelsClaimInTurnUntilDone()
		{
			using (var run = Start("SPINS", 10000))
			{
				Assert.Equal("3", run.Text("homeController/questNumero/questNumberText"));
				OpenMenu(run);
				for (int i = 0; i < 3; i++)
					Assert.True(run.Tap(Royal + "SPINS/claimButton"));
				Assert.False(run.Find(Royal + "SPINS/claimButton").activeSelf);
				Assert.True(run.Find(Royal + "SPINS/infoDone").activeSelf);
				Assert.Equal("Level 3", run.Text(Royal + "SPINS/level"));
				PaidAndKept(run, "$31,000");
				Assert.True(run.Find(Royal + "SPINS/infoDone").activeSelf);
				Assert.False(run.Find(Royal + "SPINS/claimButton").activeSelf);
			}
		}
	}
}
