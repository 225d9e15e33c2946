/*
 * Drives the home screen through GameRun to check machine tiles: loading an unlocked machine and
 * coming back, tiles that must load nothing, the info window, and the download, storage and retry
 * of a machine kept in a bundle. Each test builds its player with a PlayerPrefs setup handed to
 * GameRun, waits for the screen, taps scene paths and reads texts, flags and files back. Home is
 * the shared setup; Features and DropDownloadError read and trim the results.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue5MachineTests
	{
		/// <summary>
		/// The file machine203.unity3d must hold exactly this text after a download; the asset
		/// number 203 also appears in the PlayerPrefs key bundle_machine203.
		/// </summary>
		const string Bundle = "RNXBUNDLE\nmachine203\n";

		// World 1 holds machine 8 (asset 203), kept in a bundle. Past the tutorial, today's daily bonus taken, the game rated: no window opens by itself.
		static GameRun Home(int level, int world = 0)
		{
			return new GameRun(() =>
			{
				PlayerPrefs.SetInt("worldIndex", world);
				PlayerPrefs.SetInt("level", level);
				PlayerPrefs.SetString("newDailyBonusDate", System.DateTime.Now.Ticks.ToString());
				PlayerPrefs.SetInt("gameRated", 1);
			});
		}

		static string[] Features(GameRun run)
		{
			// Checks the eight slots infoItem0 to infoItem7 in order and returns the texts of the
			// active ones only, so a machine with six features yields six strings.
			return Enumerable.Range(0, 8).Where(i => run.Find("windows/machineInfo/infoItem" + i).activeSelf)
				.Select(i => run.Text("windows/machineInfo/infoItem" + i + "/text")).ToArray();
		}

		// The expected error line of a failed download leaves the log.
		static void DropDownloadError(GameRun run)
		{
			// RemoveAll returns how many entries it dropped, so this fails when no such line, or
			// more than one, was logged.
			Assert.Equal(1, run.Log.RemoveAll(e => e.message.StartsWith("## WWW ERROR bundle download")));
		}

		[Fact]
		public void UnlockedTileLoadsTheMachineAndGoHomeKeepsTheCredits()
		{
			using (var run = new GameRun(() =>
			{
				PlayerPrefs.SetString("credits", "7777");
				PlayerPrefs.SetInt("tut_home_play_machine_1", 1);
				PlayerPrefs.SetInt("tut_home_machine_info", 1);
			}))
			{
				run.Wait(3);
				Assert.True(run.Tap("machines/mach1"));
				// The loading screen is up right after the tap, a second before the scene changes.
				Assert.True(LoadingController.LoadingVisible);
				run.Wait(1);
				Assert.Equal("loadergame", Application.loadedLevelName);
				Assert.Equal(1, GameManagerStatics.machineToLoad);
				Assert.Null(run.Find("homeController"));
				Assert.NotNull(run.Find("machine"));
				run.Send("gameController", "GoHome");
				run.Wait(3);
				Assert.Equal("home", Application.loadedLevelName);
				// The credits stored as the string 7777 come back formatted as $7,777, unchanged
				// by the trip through the machine scene.
				Assert.Equal("$7,777", run.Text("homeController/creditsText"));
			}
		}

		// A locked tile, a strip still sliding and a pending download (then cancelled) keep the home screen.
		[Fact]
		public void LockedTileSlidingStripAndPendingDownloadLoadNothing()
		{
			using (var run = Home(26, 1))
			{
				run.Wait(3);
				Assert.False(run.Tap("machines/mach9"));
				Assert.False(run.Tap("machines/mach9/playButton"));
				// A finger still drags the strip.
				HomeController.slidingMachines = true;
				Assert.True(run.Tap("machines/mach6"));
				run.Wait(2);
				Assert.Equal("home", Application.loadedLevelName);
				// The flag is static and is cleared before the next tap; while it was set, the
				// mach6 tap left the home scene in place.
				HomeController.slidingMachines = false;
				Assert.True(run.Tap("machines/mach8"));
				run.Wait(1);
				Assert.Equal("Download required", run.Text("windows/dialog/title"));
				Assert.Equal("home", Application.loadedLevelName);
				// Cancel: nothing downloaded, the button takes taps again.
				Assert.True(run.Tap("windows/dialog/cancelButton"));
				run.Wait(1);
				Assert.False(PlayerPrefs.HasKey("bundle_machine203"));
				Assert.True(run.Find("machines/mach8/downloadButton").GetComponent<tk2dUIItem>().enabled);
			}
		}

		[Fact]
		public void InfoOfTwoMachinesListsTheirOwnFeatures()
		{
			using (var run = Home(10))
			{
				run.Wait(3);
				Assert.True(run.Tap("machines/mach1/infoButton"));
				run.Wait(1);
				Assert.Equal("Gump Gold", run.Text("windows/machineInfo/infoText"));
				Assert.Equal(new[] { "Low bonus chance", "Diamonds 2%", "10 paylines", "Win 2x", "Super wild", "Collection item" }, Features(run));
				Assert.True(run.Tap("windows/machineInfo/closeButton"));
				run.Wait(1);
				Assert.True(run.Tap("machines/mach2/infoButton"));
				run.Wait(1);
				Assert.Equal("Wild Fruits", run.Text("windows/machineInfo/infoText"));
				Assert.Equal(new[] { "Normal bonus chance", "Diamonds 3%", "20 paylines", "Multiplier wild  2x / 3x", "Mystery", "Collection item" }, Features(run));
			}
		}

		[Fact]
		public void DownloadWritesTheBundleAndRefreshesTheTile()
		{
			using (var run = Home(10, 1))
			{
				run.Wait(3);
				Assert.True(run.Tap("machines/mach8/downloadButton"));
				run.Wait(1);
				Assert.True(run.Tap("windows/dialog/okButton"));
				run.Wait(1);
				// The data folder now holds the served bundle, and the key bundle_machine203 is 1,
				// so the tile hides its download button.
				Assert.Equal(Bundle, File.ReadAllText(Path.Combine(run.DataFolder, "machine203.unity3d")));
				Assert.Equal(1, PlayerPrefs.GetInt("bundle_machine203"));
				Assert.False(run.Find("machines/mach8/downloadButton").activeSelf);
				// The button is still hidden after a restart: the file and the key outlive the
				// session.
				run.Restart();
				run.Wait(3);
				Assert.False(run.Find("machines/mach8/downloadButton").activeSelf);
			}
		}

		// A failed download: the error dialog (its OK closes it), nothing stored, the tile offers the download again.
		[Fact]
		public void FailedDownloadShowsTheErrorAndKeepsTheTile()
		{
			using (var run = Home(10, 1))
			{
				run.Wait(3);
				run.Server.Stop();
				Assert.True(run.Tap("machines/mach8/downloadButton"));
				run.Wait(1);
				// This OK starts the download; the next OK, once the error dialog has replaced it,
				// closes that dialog.
				Assert.True(run.Tap("windows/dialog/okButton"));
				run.Wait(1);
				DropDownloadError(run);
				Assert.Equal("Connection error", run.Text("windows/dialog/title"));
				Assert.Equal("Unable to download Dragon Hoard.", run.Text("windows/dialog/message"));
				Assert.True(run.Tap("windows/dialog/okButton"));
				run.Wait(1);
				Assert.False(run.Find("windows/dialog").activeSelf);
				Assert.False(File.Exists(Path.Combine(run.DataFolder, "machine203.unity3d")));
				Assert.False(PlayerPrefs.HasKey("bundle_machine203"));
				// With nothing stored, a new tap opens the Download required dialog again.
				Assert.True(run.Tap("machines/mach8/downloadButton"));
				Assert.Equal("Download required", run.Text("windows/dialog/title"));
			}
		}

		// Another screen's load of a machine whose bundle is missing downloads it first; a failed download loads nothing.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void LoadByAssetNumberDownloadsAMissingBundleFirst(bool serverUp)
		{
			using (var run = Home(10, 1))
			{
				run.Wait(3);
				if (!serverUp)
					run.Server.Stop();
				// Called directly with asset 203, the way another screen would, not through a tile
				// tap.
				run.Find("homeController").GetComponent<HomeController>().LoadMachineByAssetNumber(203);
				run.Wait(2);
				// Both outcomes are checked together: with the server up, the bundle is written
				// and the machine scene loads machine 8; with it down, no file is written, home
				// stays and the error dialog shows.
				Assert.Equal(serverUp, File.Exists(Path.Combine(run.DataFolder, "machine203.unity3d")));
				Assert.Equal(serverUp ? "loadergame" : "home", Application.loadedLevelName);
				if (serverUp)
					Assert.Equal(8, GameManagerStatics.machineToLoad);
				else
				{
					DropDownloadError(run);
					Assert.Equal("Connection error", run.Text("windows/dialog/title"));
				}
			}
		}
	}
}
