using System;
using UnityEngine;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue12TutorialTests
	{
		const string Queen = "tutorial(Clone)/queen";

		// The queen's text while she shows, else null.
		static string Tut(GameRun run)
		{
			GameObject q = run.Find(Queen);
			return q != null && q.activeInHierarchy ? run.Text(Queen + "/tutText") : null;
		}

		// Today's daily bonus taken: no window opens by itself.
		static Action Prefs(int level, params string[] seen)
		{
			return () =>
			{
				PlayerPrefs.SetInt("level", level);
				PlayerPrefs.SetString("newDailyBonusDate", DateTime.Now.Ticks.ToString());
				foreach (string id in seen)
					PlayerPrefs.SetInt("tut_" + id, 1);
			};
		}

		static TutInfo Step(string id)
		{
			return GameManager.Instance.tutorial.steps.Find(s => s.id == id);
		}

		[Fact]
		public void NewPlayerIsLedToTheFirstMachineThenItsInfoAndNeverAgain()
		{
			using (var run = new GameRun())
			{
				run.Wait(3);
				// The first step comes before any window (the daily bonus waits for the tutorial).
				Assert.Equal("Tap here to play your first machine!", Tut(run));
				Assert.False(run.Find("windows/dailyBonus").activeSelf);
				GameObject play = run.Find("machines/mach1/playButton");
				Assert.Equal(play.transform.position.x, run.Find("tutorial(Clone)/spotlight").transform.position.x);
				Assert.True(run.Find("tutorial(Clone)/shade").activeSelf);
				Assert.False(run.Tap("homeController/settingsButton"));
				Assert.True(run.Tap("machines/mach1/playButton"));
				run.Wait(2);
				run.Send("gameController", "GoHome");
				run.Wait(4);
				Assert.Equal("See what this machine offers.", Tut(run));
				Assert.True(run.Tap("machines/mach1/infoButton"));
				run.Wait(1);
				Assert.Equal(run.Find("machines/mach1").layer, run.Find("machines/mach1/infoButton").layer);
				Assert.Equal(-1, Camera.main.GetComponent<tk2dUICamera>().FilteredMask);
				run.Send("windows/machineInfo", "WannaHideWindow");
				run.Wait(3);
				Assert.Null(Tut(run));
				Assert.False(run.Find("tutorial(Clone)/shade").activeSelf);
				run.Restart();
				run.Wait(3);
				Assert.Null(run.Find("tutorial(Clone)"));
			}
		}

		// A clickEnd step ends on a tap anywhere, even a refused one, and the next step of its group follows at once.
		[Fact]
		public void ClickEndStepMovesOnToTheNextStepOfItsGroup()
		{
			using (var run = new GameRun(Prefs(1)))
			{
				Step("home_play_machine_1").clickEnd = true;
				Step("home_play_machine_1").group = 1;
				Step("home_machine_info").group = 1;
				run.Wait(3);
				Assert.Equal("Tap here to play your first machine!", Tut(run));
				Assert.False(run.Tap("homeController/settingsButton"));
				Assert.Equal("See what this machine offers.", Tut(run));
				Assert.True(PlayerPrefs.GetInt("tut_home_play_machine_1") == 1);
				Assert.Equal(run.Find("machines/mach1").layer, run.Find("machines/mach1/playButton").layer);
				Assert.True(run.Find("tutorial(Clone)/shade").activeSelf);
				run.Wait(1);
				Assert.True(run.Tap("machines/mach1/infoButton"));
				run.Wait(1);
				Assert.Null(Tut(run));
				Assert.Equal("home", Application.loadedLevelName);
			}
		}

		// The quest step waits for level 3 (its button) and, bound to a window, for that window; from level 10 there is no tutorial.
		[Fact]
		public void StepsWaitForTheirLevelAndWindowAndEndAtLevel10()
		{
			using (var run = new GameRun(Prefs(3, "home_play_machine_1", "home_machine_info")))
			{
				Step("home_quest").window = "settings";
				run.Wait(3);
				Assert.Null(Tut(run));
				Assert.True(run.Tap("homeController/settingsButton"));
				run.Wait(2);
				Assert.Equal("Quests give you extra coins.", Tut(run));
				Assert.True(run.Tap("homeController/questButton"));
				run.Wait(1);
				Assert.Null(Tut(run));
				Assert.True(PlayerPrefs.GetInt("tut_home_quest") == 1);
			}
			using (var run = new GameRun(Prefs(10)))
			{
				run.Wait(3);
				Assert.Null(run.Find("tutorial(Clone)"));
			}
		}
	}
}
