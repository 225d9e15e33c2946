/*
 * Runs a daily bonus screen where the player spins an eight-slot wheel of coin amounts and is then
 * shown a random pick among unlocked bonus games. OnEnable rebuilds everything for each showing:
 * it lays out the wheel labels from the current level's old max bet and assigns machine asset
 * numbers to the bonus slots. StartWheel picks the winning slot up front and stores its amount in
 * GameManagerStatics.dailyBonusBet. Update turns the wheel while a LeanTween value tween slows it
 * down. When the slowdown ends, OnWheelEnd plays a particle effect and then StartSelectBonusGame
 * hops a frame across the candidates. OnDisable destroys the cloned labels so the next OnEnable
 * can build them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenteNix;
using UnityEngine;
using SolvoTix;
using Libs;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RenteNix
{
	public class DailyBonus : Window
	{
		[Space(10)]
		public HomeController homeController;
		[Space(10)]
		public tk2dUIItem closeButton;
		[Space(10)]
		public GameObject wheelArrow;
		public GameObject wheel;
		public tk2dUIItem wheelStartButton;
		public tk2dSprite whellStartNormal;
		public Highlight wheelBack;
		[Space(10)]
		public tk2dSprite spinHelp;
		public Highlight spinHelpHighlight;
		public GameObject CFX_EffectPrefab;
		[Space(10)]
		public tk2dSprite title;
		public tk2dTextMesh bet;
		public AudioAction wheelAudioAction;
		[Space(10)]
		public List<DailyBonusGame> bonusGames = new List<DailyBonusGame>();
		public tk2dUIItem bonusStart;
		public AlphaHelper bonusStartButton;

		/// <summary>
		/// Pool of four candidate amounts that GetBet draws from.
		/// </summary>
		private List<ObscuredInt> allBets = new List<ObscuredInt>();
		/// <summary>
		/// Amount of each wheel slot in slot order: index 0 is the original label and indices 1 to
		/// 7 are the clones.
		/// </summary>
		private List<ObscuredInt> betsInWhell = new List<ObscuredInt>();
		private List<GameObject> betsObjs = new List<GameObject>();
		private List<DailyBonusGame> bonusGamesToChoose = new List<DailyBonusGame>();

		private float maxRotateSpeed = 100;
		private float rotateSpeed;
		private bool rotating;
		private float rotateAngle;
		private float rotateTime;
		private float rotateTimeWanted;
		private float wheelAngle = 45;
		private float rotated;

		private float loopSoundLength;
		private float endSoundLength;

		private int bonusGameIndex;

		private float wheelRadius = 163;

		public override void Awake()
		{
			base.Awake();
			Assert.IsAssigned(closeButton);
			Assert.IsAssigned(wheelArrow);
			Assert.IsAssigned(wheel);
			Assert.IsAssigned(wheelStartButton);
			Assert.IsAssigned(whellStartNormal);
			Assert.IsAssigned(wheelBack);
			Assert.IsAssigned(spinHelp);
			Assert.IsAssigned(spinHelpHighlight);
			Assert.IsAssigned(CFX_EffectPrefab);
			Assert.IsAssigned(title);
			Assert.IsAssigned(bet);
			Assert.IsAssigned(wheelAudioAction);
			Assert.IsAssigned(bonusStartButton);
		}

		public override void Update()
		{
			base.Update();
			if (rotating)
			{
				// Quaternion.Angle is always non-negative, so rotated adds up how far the wheel
				// has turned, not its direction.
				float rotAngle = -rotateSpeed * Time.deltaTime;
				Quaternion beforeQuaternion = wheel.transform.rotation;
				wheel.transform.Rotate(0, 0, rotAngle);
				float degr = Quaternion.Angle(wheel.transform.rotation, beforeQuaternion);
				rotated += degr;
				rotateTime += Time.deltaTime;
				// Clears the flag once the accumulated turn is within 330 degrees plus this
				// frame's step of rotateAngle.
				if (rotateAngle - rotated <= 330 + degr)
				{
					rotating = false;
				}
			}
		}

		public override void OnEnable()
		{
			base.OnEnable();

			closeButton.OnClick += HideWindow;
			wheelStartButton.OnClick += StartWheel;

			//prepare
			closeButton.gameObject.SetLocalPositionY(430);
			// The button stays hidden at y 430 until OnShowWindowEnd slides it down to 342.
			closeButton.gameObject.Deactivate();
			bonusStart.OnClick += StartBonusGame;
			title.SetAlpha(0);
			spinHelp.SetAlpha(0);
			wheelStartButton.enabled = true;
			wheel.transform.rotation = Quaternion.identity;
			foreach (var bg in bonusGames)
			{
				bg.ActivateRam(false);
			}
			whellStartNormal.SetSprite("btn_start01");
			bonusStartButton.gameObject.Deactivate();
			bonusStartButton.SetAlpha(0);

			//making wheel
			int betsCount = 8;
			var parent = bet.transform.parent;
			float belz = bet.transform.localPosition.z;
			allBets.Clear();
			betsInWhell.Clear();
			// Floored at 40 after the coefficient. With 40 the pool is 4, 3 (2.67 rounds up), 2
			// and 2 (1.6 rounds up).
			int maxBet = Mathf.RoundToInt((int)SolvoTix.MonoSingleton<GameManager>.GetInstance().GetOldMaxBetForLevel());
			maxBet *= ConfigGame.dailyBonusCoef;
			if (maxBet < 40)
			{
				maxBet = 40;
			}
			allBets.Add(Mathf.RoundToInt((float)maxBet/10));
			allBets.Add(Mathf.RoundToInt((float)maxBet/15));
			allBets.Add(Mathf.RoundToInt((float)maxBet/20));
			allBets.Add(Mathf.RoundToInt((float)maxBet/25));

			bet.text = Utils.GetNumberWithSign(GetBet());
			// Starts at 1 because the template label already shows slot 0. Each clone sits on
			// radius 163 at i times 45 degrees and is tilted to match.
			for (int i = 1; i < betsCount; i++)
			{
				float px = wheelRadius * Utils.Sin(i * wheelAngle);
				float py = wheelRadius * Utils.Cos(i * wheelAngle);
				tk2dTextMesh bm = Instantiate(bet);
				bm.name = "bet" + i;
				bm.transform.parent = parent;
				bm.transform.localPosition = new Vector3(px, py, belz);
				bm.transform.Rotate(0, 0, -i * wheelAngle);
				bm.text = Utils.GetNumberWithSign(GetBet());
				betsObjs.Add(bm.gameObject);
			}

			//making bonusGames
			List<int> bundleBonuses = new List<int>();
			int bonusLevelLimit = 11;
			foreach (var mi in gm.machinesInfo)
			{
				int machineLevelD = (int)gm.ActualLevel;
				// Levels below 11 are treated as 11, so the machines that unlock by level 11 are
				// always eligible.
				if (machineLevelD < bonusLevelLimit)
				{
					machineLevelD = bonusLevelLimit;
				}
				if (machineLevelD < mi.Value.unlockLevel)
				{
					continue;
				}
				if (mi.Value.bundle && !gm.bundle.IsMachineDownloaded(mi.Value))
				{
					continue;
				}
				if (mi.Value.assetNum > 0)
				{
					bundleBonuses.Add(mi.Value.assetNum);
				}
			}
			bonusGamesToChoose.ClearItems();
			// Each slot gets a distinct random asset number while any remain. Slots left without
			// one have their icon hidden and are never picked.
			for (int i = 0; i < bonusGames.Count; i++)
			{
				var bg = bonusGames[i];
				if (bundleBonuses.Count > 0)
				{
					int assetNum = bundleBonuses.RandomItemAndRemove();
					bonusGamesToChoose.Add(bg);
					bg.SetSprite(true, assetNum);
				}
				else
				{
					bg.SetSprite(false, 0);
				}
			}

			var sm = MonoSingleton<SoundManager>.GetInstance();
			loopSoundLength = sm.GetClipLength("bonusWheelLoop");
			endSoundLength = sm.GetClipLength("bonusWheelEnd");
		}

		public override void OnDisable()
		{
			base.OnDisable();
			closeButton.OnClick -= HideWindow;
			wheelStartButton.OnClick -= StartWheel;
			bonusStart.OnClick -= StartBonusGame;
			if (spinHelpHighlight)
			{
				spinHelpHighlight.StopEffect();
			}

			for (int i = 0; i < betsObjs.Count; i++)
			{
				Destroy(betsObjs[i]);
			}
			betsObjs.ClearItems();
			foreach (var bg in bonusGames)
			{
				bg.StopHighlightIcon();
			}
		}

		private void SetRotateSpeed(float val)
		{
			rotateSpeed = val;
		}

		private int GetBet()
		{
			// Only the first two calls remove their pick. On the third call allBets.Count is 2 and
			// betsInWhell.Count is 3, so the last two amounts fill the remaining six slots.
			int index = allBets.RandomIndex();
			int bet = allBets[index];
			betsInWhell.Add(bet);
			if (allBets.Count > betsInWhell.Count)
			{
				allBets.RemoveAt(index);
			}
			return bet;
		}

		public override void HideWindow()
		{
			LeanTween.moveLocalY(closeButton.gameObject, 430, 0.6f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(DoHideWindow);
		}

		void DoHideWindow()
		{
			closeButton.gameObject.Deactivate();
			base.HideWindow();
		}

		public override void OnShowWindowEnd()
		{
			base.OnShowWindowEnd();
			title.AnimateAlpha(0, 1, 0.6f);
			closeButton.gameObject.Activate();
			LeanTween.moveLocalY(closeButton.gameObject, 342, 0.6f).setEase(LeanTweenType.easeInOutQuad);
			spinHelp.AnimateAlpha(0, 1, 0.3f, StartHighlightSpinHelp);
		}

		void StartHighlightSpinHelp()
		{
			spinHelpHighlight.StartEffect(HighlightMode.lightUpOriginColor);
		}

		IEnumerator StopSpinHelp()
		{
			spinHelpHighlight.StopEffect();
			yield return new WaitForEndOfFrame();
			spinHelp.AnimateAlpha(spinHelp.color.a, 0, 0.6f);
		}

		private void StartWheel()
		{
			wheelStartButton.enabled = false;
			whellStartNormal.SetSprite("btn_start03");
			StartCoroutine(StopSpinHelp());
			//start rotating
			int moveAround = 3;
			float waitTime = loopSoundLength;
			float degr = 0;
			int br = betsInWhell.RandomIndex();
			//1 - 315, 2 - 270, 3 - 225, 4 - 180, 5 - 135, 6 - 90, 7 - 45, 0 - 0
			degr = 360 - (br * wheelAngle);
			GameManagerStatics.dailyBonusBet = betsInWhell[br];
			// Shifts the target 30 degrees back from the slot angle.
			degr = degr - 30;

			rotateAngle = degr + moveAround * 360;
			rotateTimeWanted = rotateAngle / 360 * waitTime;
			rotating = true;
			maxRotateSpeed = 360 / waitTime;
			rotateSpeed = maxRotateSpeed;
			rotated = 0;
			rotateTime = 0;
			wheelAudioAction.PlayClipLoop("bonusWheelLoop");
			wheelBack.StartEffect(HighlightMode.lightUpOriginColor);
			// Works out to degr / 360 times the loop length, the time needed to cover the partial
			// turn at full speed.
			float delayWin = rotateTimeWanted - moveAround * waitTime + 0.01f;
			LeanTween.cancel(wheel);
			// Cancelling first stops an earlier speed tween on the wheel from still running. The
			// slowdown lasts as long as the end clip, so the wheel stops as the sound ends.
			LeanTween.value(wheel, SetRotateSpeed, maxRotateSpeed, 0, endSoundLength).setDelay(delayWin).setOnComplete(OnWheelEnd);
			// Uses the same delay as the slowdown, so the end clip starts just as the wheel begins
			// to brake.
			LeanTween.delayedCall(delayWin, PlayEndLoop);
		}

		private void OnWheelEnd()
		{
			var p = wheelArrow.transform.position;
			// Places the effect 120 units below the arrow.
			p.y += -120;
			ShowWinEffect(p, SelectBonus);
		}

		private void SelectBonus()
		{
			StartCoroutine(StartSelectBonusGame());
		}

		IEnumerator StartSelectBonusGame()
		{
			foreach (var bg in bonusGamesToChoose)
			{
				bg.HighlightIcon();
			}
			wheelBack.StopEffect();
			// The integer overload excludes the upper bound, so there are 10 to 29 hops.
			int jumpCount = UnityEngine.Random.Range(10, 30);
			int jump = 0;
			float wait = 0.2f;
			int speedUp = 6;
			int j;
			bonusGameIndex = 0;
			int prev;
			while (jump < jumpCount)
			{
				// Modulo by Count needs at least one game in the list. For jump = 0 this is -1 in
				// C#, which is why it is used only when jump > 0.
				prev = (jump - 1) % bonusGamesToChoose.Count;
				bonusGameIndex = jump % bonusGamesToChoose.Count;
				if (jump > 0)
				{
					bonusGamesToChoose[prev].ActivateRam(false);
				}
				bonusGamesToChoose[bonusGameIndex].ActivateRam(true);
				wheelAudioAction.PlayClip("slotStop");
				jump++;
				// In the last six hops the pause grows from 0.26 s to 0.56 s. The frame ends on
				// index (jumpCount - 1) % Count.
				if (jumpCount - jump < speedUp)
				{
					wait = 0.2f + ((speedUp - (jumpCount - jump))*0.06f);
				}
				yield return new WaitForSeconds(wait);
			}
			// Dims every candidate except the selected one to 30% alpha.
			for (j = 0; j < bonusGamesToChoose.Count; j++)
			{
				bonusGamesToChoose[j].StopHighlightIcon();
				if (j != bonusGameIndex)
				{
					bonusGamesToChoose[j].AnimateIconAlpha(0.3f);
				}
			}
			bonusStartButton.gameObject.Activate();
			bonusStartButton.Show();
		}

		private void PlayEndLoop()
		{
			wheelAudioAction.Stop();
			// The loop clip leaves looping on, so it is turned off before the one-shot end clip
			// plays.
			wheelAudioAction.GetComponent<AudioSource>().loop = false;
			wheelAudioAction.PlayClip("bonusWheelEnd");
		}

		private void StartBonusGame()
		{
			GameManagerStatics.dailyBonusLoadBonusGame = true;
			// bonusGameIndex still holds the slot chosen by the last hop.
			homeController.LoadMachineByAssetNumber(bonusGamesToChoose[bonusGameIndex].BonusGameId, false);
		}

		private void ShowWinEffect(Vector3 pos, System.Action OnEnd)
		{
			var o = Instantiate(CFX_EffectPrefab);
			o.transform.parent = this.gameObject.transform;
			o.transform.position = pos;
			o.transform.rotation = Quaternion.identity;
			o.transform.Rotate(0, 180, 0);
			if (OnEnd != null)
			{
				// The callback runs after one particle lifetime, not when all particles are gone.
				LeanTween.delayedCall(o.GetComponent<ParticleSystem>().startLifetime, OnEnd);
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			homeController = null;
			CFX_EffectPrefab = null;
			betsObjs.ClearItems();
			betsObjs = null;
		}
	}
}
