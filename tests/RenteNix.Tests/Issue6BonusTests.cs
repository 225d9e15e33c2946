/*
 * Sets the stored bonus times relative to now, starts the game through GameRun and checks what the
 * home screen and the daily wheel show and pay. Times builds the PlayerPrefs setup that GameRun
 * runs before the start; Gm reads GameManager's singleton so that expected coins and dates are
 * computed by the game itself. A run with the server stopped checks the offline text instead of
 * the countdown.
 */
using System;
using System.Linq;
using SolvoTix;
using UnityEngine;
using Xunit;

namespace RenteNix.Tests
{
	// The timed home bonus and the daily bonus wheel, decided on the server's time.
	public class Issue6BonusTests
	{
		const string Window = "windows/dailyBonus";

		// Stored times relative to now: the last timed bonus and the last daily bonus (the level-1 tutorial steps done).
		static Action Times(double bonusMinutesAgo, double dailyDaysAgo)
		{
			return () =>
			{
				PlayerPrefs.SetInt("tut_home_play_machine_1", 1);
				PlayerPrefs.SetInt("tut_home_machine_info", 1);
				// The times are stored as tick strings, so a negative offset puts the last claim
				// that many minutes or days in the past.
				PlayerPrefs.SetString("lastLevelSelectBonusTime", DateTime.Now.AddMinutes(-bonusMinutesAgo).Ticks.ToString());
				PlayerPrefs.SetString("newDailyBonusDate", DateTime.Now.AddDays(-dailyDaysAgo).Ticks.ToString());
			};
		}

		static GameManager Gm
		{
			get { return MonoSingleton<GameManager>.Instance; }
		}

		[Fact]
		public void TimedBonusShowsTheLevelsCoinsAndATapAddsThem()
		{
			using (var run = new GameRun(Times(60, 0)))
			{
				run.Wait(3);
				// The expected bonus comes from GameManager's own GetTimeBonus for level 1, not
				// from a fixed number.
				long coins = Gm.GetTimeBonus(1);
				Assert.True(run.Find("homeController/bonusButton").activeSelf);
				Assert.Equal("+" + Utils.GetNumberWithSign(coins), run.Text("homeController/bonusButton/getBonusTextMesh"));
				DateTime tapped = DateTime.Now;
				Assert.True(run.Tap("homeController/bonusButton"));
				run.Wait(3);
				// Credits before the tap are 5000, so the display must read 5000 plus the bonus.
				Assert.Equal(Utils.GetNumberWithSign(5000 + coins), run.Text("homeController/creditsText"));
				Assert.False(run.Find("homeController/bonusButton").activeSelf);
				Assert.StartsWith("Bonus in 00:59:", run.Text("homeController/bonusTextMesh"));
				Assert.InRange(Gm.LastLevelSelectBonusTime, tapped, DateTime.Now);
				// A notification is scheduled 3600 s, one hour, ahead, matching the 00:59
				// countdown.
				Assert.Contains(LocalNotification.Scheduled, n => n.id == 777 && n.delaySeconds == 3600 && n.scheduledAt >= tapped);
			}
		}

		[Fact]
		public void BeforeTheIntervalTheCountdownRunsWithItsBar()
		{
			using (var run = new GameRun(Times(45, 0)))
			{
				run.Wait(3);
				// 45 minutes into the hour leaves about 15, so 00:14:xx or 00:15:xx, and the bar
				// is clipped to about three quarters of its width, 0.74 to 0.77.
				Assert.Matches(@"^Bonus in 00:1[45]:\d\d$", run.Text("homeController/bonusTextMesh"));
				Assert.InRange(run.Find("homeController/bonusProgress").GetComponent<tk2dClippedSprite>().ClipRect.width, 0.74f, 0.77f);
				Assert.False(run.Find("homeController/bonusButton").activeSelf);
			}
		}

		[Fact]
		public void WithTheServerStoppedTheOfflineTextShowsAndNoWheelOpens()
		{
			using (var run = new GameRun(Times(60, 1)))
			{
				run.Server.Stop();
				// The restart comes after the stop so that the startup checks run without the
				// server.
				run.Restart();
				run.Wait(3);
				Assert.Equal("Offline, try later", run.Text("homeController/bonusTextMesh"));
				Assert.False(run.Find("homeController/bonusButton").activeSelf);
				Assert.False(run.Find(Window).activeSelf);
			}
		}

		[Fact]
		public void DailyBonusWheelStopsOnTheStoredPrizeAndThePickLoadsAMachine()
		{
			using (var run = new GameRun(Times(0, 1)))
			{
				run.Wait(3);
				Assert.True(run.Find(Window).activeSelf);
				// Opening the wheel stores today as the daily bonus date, which keeps it shut for
				// the rest of the day.
				Assert.Equal(DateTime.Now.Date, Gm.NewDailyBonusDate.Date);
				Assert.True(run.Tap(Window + "/wheelStartButton"));
				run.Wait(8);
				// The prize under the arrow: the wheel's topmost text, a few degrees from the top at most.
				GameObject wheel = run.Find(Window + "/wheel");
				Transform top = wheel.transform.Cast<Transform>().OrderBy(t => t.position.y).Last();
				// The arrow sits above the wheel's centre, so the topmost child must be 160 to
				// 163.1 units above it.
				Assert.InRange(top.position.y - wheel.transform.position.y, 160f, 163.1f);
				Assert.Equal(Utils.GetNumberWithSign((int)GameManagerStatics.dailyBonusBet), top.GetComponent<tk2dTextMesh>().text);
				Assert.False(run.Find(Window + "/bonusStartButton").activeSelf);
				run.Wait(20);
				// After the spin, exactly one bonus game has its ram active; its asset maps to the
				// machine that the start button must load.
				DailyBonusGame picked = run.Find(Window).GetComponentsInChildren<DailyBonusGame>().Single(g => g.ram.activeSelf);
				int machine = Gm.GetMachineInfoByAssetNum(picked.BonusGameId).machineNumber;
				Assert.True(run.Tap(Window + "/bonusStartButton"));
				run.Wait(3);
				Assert.Equal("loadergame", Application.loadedLevelName);
				Assert.Equal(machine, GameManagerStatics.machineToLoad);
				Assert.True(GameManagerStatics.dailyBonusLoadBonusGame);
			}
		}

		[Fact]
		public void DailyBonusDoesNotOpenAgainOnTheSameDay()
		{
			using (var run = new GameRun(Times(0, 1)))
			{
				run.Wait(3);
				Assert.True(run.Tap(Window + "/closeButton"));
				run.Wait(5);
				Assert.False(run.Find(Window).activeSelf);
				run.Restart();
				run.Wait(5);
				Assert.False(run.Find(Window).activeSelf);
			}
		}
	}
}
