using System;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue7FreeCoinsTests
	{
		/// <summary>
		/// Scene path prefixes of the free-coins rows and of the booster's chests.
		/// </summary>
		const string FC = "windows/freeCoins/";
		const string Chests = "windows/videoRewardBooster/chests/";

		// A level-10 player (coin coefficient 1.5, no tutorial) with 1,000 credits, no dialog due at the start.
		static GameRun Start(Action prefs = null)
		{
			return new GameRun(() =>
			{
				PlayerPrefs.SetInt("level", 10);
				PlayerPrefs.SetString("credits", "1000");
				PlayerPrefs.SetString("rateUsShown", DateTime.Now.Ticks.ToString());
				PlayerPrefs.SetString("newDailyBonusDate", DateTime.Now.Ticks.ToString());
				// Runs last, so a test's own prefs override the defaults above.
				if (prefs != null)
					prefs();
			});
		}

		static void OpenFreeCoins(GameRun run)
		{
			run.Wait(3);
			Assert.True(run.Tap("homeController/freeCoinsButton"));
			run.Wait(1);
		}

		static void SetVideoClaimed(double secondsAgo)
		{
			// Stored as the ticks of the claim time, secondsAgo in the past.
			PlayerPrefs.SetString("freeCoins_t_video", DateTime.Now.AddSeconds(-secondsAgo).Ticks.ToString());
		}

		[Fact]
		public void LikeAndMoreGamesPayTheShownValuesOnceAndStayDone()
		{
			using (var run = Start())
			{
				OpenFreeCoins(run);
				Assert.Equal("750", run.Text(FC + "fcbLike/coinsText"));
				Assert.Equal("375", run.Text(FC + "moreGames/coinsText"));
				Assert.True(run.Tap(FC + "fcbLike/getButton"));
				Assert.True(run.Tap(FC + "moreGames/getButton"));
				Assert.False(run.Tap(FC + "fcbLike/getButton"));
				// 1,000 plus 750 plus 375; the refused second Like tap added nothing.
				Assert.Equal("$2,125", run.Text("homeController/creditsText"));
				Assert.Contains(Player.OpenedUrls, u => u.EndsWith("/more_games"));
				run.Send("windows/freeCoins", "HideWindow");
				run.Wait(1);
				run.Restart();
				OpenFreeCoins(run);
				Assert.Equal("$2,125", run.Text("homeController/creditsText"));
				foreach (string row in new[] { "fcbLike", "moreGames" })
				{
					Assert.True(run.Shown(FC + row + "/done"));
					Assert.False(run.Shown(FC + row + "/getButton"));
					// Claimed rows come after the unclaimed ones.
					Assert.True(run.Find(FC + row).transform.localPosition.y < run.Find(FC + "fcbShare").transform.localPosition.y);
				}
			}
		}

		[Fact]
		public void AVideoPaysAndItsBoosterOpensEachChestAfterAnotherVideo()
		{
			using (var run = Start())
			{
				OpenFreeCoins(run);
				Assert.Equal("300", run.Text(FC + "video/coinsText"));
				Assert.True(run.Tap(FC + "video/getButton"));
				run.Wait(3);
				Assert.Equal("$1,300", run.Text("homeController/creditsText"));
				Assert.False(run.Shown("windows/freeCoins"));
				// The video paid 300 (1,000 to 1,300); the booster has replaced the free-coins
				// window, with chest 0 marked and chest 3 still hidden as ???.
				Assert.True(run.Shown(Chests + "chest0/nike"));
				Assert.Equal("???", run.Text(Chests + "chest3/winValueText"));
				int[] rewards = { 450, 600, 900 };
				long credits = 1300;
				for (int i = 1; i <= 3; i++)
				{
					// Each chest's claim button stays hidden until the chest before it is claimed.
					if (i < 3)
						Assert.False(run.Shown(Chests + "chest" + (i + 1) + "/claimButton"));
					Assert.True(run.Tap(Chests + "chest" + i + "/claimButton"));
					run.Wait(1);
					// Running total: 1,300, then 1,750, 2,350 and 3,250, with each chest showing
					// its own reward.
					credits += rewards[i - 1];
					Assert.Equal(Utils.GetNumberWithSign(credits), run.Text("homeController/creditsText"));
					Assert.Equal(Utils.GetNumber(rewards[i - 1]), run.Text(Chests + "chest" + i + "/winValueText"));
				}
				run.Wait(2);
				Assert.False(run.Shown("windows/videoRewardBooster"));
			}
		}

		[Fact]
		public void AStorePurchaseIsUnpaidAndTheOfferBubbleFollowsTheStore()
		{
			using (var run = Start())
			{
				run.Wait(3);
				Assert.True(run.Shown("homeController/newLimitedOffer"));
				Assert.True(run.Tap("homeController/storeButton"));
				run.Wait(1);
				Assert.Equal("$0.99", run.Text("windows/store/coins_pack_1/priceText"));
				Assert.True(run.Tap("windows/store/coins_pack_1/buyButton"));
				run.Wait(1);
				Assert.Equal("coins_pack_1", StoreBilling.Requests.Last());
				Assert.Equal("$1,000", run.Text("homeController/creditsText"));
				Assert.False(run.Shown("homeController/newLimitedOffer"));
				run.Restart();
				run.Wait(3);
				// Once the store has been opened, the offer bubble stays hidden after a restart.
				Assert.False(run.Shown("homeController/newLimitedOffer"));
			}
		}

		// The billing stand-in pays only for a test; then the server's receipt answer decides the coins, once.
		[Fact]
		public void APaidPurchaseGetsTheServersCoinsOnlyWhenTheServerConfirms()
		{
			using (var run = Start(() => PlayerPrefs.SetString("online_uid", "issue7")))
			{
				StoreBilling.SetPaidForTest(true);
				try
				{
					run.Wait(3);
					Assert.True(run.Tap("homeController/storeBoostButton"));
					run.Wait(1);
					Assert.True(run.Tap("windows/storeBoost/coins_pack_2/buyButton"));
					run.Wait(1);
					// The server's answer to the receipt raised the credits from 1,000 to 56,000
					// for pack 2.
					Assert.Equal("$56,000", run.Text("homeController/creditsText"));
					run.Server.Stop();
					Assert.True(run.Tap("windows/storeBoost/coins_pack_1/buyButton"));
					run.Wait(1);
					// With the server stopped, the second purchase pays nothing.
					Assert.Equal("$56,000", run.Text("homeController/creditsText"));
				}
				finally
				{
					StoreBilling.SetPaidForTest(false);
				}
			}
		}

		[Fact]
		public void ACompletedShareOpensTheDialogAndPaysOnce()
		{
			using (var run = Start())
			{
				OpenFreeCoins(run);
				Assert.True(run.Tap(FC + "fcbShare/getButton"));
				run.Wait(1);
				// The share dialog is asked for a link that starts with the local server's URL;
				// completing it pays 300.
				Assert.StartsWith("showFacebookShareDialog link=" + run.Server.Url, FacebookCombo.Calls.Last());
				Assert.Equal("$1,300", run.Text("homeController/creditsText"));
				Assert.True(run.Shown(FC + "fcbShare/done"));
				Assert.False(run.Tap(FC + "fcbShare/getButton"));
				run.Send("windows/freeCoins", "HideWindow");
				run.Wait(1);
			}
		}

		// The video row's cooldown counts down locally; when it has run out, only the server's time unlocks the row.
		[Fact]
		public void TheVideoCooldownIsConfirmedByTheServersTime()
		{
			using (var run = Start(() => SetVideoClaimed(100)))
			{
				OpenFreeCoins(run);
				// Claimed 100 s ago: the remaining time shows 00:08 or 00:09 minutes, and the
				// button is hidden.
				Assert.Matches(@"^00:0[89]:\d\d$", run.Text(FC + "video/timeText"));
				Assert.False(run.Shown(FC + "video/getButton"));
				run.Send("windows/freeCoins", "HideWindow");
				run.Wait(1);
				// 601 s ago puts the claim past the cooldown; the restart makes the window read
				// the time again.
				SetVideoClaimed(601);
				run.Restart();
				OpenFreeCoins(run);
				Assert.True(run.Shown(FC + "video/getButton"));
				Assert.False(run.Shown(FC + "video/timeText"));
				run.Send("windows/freeCoins", "HideWindow");
				run.Wait(1);
				run.Server.Stop();
				run.Restart();
				OpenFreeCoins(run);
				// With the cooldown over but no server time, the row asks for a retry instead of
				// unlocking.
				Assert.Equal("Try again later", run.Text(FC + "video/timeText"));
				Assert.False(run.Shown(FC + "video/getButton"));
			}
		}

		// Without a video the row hides, and a booster whose next chest finds no video closes unpaid.
		[Fact]
		public void WithoutAVideoTheRowHidesAndTheBoosterCloses()
		{
			using (var run = Start())
			{
				try
				{
					OpenFreeCoins(run);
					Assert.True(run.Tap(FC + "video/getButton"));
					// The video has already paid (1,300); turning videos off makes the booster's
					// next chest close it unpaid.
					Supersonic.StandInVideoAvailable = false;
					run.Wait(6);
					Assert.False(run.Shown("windows/videoRewardBooster"));
					Assert.Equal("$1,300", run.Text("homeController/creditsText"));
					Assert.True(run.Tap("homeController/freeCoinsButton"));
					run.Wait(1);
					Assert.False(run.Shown(FC + "video"));
				}
				finally
				{
					Supersonic.StandInVideoAvailable = true;
				}
			}
		}
	}
}
