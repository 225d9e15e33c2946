using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolvoTix;
using SolvoTix.Sound;
using SolvoTixExample;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace RenteNix.Tests
{
	public class Issue13SolvoTixTests
	{
		// The example's scene after its first frame; at the end the log must hold no error.
		sealed class Example : IDisposable
		{
			/// <summary>
			/// A new GUID per Example means no test reads data left by another.
			/// </summary>
			readonly string folder = Path.Combine(Path.GetTempPath(), "rnx13-" + Guid.NewGuid().ToString("N"));

			public Example()
			{
				Player.Reset();
				Directory.CreateDirectory(folder);
				Player.DataFolder = folder;
				Player.RegisterScene("example", Program.Build);
				Player.LoadScene("example");
				Player.RunFrames(1);
			}

			public void Dispose()
			{
				// The errors are read first and asserted last, so the reset and folder removal
				// still run when the assert fails; unlike GameRun, Assert entries are not counted.
				var errors = Player.Log.Where(e => e.type == LogType.Error || e.type == LogType.Exception).ToList();
				Player.Reset();
				Directory.Delete(folder, true);
				Assert.True(errors.Count == 0, string.Join("\n", errors));
			}
		}

		// An object with T (after the other component, if any), whose fields (name, value pairs) are set before Awake, as a scene's.
		static T Obj<T>(string name, Type other, params object[] fields) where T : Component
		{
			var go = new GameObject(name);
			// With the object inactive, AddComponent does not wake the component yet, so
			// Program.Set can fill its fields first.
			go.SetActive(false);
			if (other != null)
				go.AddComponent(other);
			T c = go.AddComponent<T>();
			// The fields come as name, value pairs, e.g. "counter", 1 sets counter to 1; an odd
			// count would index past the end.
			for (int i = 0; i < fields.Length; i += 2)
				Program.Set(c, (string)fields[i], fields[i + 1]);
			// Activating the object now wakes T with its fields already set.
			go.SetActive(true);
			return c;
		}

		// A blink and a move, once each (the example's logo pulses twice).
		static void Animations(out CAlphaAnimationComponent blink, out CMovingAnimationComponent move)
		{
			// The blink gets an Image because the tests read the alpha from that Image's colour.
			blink = Obj<CAlphaAnimationComponent>("blink", typeof(Image), "counter", 1);
			move = Obj<CMovingAnimationComponent>("move", null, "counter", 1, "deltaPosition", new Vector2(0f, 20f));
		}

		static AudioSource Source(string name)
		{
			// The AudioSource of the sound object registered under this name in the controller.
			return CSoundController.Instance.GetSoundObject(name).sourceAS;
		}

		[Fact]
		public void SoundsPlayStopSwitchMusicAndFollowTheSwitchesAndVolumes()
		{
			using (new Example())
			{
				CSoundController sc = CSoundController.Instance;
				AudioSource click = Source("Menu.ButtonClick"), calm = Source("calm"), party = Source("party");
				// The example's first frame has already played the click; 1.1 simulated seconds
				// later it has ended.
				Assert.True(click.isPlaying);
				Player.RunSeconds(1.1f);
				Assert.False(click.isPlaying);
				// Invoking onClick directly skips Button's active and interactable check.
				GameObject.Find("canvas/button").GetComponent<Button>().onClick.Invoke();
				Assert.True(click.isPlaying);
				sc.StopSound("Menu.ButtonClick");
				Assert.False(click.isPlaying);
				// Toggle raises onValueChanged only on a real change, so isOn going from false to
				// true is what plays the click.
				Obj<CSoundComponent>("toggle", typeof(Toggle)).GetComponent<Toggle>().isOn = true;
				Assert.True(click.isPlaying);
				// Index 0 of the "menu" music is calm and index 1 is party; switching stops the
				// other track.
				sc.SwitchMusic("menu", 0);
				Assert.True(calm.isPlaying && calm.loop && !party.isPlaying);
				sc.SwitchMusic("menu", 1);
				Assert.True(party.isPlaying && !calm.isPlaying);
				sc.musicMasterVolume = 0.5f;
				sc.soundEffectsMasterVolume = 0.5f;
				// With both masters at 0.5, the asserts expect 0.3 for the music and 0.4 for the
				// click; the handle's fade-in below ends at that same 0.4.
				Assert.Equal(0.3f, party.volume, 3);
				Assert.Equal(0.4f, click.volume, 3);
				// A handle: the sound's own copy on an object, at the configured volume, faded in and out.
				CSoundHandle handle = sc.CreateHandle("Menu.ButtonClick", GameObject.Find("toggle"));
				// An unknown sound name gives null instead of an object.
				Assert.Null(sc.PlaySoundGO("Menu.Unknown", GameObject.Find("toggle")));
				handle.loop = true;
				handle.FadeIn();
				Player.RunSeconds(0.5f);
				// Halfway through the fade, about 0.2 of 0.4 (checked to one decimal); after 1.1 s
				// in all it is at the full 0.4.
				Assert.Equal(0.2f, handle.soundObject.sourceAS.volume, 1);
				Player.RunSeconds(0.6f);
				Assert.Equal(0.4f, handle.soundObject.sourceAS.volume, 3);
				handle.FadeOut();
				Player.RunSeconds(1.1f);
				Assert.False(handle.isPlaying);
				handle.Play();
				sc.PlaySound2D("Menu.ButtonClick");
				// Turning effects off stops both the 2D click and the handle, and later
				// PlaySound2D calls do nothing while the music keeps playing.
				sc.soundEffectsEnabled = false;
				Assert.False(click.isPlaying || handle.isPlaying);
				sc.PlaySound2D("Menu.ButtonClick");
				Assert.False(click.isPlaying);
				Assert.True(party.isPlaying);
				sc.musicEnabled = false;
				Assert.False(party.isPlaying);
			}
		}

		[Fact]
		public void AnimationsRunToTheirEndAndTheUiHelpersDoTheirPart()
		{
			using (new Example())
			{
				Transform logo = GameObject.Find("canvas/logo").transform;
				var countdown = GameObject.Find("canvas/timer").GetComponent<CTextCountdown>();
				// The finished event is replaced by one that counts its calls, so the test can
				// check it fires exactly once.
				int finished = 0;
				var done = new UnityEvent();
				done.AddListener(() => finished++);
				Program.Set(countdown, "countDownFinished", done);
				CAlphaAnimationComponent blink;
				CMovingAnimationComponent move;
				Animations(out blink, out move);
				// After one second the countdown shows two seconds left and the logo pulse is at
				// scale 2.
				Player.RunSeconds(1f);
				Assert.Equal("00:00:02", countdown.GetComponent<Text>().text);
				Assert.Equal(2f, logo.localScale.x, 2);
				// Six seconds in, every finite animation (counter 1) has ended back at its start
				// values.
				Player.RunSeconds(5f);
				Assert.Equal("00:00:00", countdown.GetComponent<Text>().text);
				Assert.Equal(1, finished);
				Assert.Equal(1f, logo.localScale.x, 3);
				Assert.Equal(1f, blink.GetComponent<Image>().color.a, 3);
				Assert.Equal(0f, move.transform.localPosition.y, 3);
				// The object is created at the origin; after being moved, deactivated and
				// activated again, it is back there.
				var restore = Obj<CRestoreDefaultTransform>("restore", null);
				restore.transform.localPosition = new Vector3(5f, 5f, 0f);
				restore.gameObject.SetActive(false);
				restore.gameObject.SetActive(true);
				Assert.Equal(Vector3.zero, restore.transform.localPosition);
				GameObject[] buttons = { new GameObject("b0", typeof(Button)), new GameObject("b1", typeof(Button)) };
				// ToggleButton(1) makes button 1 non-interactable and leaves button 0
				// interactable.
				Obj<CButtonToggleComponent>("toggle", null, "gameObjects", buttons).ToggleButton(1);
				Assert.True(buttons[0].GetComponent<Button>().interactable && !buttons[1].GetComponent<Button>().interactable);
				var remands = new GameObject("remands", typeof(CRemandController)).GetComponent<CRemandController>();
				var coins = Obj<CRemandComponent>("coins", null, "remandController", remands.gameObject, "nameRemand", "coins");
				// By name the controller returns the remand's object; with no name it returns its
				// own object.
				Assert.Same(coins.gameObject, remands.GetRemandObject("coins"));
				Assert.Same(remands.gameObject, remands.GetRemandObject());
				// Texts from PlayerPrefs and the translations; a combo box's items.
				PlayerPrefsX.SetString("nick", "Ann");
				var nick = Obj<CTextPlayerPrefs>("nick", typeof(Text), "key", "nick");
				var claim = Obj<CTextTranslation>("claim", typeof(Text), "key", "Base.Claim");
				var combo = Obj<ComboBoxItemList>("combo", null, "List", new[] { "red", "blue" });
				// One frame lets the text helpers and the combo box list do their work.
				Player.RunFrames(1);
				Assert.Equal("Ann", nick.GetComponent<Text>().text);
				Assert.Equal(new object[] { "red", "blue" }, combo.GetComponent<StyledComboBox>().Items);
				// Unity's equality makes a destroyed component compare equal to null, so the list
				// has removed itself after handing its items to the StyledComboBox.
				Assert.True(combo == null);
				Assert.Equal("Claim", claim.GetComponent<Text>().text);
				CTranslation.Instance.SetLanguage("en");
				// The text already shown switches to German at once; no new component is needed.
				CTranslation.Instance.ChangeLanguage("de");
				Assert.Equal("Abholen", claim.GetComponent<Text>().text);
				// A key on two lines: the last one counts, and the lines after it are read too.
				string resources = Player.ResourcesFolder, own = Path.Combine(Path.GetTempPath(), "rnx13-res-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(Path.Combine(own, "Localizations"));
				// Each line is "key":"":"text"; Base.Claim appears twice.
				File.WriteAllText(Path.Combine(own, "Localizations", "xx.txt"), "\"Base.Claim\":\"\":\"Take\"\n\"Base.Claim\":\"\":\"Grab\"\n\"Base.More\":\"\":\"Further\"\n");
				Player.ResourcesFolder = own;
				try
				{
					CTranslation.Instance.ChangeLanguage("xx");
				}
				finally
				{
					Player.ResourcesFolder = resources;
					Directory.Delete(own, true);
				}
				Assert.Equal("Grab", claim.GetComponent<Text>().text);
				Assert.Equal("Further", CTranslation.Instance.GetText("Base.More"));
			}
		}

		// Started again, a finite animation plays its configured count again, a stop puts it back, and a countdown
		// stopped and started again counts a second a second.
		[Fact]
		public void RestartsPlayAgainAtTheirPace()
		{
			using (new Example())
			{
				var pulse = GameObject.Find("canvas/logo").GetComponent<CScaleAnimationComponent>();
				CAlphaAnimationComponent blink;
				CMovingAnimationComponent move;
				Animations(out blink, out move);
				// 4.5 s lets the example's pulse and the new blink and move run to their end
				// first.
				Player.RunSeconds(4.5f);
				pulse.StartPulse();
				blink.StartBlinking();
				move.StartMoving();
				var countdown = GameObject.Find("canvas/timer").GetComponent<CTextCountdown>();
				countdown.Start(5);
				Player.RunSeconds(0.5f);
				// Half a second into the restart each is halfway: scale 1.5 of 1..2, alpha 0.5 and
				// y 10 of 20.
				Assert.Equal(1.5f, pulse.transform.localScale.x, 1);
				Assert.Equal(0.5f, blink.GetComponent<Image>().color.a, 1);
				Assert.Equal(10f, move.transform.localPosition.y, 1);
				// Stopped halfway through a step, each is back at its start at once and stays there.
				pulse.StopPulse();
				blink.StopBlinking();
				move.StopMoving();
				// 0.2 s later they are still at their start, so a stop does not leave a step
				// running.
				Player.RunSeconds(0.2f);
				Assert.Equal(1f, pulse.transform.localScale.x, 3);
				Assert.Equal(1f, blink.GetComponent<Image>().color.a, 3);
				Assert.Equal(0f, move.transform.localPosition.y, 3);
				Player.RunSeconds(1f);
				countdown.Stop();
				countdown.Start(5);
				// 1.1 s after Stop and Start(5) one whole second is gone, giving 00:00:04.
				Player.RunSeconds(1.1f);
				Assert.Equal("00:00:04", countdown.GetComponent<Text>().text);
			}
		}

		// Every pick is an element, and enough picks meet every element.
		static void Picks<T>(IEnumerable<T> all, Func<T> pick)
		{
			// SetEquals fails both on a pick outside all and on an element that never came up in
			// 300 picks.
			var seen = new HashSet<T>();
			for (int i = 0; i < 300; i++)
				seen.Add(pick());
			Assert.True(seen.SetEquals(all), string.Join(",", seen));
		}

		[Fact]
		public void RandomPickersReturnEveryElementAndNothingElse()
		{
			Player.Reset();
			Player.Seed(13);
			int[] one = { 1, 2, 3, 4 };
			int[,] two = { { 1, 2 }, { 3, 4 } };
			int[,,] three = { { { 1, 2 }, { 3, 4 } } };
			int[][] jagged = { new[] { 1 }, new[] { 2, 3, 4 } };
			int[][][] jagged3 = { new[] { new[] { 1, 2 } }, new[] { new[] { 3 }, new[] { 4 } } };
			var dict = new Dictionary<string, int> { { "a", 1 }, { "b", 2 }, { "c", 3 }, { "d", 4 } };
			Picks(one, () => one.RandomValue());
			// The range is start-inclusive and end-exclusive: indexes 1 and 2 of {1,2,3,4} give 2
			// and 3, and 2..4 on the set gives 3 and 4.
			Picks(new[] { 2, 3 }, () => one.RandomValue(1, 3));
			Picks(one, () => one.ToList().RandomValue());
			Picks(new[] { 3, 4 }, () => new HashSet<int>(one).RandomValue(2, 4));
			// Multi-dimensional arrays pick among all their elements, typed or as Array, down to a
			// 1×1×1×4 one.
			Picks(one, () => two.RandomValue());
			Picks(one, () => (int)((Array)two).RandomValue());
			Picks(one, () => three.RandomValue());
			Picks(one, () => (int)((Array)three).RandomValue());
			Picks(one, () => (int)((Array)new int[1, 1, 1, 4] { { { { 1, 2, 3, 4 } } } }).RandomValue());
			Picks(one, () => (int)((Array)one).RandomValue());
			// Jagged arrays pick among the ints at the innermost level, however the sub-arrays are
			// sized.
			Picks(one, () => jagged.RandomValue());
			Picks(one, () => jagged3.RandomValue());
			Picks(dict.Keys, () => dict.RandomKey());
			Picks(one, () => dict.RandomValue());
			Picks(one, () => dict.Values.RandomValue());
			// Assert.Throws needs exactly Exception, not a subclass, for a range on a
			// two-dimensional Array.
			Assert.Throws<Exception>(() => ((Array)two).RandomValue(0, 1));
		}

		// The machine scene of machine 1 for a level 1 player with these credits, betting a tenth of the max bet.
		static GameRun Machine(string credits)
		{
			var run = new GameRun(() =>
			{
				PlayerPrefs.SetString("credits", credits);
				// Both tutorial steps are marked seen, so no tutorial step blocks the tap on the
				// machine.
				PlayerPrefs.SetInt("tut_home_play_machine_1", 1);
				PlayerPrefs.SetInt("tut_home_machine_info", 1);
			});
			run.Wait(3);
			Assert.True(run.Tap("machines/mach1"));
			run.Wait(1);
			Assert.Equal("loadergame", Application.loadedLevelName);
			return run;
		}

		[Fact]
		public void RichPlayerGetsHarderOddsThanAPoorOne()
		{
			float rich, poor;
			using (var run = Machine("20000"))
			{
				GameManager gm = GameManager.Instance;
				// RefreshValues recomputes the odds from the credits now stored.
				gm.logic.RefreshValues();
				// 400 old max bets: 0.49, plus 0.2 for the small bet.
				Assert.Equal(0.69f, (float)gm.logic.globalWinSpin, 3);
				Assert.Equal(150f, (float)gm.logic.weakCoefficient);
				Assert.False(gm.logic.CheckForceWin());
				// The chance of symbol '9' is kept so the two runs can be compared at the end.
				rich = gm.machine.symbolProbabilities['9'];
			}
			using (var run = Machine("300"))
			{
				GameManager gm = GameManager.Instance;
				gm.logic.RefreshValues();
				// Below 400 coins on a low level: 1.35, plus 0.2.
				Assert.Equal(1.55f, (float)gm.logic.globalWinSpin, 3);
				Assert.Equal(1f, (float)gm.logic.globalWin);
				Assert.Equal(0.3f, (float)gm.logic.weakCoefficient);
				poor = gm.machine.symbolProbabilities['9'];
				// Short of three max bets: three forced wins at most.
				Assert.True(gm.logic.CheckForceWin() && gm.logic.CheckForceWin() && gm.logic.CheckForceWin());
				// The fourth call is refused, as the three forced wins are used up.
				Assert.False(gm.logic.CheckForceWin());
			}
			Assert.True(rich > 2 * poor, rich + " " + poor);
		}

		// The collection item's chance scales by bet and progress; a mega-win machine's scatter is tripled before its
		// first mega win, bet-scaled in a tournament, where the odds do not depend on the credits.
		[Fact]
		public void ChancesScaleByBetProgressAndTournament()
		{
			using (var run = Machine("20000"))
			{
				GameManager gm = GameManager.Instance;
				// 5 % times sin(10 / 50 * 126 degrees), times 4 at no progress, a quarter (at least 1 %) at 90 %.
				Assert.Equal(0.0852f, (float)gm.logic.collectionItem, 4);
				gm.quests.collectionQuests[101].collected = 5;
				// With 5 collected the factor is 1 (0.0213); with 9, a quarter would be about
				// 0.0053, so the 1 % floor gives 0.01.
				Assert.Equal(0.0213f, (float)gm.logic.collectionItem, 4);
				gm.quests.collectionQuests[101].collected = 9;
				Assert.Equal(0.01f, (float)gm.logic.collectionItem, 4);
				Assert.Equal(0f, (float)gm.logic.specialScatter);
				// Machine 1 has no special scatter; machine 3's config gives 0.045.
				gm.LoadMachineConfig(3);
				Assert.Equal(0.045f, (float)gm.logic.specialScatter, 4);
				GameManagerStatics.tournamentId = "t1";
				Assert.Equal(0.0064f, (float)gm.logic.specialScatter, 4);
				gm.logic.RefreshValues();
				// In a tournament globalWinSpin is 1 even with 20000 credits.
				Assert.Equal(1f, (float)gm.logic.globalWinSpin);
				// The tournament id is static, so it is cleared before later tests run.
				GameManagerStatics.tournamentId = null;
			}
		}
	}
}
