/*
 * Exercises the home screen's machine strip: dragging and gliding, world switching, level-ups that
 * unlock and animate tiles, the progress points lit between machines, level bonus tiles, bundle
 * worlds and the first-start slide. Returning builds a run for a player past the tutorial steps
 * with today's daily bonus taken and the game rated, then waits three seconds so the home screen
 * has settled before a test reads it. The strip's place is the x of the machines anchor's pixel
 * offset; the tiles are the machines object's children named machN or bonusN, in child order.
 * PlayAndComeBack goes to a machine scene and back, and the animations checked here, for unlocks
 * and progress points, play after that return.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace RenteNix.Tests
{
	// Issue 4: the machine strip, world switching, level-up, level progress paths and level bonus tiles.
	public class Issue4HomeStripTests
	{
		// A returning player at the level (no daily bonus, rate-us or tutorial on the way), with more prefs if given.
		static GameRun Returning(int level, Action more = null)
		{
			var run = new GameRun(() =>
			{
				PlayerPrefs.SetString("playerName", "Tester");
				PlayerPrefs.SetInt("level", level);
				PlayerPrefs.SetString("newDailyBonusDate", DateTime.Now.Ticks.ToString());
				PlayerPrefs.SetInt("gameRated", 1);
				// Marking these tutorial steps seen keeps the tutorial from opening and refusing
				// taps.
				foreach (string step in new[] { "home_play_machine_1", "home_machine_info", "home_quest", "game_spin", "game_bet" })
					PlayerPrefs.SetInt("tut_" + step, 1);
				if (more != null)
					more();
			});
			run.Wait(3);
			return run;
		}

		static float Strip(GameRun run)
		{
			return run.Find("machines").GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x;
		}

		static string[] Tiles(GameRun run)
		{
			// Child order is kept, not sorted, so a test sees the strip's order with bonus tiles
			// in their places.
			return run.Find("machines").transform.Cast<Transform>().Select(t => t.name).Where(n => Regex.IsMatch(n, @"^(mach|bonus)\d+$")).ToArray();
		}

		// To a machine (the first) and back home, as the machine scene's home button does.
		static void PlayAndComeBack(GameRun run)
		{
			// Tapping the tile itself, not its play button, loads the machine scene.
			Assert.True(run.Tap("machines/mach1"));
			run.Wait(1);
			Assert.Equal("loadergame", Application.loadedLevelName);
			run.Send("gameController", "GoHome");
			run.Wait(0.5f);
		}

		static bool Lit(GameRun run, string path)
		{
			// A point counts as lit by its sprite name alone, not by whether it is shown.
			return run.Find(path).GetComponent<tk2dSprite>().CurrentSprite.name == "progressPoint_on";
		}

		[Fact]
		public void DragMovesTheStripStopsAtItsEndsGlidesAndKeepsItsPlace()
		{
			using (var run = Returning(12))
			{
				float start = Strip(run);
				// The drag moves it 90 (the first 10 only start the slide), then it glides on.
				run.Drag(-100);
				Assert.True(Strip(run) < start - 90);
				// A long drag right and its glide end with the strip at its left end, mach1
				// between x 212 and 512.
				run.Drag(3000);
				run.Wait(1.5f);
				float left = Strip(run);
				Assert.InRange(run.Find("machines/mach1").transform.position.x, 512 - 300, 512);
				// Dragging further right at that end does not move it.
				run.Drag(300);
				run.Wait(1.5f);
				Assert.Equal(left, Strip(run), 0);
				// A long drag left ends at the other end, the next-world link between x 512 and
				// 1112.
				run.Drag(-6000);
				run.Wait(1.5f);
				Assert.InRange(run.Find("machines/worldNext").transform.position.x, 512, 512 + 600);
				// A flick: the finger lifts while it moves; the strip glides on and a tap meanwhile is ignored.
				TouchScreen.Queue(Enumerable.Range(0, 7).Select(i => new[] { TouchScreen.Make(i == 0 ? TouchPhase.Began : i == 6 ? TouchPhase.Ended : TouchPhase.Moved, new Vector2(512 + 40 * i, 400)) }));
				run.Wait(0.3f);
				float released = Strip(run);
				// The tap is taken, yet the strip keeps gliding and the scene stays home.
				Assert.True(run.Tap("machines/mach4"));
				run.Wait(0.2f);
				Assert.True(Strip(run) > released);
				run.Wait(2);
				Assert.Equal("home", Application.loadedLevelName);
				float kept = Strip(run);
				PlayAndComeBack(run);
				// The strip keeps its place through a trip to a machine and back.
				Assert.Equal(kept, Strip(run));
			}
		}

		[Fact]
		public void WorldWindowAndNextLinkRebuildTheStripWithWorldOnesMachinesAndBack()
		{
			using (var run = Returning(18, () => PlayerPrefs.SetInt("worldIndex", 0)))
			{
				// At level 18, world 0 shows mach1 to mach5 with bonus4 before mach4, and world 1
				// starts at mach6 with bonus7 before mach7.
				Assert.Equal(new[] { "mach1", "mach2", "mach3", "bonus4", "mach4", "mach5" }, Tiles(run));
				Assert.True(run.Tap("homeController/goToButtonObject/gotoButton"));
				run.Wait(1);
				Assert.True(run.Tap("windows/gotoWorld/worldItem1/anotherWorldButton"));
				run.Wait(2);
				Assert.Equal(new[] { "mach6", "bonus7", "mach7", "mach8", "mach9" }, Tiles(run));
				// After the switch the background holds one child.
				Assert.Equal(1, run.Find("bg").transform.childCount);
				// While world 1 is current, the world-0 item's button is flipped in x.
				Assert.Equal(-1, run.Find("windows/gotoWorld/worldItem0/anotherWorldButton").transform.localScale.x);
				Assert.True(run.Tap("machines/worldPrev/button"));
				run.Wait(2);
				Assert.Equal("mach1", Tiles(run)[0]);
				Assert.True(run.Tap("machines/worldNext/button"));
				run.Wait(2);
				Assert.Equal("mach6", Tiles(run)[0]);
				Assert.True(run.Tap("homeController/goToButtonObject/gotoButton"));
				run.Wait(1);
				Assert.True(run.Tap("windows/gotoWorld/worldItem0/anotherWorldButton"));
				run.Wait(2);
				Assert.Equal("mach1", Tiles(run)[0]);
				Assert.Equal(0, PlayerPrefs.GetInt("worldIndex"));
			}
		}

		[Fact]
		public void ExperiencePastTheLevelRaisesItAndTheUnlockedTileAnimatesOnTheNextHomeStart()
		{
			using (var run = Returning(2))
			{
				// 300 experience take level 2 to level 3, but mach2's play button stays off until
				// the unlock plays after coming home.
				run.Send("homeController", "AddExperience", "300");
				run.Wait(2);
				Assert.Equal("3", run.Text("homeController/levelText"));
				Assert.False(run.Find("machines/mach2/playButton").activeSelf);
				PlayAndComeBack(run);
				// Right after coming home point_2 is not lit yet; it and the play button appear
				// within the next five seconds.
				Assert.False(Lit(run, "machines/mach2/levelProgress(Clone)/point_2"));
				run.Wait(5);
				Assert.True(run.Find("machines/mach2/playButton").activeSelf);
				Assert.True(Lit(run, "machines/mach2/levelProgress(Clone)/point_2"));
				// The next unlock with a window open: the path waits for the window, then lights to its end.
				run.Send("homeController", "AddExperience", "2500");
				run.Wait(2);
				Assert.Equal("6", run.Text("homeController/levelText"));
				PlayAndComeBack(run);
				run.Send("homeController", "ShowSettings");
				// With settings open, even after 15 seconds, point_4 of the path to mach3 stays
				// unlit; once the window closes points 0 to 4 light.
				run.Wait(15);
				Assert.False(Lit(run, "machines/mach3/levelProgress(Clone)/point_4"));
				Assert.True(run.Tap("windows/settings/closeButton"));
				run.Wait(12);
				Assert.True(Enumerable.Range(0, 5).All(i => Lit(run, "machines/mach3/levelProgress(Clone)/point_" + i)));
				Assert.True(run.Find("machines/mach3/playButton").activeSelf);
			}
		}

		[Fact]
		public void PathsLightByLevelAndExperienceAndReplayTheNewPointsOnComingHome()
		{
			using (var run = Returning(4))
			{
				// At level 4 the path to mach3 has point_1 lit and point_2 not; 400 experience
				// light point_2, but only after coming home and the wait.
				string path = "machines/mach3/levelProgress(Clone)/";
				Assert.True(Lit(run, path + "point_1"));
				Assert.False(Lit(run, path + "point_2"));
				run.Send("homeController", "AddExperience", "400");
				run.Wait(2);
				PlayAndComeBack(run);
				Assert.True(Lit(run, path + "point_1"));
				Assert.False(Lit(run, path + "point_2"));
				run.Wait(5);
				Assert.True(Lit(run, path + "point_2"));
				Assert.False(Lit(run, path + "point_3"));
				// Level 5 with a window open on coming home: the new point is lit again once the window closes.
				run.Send("homeController", "AddExperience", "400");
				run.Wait(2);
				PlayAndComeBack(run);
				run.Send("homeController", "ShowSettings");
				run.Wait(15);
				Assert.False(Lit(run, path + "point_3"));
				Assert.True(run.Tap("windows/settings/closeButton"));
				run.Wait(5);
				Assert.True(Lit(run, path + "point_3"));
				Assert.False(Lit(run, path + "point_4"));
			}
		}

		[Fact]
		public void LevelBonusTilePaysOnceAndGreys()
		{
			using (var run = Returning(8))
			{
				// Starts at $5,000; the bonus adds $20,000 and turns its button off, a second tap
				// is refused, and a restart keeps both.
				Assert.Equal("$5,000", run.Text("homeController/creditsText"));
				Assert.True(run.Tap("machines/bonus4/getButton"));
				run.Wait(3);
				Assert.Equal("$25,000", run.Text("homeController/creditsText"));
				Assert.False(run.Find("machines/bonus4/getButton").activeSelf);
				Assert.False(run.Tap("machines/bonus4/getButton"));
				run.Restart();
				run.Wait(3);
				Assert.False(run.Find("machines/bonus4/getButton").activeSelf);
				Assert.Equal("$25,000", run.Text("homeController/creditsText"));
			}
		}

		// A world not reached yet: its link is grey and takes no tap. The level that opens it queues the link's
		// animation, then the go-to-world window, then its first machine's unlock in that world.
		[Fact]
		public void NewWorldOpensItsLinkThenTheWindowThenItsMachine()
		{
			using (var run = Returning(17, () => PlayerPrefs.SetInt("worldIndex", 0)))
			{
				// At level 17 world 1 is not reached: the link's icon is grey and tapping it
				// leaves mach1 first.
				Assert.Equal(Color.gray, run.Find("machines/worldNext/icon").GetComponent<tk2dSprite>().color);
				run.Tap("machines/worldNext/button");
				run.Wait(2);
				Assert.Equal("mach1", Tiles(run)[0]);
				run.Send("homeController", "AddExperience", "7480");
				run.Wait(2);
				// 7480 experience queue -1 and then 6; the queue is used up over the following
				// home starts and is empty once mach6 has unlocked.
				Assert.Equal(new[] { -1, 6 }, GameManagerStatics.machinesToAnimate);
				PlayAndComeBack(run);
				run.Wait(1);
				Assert.NotNull(run.Find("machines/worldNext").GetComponent<Highlight>());
				// The strip is moved so its offset is minus the link's local x.
				Assert.Equal(-run.Find("machines/worldNext").transform.localPosition.x, Strip(run));
				Assert.False(run.Find("windows/gotoWorld").activeSelf);
				PlayAndComeBack(run);
				run.Wait(2);
				Assert.True(run.Find("windows/gotoWorld").activeSelf);
				Assert.True(run.Tap("windows/gotoWorld/worldItem1/anotherWorldButton"));
				run.Wait(1);
				Assert.False(run.Find("machines/mach6/playButton").activeSelf);
				run.Wait(5);
				Assert.True(run.Find("machines/mach6/playButton").activeSelf);
				Assert.Empty(GameManagerStatics.machinesToAnimate);
			}
		}

		// A world kept in a bundle: downloaded from the go-to-world window, then loaded from the file gm.bundle names.
		[Fact]
		public void BundleWorldLoadsFromItsDownloadedFile()
		{
			// Resources are copied so world 1 can be marked as a bundle without touching the
			// shared folder; finally points the player back at the original folder and deletes the
			// copy.
			string resources = Player.ResourcesFolder;
			string copy = Path.Combine(Path.GetTempPath(), "rentenix-res-" + Guid.NewGuid().ToString("N"));
			foreach (string f in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(copy, Path.GetRelativePath(resources, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
			string worlds = Path.Combine(copy, "Configs/worlds.xml");
			// Replace changes only the world entry with this exact text; nothing changes if the
			// text is absent.
			File.WriteAllText(worlds, File.ReadAllText(worlds).Replace("lastMachineLevel=\"30\" bundle=\"0\"", "lastMachineLevel=\"30\" bundle=\"1\""));
			Player.ResourcesFolder = copy;
			try
			{
				using (var run = Returning(18, () => PlayerPrefs.SetInt("worldIndex", 0)))
				{
					Assert.Equal("mach1", Tiles(run)[0]);
					run.Tap("homeController/goToButtonObject/gotoButton");
					run.Wait(1);
					// Before the download the world button refuses the tap; the download writes
					// world1.unity3d into the run's data folder.
					Assert.False(run.Tap("windows/gotoWorld/worldItem1/anotherWorldButton"));
					Assert.True(run.Tap("windows/gotoWorld/worldItem1/downloadButton"));
					run.Wait(1);
					Assert.True(File.Exists(Path.Combine(run.DataFolder, "world1.unity3d")));
					Assert.True(run.Tap("windows/gotoWorld/worldItem1/anotherWorldButton"));
					run.Wait(2);
					Assert.Equal("mach6", Tiles(run)[0]);
					// A broken file: the first world loads instead, and the world can be downloaded again.
					File.WriteAllText(Path.Combine(run.DataFolder, "world1.unity3d"), "broken");
					run.Restart();
					run.Wait(3);
					// The broken file logs exactly one "not a bundle" error; taking it out of the
					// log keeps the error check at the end of the run from failing the test.
					Assert.Equal(1, run.Log.RemoveAll(e => e.message.Contains("not a bundle")));
					Assert.Equal("mach1", Tiles(run)[0]);
					run.Tap("homeController/goToButtonObject/gotoButton");
					run.Wait(1);
					Assert.True(run.Tap("windows/gotoWorld/worldItem1/downloadButton"));
				}
			}
			finally
			{
				Player.ResourcesFolder = resources;
				Directory.Delete(copy, true);
			}
		}

		// A new installation: the strip slides in once, then the ads start.
		[Fact]
		public void FirstStartSlidesTheStripIn()
		{
			using (var run = new GameRun())
			{
				run.Wait(0.5f);
				// Half a second in, the strip is still more than 100 pixels off; two seconds later
				// it is at 0 and the shown flag is stored.
				Assert.True(Strip(run) > 100);
				run.Wait(2);
				Assert.Equal(0, Strip(run));
				Assert.Equal(1, PlayerPrefs.GetInt("firstWorldAnimationShown"));
			}
		}

		[Fact]
		public void GoToWorldWindowWithoutSlotsSetsNothing()
		{
			using (var run = Returning(4))
			{
				var window = run.Find("windows/gotoWorld").GetComponent<GoToWorldWindow>();
				// With no world slots, SetWorld must return without error; the test passes if it
				// does and the run ends with no engine errors.
				window.worlds = new WorldItem[0];
				window.SetWorld(window.CurrentWorld);
			}
		}
	}
}
