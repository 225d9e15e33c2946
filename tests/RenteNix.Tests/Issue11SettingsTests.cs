/*
 * Covers the settings window (language flags, links, version text, debug items), the new-version
 * and rate-us windows, and the Google sign-in offer for guests. Prefs returns the PlayerPrefs
 * setup that each GameRun applies before the host starts: a named player at a level with today's
 * daily bonus taken and, unless rateDue, a rate-us stamp that keeps the offer from opening. SignIn
 * sets the account that sign-in returns for one test body and clears it in finally, so a failing
 * assertion cannot leave a signed-in account for later tests; with no account set, sign-in fails.
 * Several tests delete rateUsShown mid-run to make the offer due again and see what else still
 * keeps it closed.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue11SettingsTests
	{
		// A player past the tutorial who took today's daily bonus; rateDue: the rate-us offer is due.
		static Action Prefs(int level, bool guest = false, bool rateDue = false)
		{
			return () =>
			{
				PlayerPrefs.SetString("playerName", "Anna");
				PlayerPrefs.SetInt("playerIsGuest", guest ? 1 : 0);
				PlayerPrefs.SetInt("level", level);
				PlayerPrefs.SetString("newDailyBonusDate", DateTime.Now.Ticks.ToString());
				// Stamping rateUsShown with the current ticks counts the offer as just shown,
				// which keeps it from opening by itself.
				if (!rateDue)
					PlayerPrefs.SetString("rateUsShown", DateTime.Now.Ticks.ToString());
			};
		}

		static void SignIn(Action test)
		{
			PlayGamesPlatform.StandInAccount = new PlayGamesAccount("Player One", "100001", null);
			try
			{
				test();
			}
			finally
			{
				PlayGamesPlatform.StandInAccount = null;
			}
		}

		[Fact]
		public void LanguageFlagChangesLabelsAndIsRestoredAtStart()
		{
			using (var run = new GameRun(Prefs(12)))
			{
				run.Wait(2);
				Assert.True(run.Tap("homeController/settingsButton"));
				run.Wait(1);
				// The flag relabels at once, with no wait: the tournament unlock text is German
				// right after the tap and the English highlight is off.
				Assert.True(run.Tap("windows/settings/languages/de"));
				Assert.Equal("Ab Stufe 5", run.Text("homeController/tournamentUnlock/tournamentUnlockTextMesh"));
				Assert.False(run.Shown("windows/settings/languages/en/highlight"));
				// After a restart the language is read back, so labels built at start, such as a
				// machine's unlock text, are German and the German flag is highlighted.
				run.Restart();
				run.Wait(2);
				Assert.Equal("Stufe 1", run.Text("machines/mach1/lockBG/unlockText"));
				run.Tap("homeController/settingsButton");
				run.Wait(1);
				Assert.True(run.Shown("windows/settings/languages/de/highlight"));
			}
		}

		[Fact]
		public void SettingsLinksVersionAndDebugItems()
		{
			using (var run = new GameRun(Prefs(12)))
			{
				run.Wait(2);
				run.Tap("homeController/settingsButton");
				run.Wait(1);
				foreach (string b in new[] { "privacyPolicy", "helpButton", "stoneHengeButton" })
					Assert.True(run.Tap("windows/settings/" + b));
				// Each link opens a URL under the server's address; the last three opened URLs are
				// compared in tap order.
				Assert.Equal(new[] { "/privacy", "/help", "/stonehenge" }.Select(p => run.Server.Url + p), Player.OpenedUrls.Skip(Player.OpenedUrls.Count - 3));
				Assert.Equal("1.0.0d (1)", run.Text("windows/settings/versionText"));
				Assert.False(run.Shown("windows/settings/testButton"));
				Assert.True(run.Tap("windows/settings/closeButton"));
			}
			using (var run = new GameRun(Prefs(12)))
			{
				// Set after the host started and before the settings open, which is early enough
				// for the test button, reset button and debug text to show.
				ConfigDebug.Asset.debugMode = true;
				run.Wait(2);
				run.Tap("homeController/settingsButton");
				run.Wait(1);
				Assert.True(run.Shown("windows/settings/testButton") && run.Shown("windows/settings/resetButton") && run.Shown("windows/settings/debugText"));
			}
		}

		[Fact]
		public void NewerWantedVersionOpensNewVersionWindowWithStoreLink()
		{
			using (var run = new GameRun(Prefs(12)))
			{
				// A wanted version above the build's "1.0.0d" opens the window within the wait,
				// and its button opens the Google Play store path on the server.
				run.Server.SetWantedVersion("1.0.1");
				run.Wait(3);
				Assert.True(run.Shown("windows/newVersion"));
				Assert.True(run.Tap("windows/newVersion/updateButton"));
				Assert.Equal(run.Server.Url + "/store/google_play", Player.OpenedUrls.Last());
			}
		}

		[Fact]
		public void RateUsOfferedRateOpensStoreAndIsNotOfferedAgain()
		{
			using (var run = new GameRun(Prefs(12, rateDue: true)))
			{
				run.Wait(2);
				Assert.True(run.Shown("windows/rateUs"));
				Assert.True(run.Tap("windows/rateUs/rateButton"));
				Assert.Equal(run.Server.Url + "/store/google_play", Player.OpenedUrls.Last());
				run.Wait(1);
				Assert.False(run.Shown("windows/rateUs"));
				// Even with the stamp deleted the offer stays closed after a restart, so having
				// rated is kept apart from rateUsShown.
				PlayerPrefs.DeleteKey("rateUsShown");
				run.Restart();
				run.Wait(2);
				Assert.False(run.Shown("windows/rateUs"));
			}
		}

		// The challenge variant: remind me later only closes and waits its days; don't ask stores GameRated.
		[Fact]
		public void RateUsChallengeRemindAndDontAsk()
		{
			using (var run = new GameRun(Prefs(12)))
			{
				run.Wait(2);
				// The first request is refused because Prefs stamped rateUsShown; once the stamp
				// is deleted the same request opens the window.
				run.Send("windows", "CheckShowRateUs", "challenge");
				Assert.False(run.Shown("windows/rateUs"));
				PlayerPrefs.DeleteKey("rateUsShown");
				run.Send("windows", "CheckShowRateUs", "challenge");
				run.Wait(1);
				Assert.True(run.Tap("windows/rateUs/remindButton"));
				run.Wait(1);
				Assert.False(run.Shown("windows/rateUs"));
				// Remind me later stores no rating, yet the next request is refused again until
				// the stamp is deleted.
				Assert.Equal(0, PlayerPrefs.GetInt("gameRated"));
				run.Send("windows", "CheckShowRateUs", "challenge");
				Assert.False(run.Shown("windows/rateUs"));
				PlayerPrefs.DeleteKey("rateUsShown");
				run.Send("windows", "CheckShowRateUs", "challenge");
				run.Wait(1);
				Assert.True(run.Tap("windows/rateUs/dontAskButton"));
				run.Wait(1);
				// Don't ask stores gameRated 1 and opens no URL; from then on the offer stays
				// closed even with the stamp deleted.
				Assert.Equal(1, PlayerPrefs.GetInt("gameRated"));
				Assert.Empty(Player.OpenedUrls);
				PlayerPrefs.DeleteKey("rateUsShown");
				run.Send("windows", "CheckShowRateUs", "challenge");
				Assert.False(run.Shown("windows/rateUs"));
			}
		}

		[Fact]
		public void GuestAtLevel16SignsInFromTheOfferAndGetsNameAndCoins()
		{
			SignIn(() =>
			{
				using (var run = new GameRun(Prefs(16, guest: true)))
				{
					run.Wait(2);
					// At level 16 a guest gets the sign-in offer by itself at start, with the text
					// about keeping progress.
					Assert.Equal("Sign in with Google to keep your progress.", run.Text("windows/enterName/descriptionText"));
					Assert.True(run.Tap("windows/enterName/googleButton"));
					run.Wait(6);
					Assert.False(run.Shown("windows/enterName"));
					Assert.Equal("Player One", run.Text("homeController/fcbUserNameText"));
					Assert.Equal("$9,250", run.Text("homeController/creditsText"));
					// Sign-in brings the account's name to the home screen and stores its id with
					// a "g_" prefix in fcbId.
					Assert.Equal("g_100001", PlayerPrefs.GetString("fcbId"));
				}
			});
		}

		// The offer comes once; the tournaments button sends a guest to sign in, a failure says so and a retry goes on.
		[Fact]
		public void OfferOnceTournamentsNeedSignInAndFailedSignInShowsMessage()
		{
			using (var run = new GameRun(Prefs(16, guest: true)))
			{
				run.Wait(2);
				Assert.True(run.Shown("windows/enterName"));
				// Closing the offer once is enough to keep it from coming back after a restart.
				Assert.True(run.Tap("windows/enterName/closeButton"));
				run.Restart();
				run.Wait(2);
				Assert.False(run.Shown("windows/enterName"));
				Assert.True(run.Tap("homeController/tournamentsButton"));
				run.Wait(1.5f);
				Assert.Equal("Sign in with Google to play tournaments.", run.Text("windows/enterName/descriptionText"));
				// With no account set, sign-in fails within half a second, the window says so and
				// the player stays a guest; the retry inside SignIn then goes on to the
				// tournaments window.
				Assert.True(run.Tap("windows/enterName/googleButton"));
				run.Wait(0.5f);
				Assert.Equal("login failed", run.Text("windows/enterName/infoText"));
				Assert.Equal(1, PlayerPrefs.GetInt("playerIsGuest"));
				SignIn(() =>
				{
					Assert.True(run.Tap("windows/enterName/googleButton"));
					run.Wait(6);
					Assert.True(run.Shown("windows/tournaments"));
				});
			}
		}
	}
}
