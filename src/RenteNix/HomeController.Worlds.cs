using System.Collections;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// The world changes, the level bonus tiles and the unlock animations of the home screen.
	public partial class HomeController
	{
		private const float WorldOffset = 1268f;
		// How far the strip rises out of view while the worlds swap.
		private const float WorldSwapLift = 800f;
		private const float FirstWorldSlide = 1024f;
		private const float FirstWorldTime = 1.5f;

		// The strip is built and centred (the loading screen waits for it).
		public bool MachinesCentered { get { return machinesCentered; } }
		private const float UnlockTime = 2f;

		public LevelBonus levelBonusPrefab;

		private float stripOffsetY;

		// The first start: the strip slides in from the right, then the ads start (WaitForFirstHit skips them).
		private IEnumerator AnimateFirstWorld()
		{
			LeanTween.value(gameObject, machinesAnchor.SetOffsetX, FirstWorldSlide, 0f, FirstWorldTime).setEase(LeanTweenType.easeOutCubic);
			yield return new WaitForSeconds(FirstWorldTime);
			gm.FirstWorldAnimationShown = true;
			MonoSingletonPersistent<AdManager>.Instance.Init();
		}

		// A new world was opened in the game: the strip shows the next-world link, which pulses.
		private IEnumerator AnimateWorldIcon()
		{
			GameManagerStatics.machinesToAnimate.RemoveAt(0);
			while (!machinesCentered)
				yield return null;
			if (world.worldNext && world.worldNext.gameObject.activeSelf)
			{
				machinesAnchor.SetOffsetX(-world.worldNext.transform.localPosition.x);
				yield return StartCoroutine(Pulse(world.worldNext.gameObject.AddComponent<Highlight>()));
			}
		}

		// A machine was unlocked in the game: the strip centres on its tile, its path lights up, then the tile unlocks.
		private IEnumerator AnimateNewMachine()
		{
			int number = GameManagerStatics.machinesToAnimate[0];
			var icon = machineIcons.Find(m => m.machineInfo.machineNumber == number);
			while (!machinesCentered)
				yield return null;
			CenterToMachine(icon.AssetNumber);
			yield return new WaitForSeconds(1f);
			if (icon.levelProgress)
				yield return StartCoroutine(icon.levelProgress.AnimatePoints(UnlockTime, starEffectPrefab, null, tutorial, windows));
			GameManagerStatics.machinesToAnimate.Remove(number);
			icon.RefreshInfo();
			yield return StartCoroutine(Pulse(icon.highlight));
		}

		private IEnumerator Pulse(Highlight highlight)
		{
			highlight.StartEffect(HighlightMode.pulse);
			yield return new WaitForSeconds(UnlockTime);
			highlight.StopEffect();
		}

		// The tile of a machine's level bonus, in the strip before the machine; returns the bonus level, where the machine's path starts.
		private int AddLevelBonus(MachineInfo mi, int prevLevel, int slot)
		{
			var bonus = Instantiate(levelBonusPrefab);
			bonus.name = "bonus" + mi.machineNumber;
			bonus.transform.parent = machines.transform;
			bonus.transform.localPosition = new Vector3(slot * machineDiff, 0, 0);
			bonus.levelProgressArrow = levelProgressArrow;
			bonus.Init(mi.machineNumber, mi.bonusCoins, coinsEffect, prevLevel, mi.bonusLevel);
			machineList.Add(bonus.gameObject);
			return mi.bonusLevel;
		}

		// Lifts the strip out of view; OnMachinesUp then rebuilds it for the new world.
		private void RecreateWorld(WorldPosition wp)
		{
			loadingWorld = true;
			stripOffsetY = machinesAnchor.AnchorOffsetPixels.y;
			LeanTween.value(gameObject, machinesAnchor.SetOffsetY, stripOffsetY, stripOffsetY + WorldSwapLift, worldAnimationTime)
				.setEase(LeanTweenType.easeInOutQuad).setOnComplete(OnMachinesUp).setOnCompleteParam(wp);
		}

		// The old world slides out and the new one in (direction 1: the new one comes from the left), the strip drops
		// back, and the world change ends.
		private void ShowAnotherWorld(float direction)
		{
			var oldW = oldWorld;
			var newW = world;
			float newFromX = newW.transform.localPosition.x;
			LeanTween.value(gameObject, t =>
			{
				newW.transform.localPosition = new Vector3(newFromX * (1 - t), 0, 0);
				if (oldW)
					oldW.transform.localPosition = new Vector3(direction * WorldOffset * t, 0, 0);
				SetVignette(Mathf.Sin(t * Mathf.PI));
				machinesAnchor.SetOffsetY(stripOffsetY + WorldSwapLift * (1 - t));
			}, 0f, 1f, worldAnimationTime).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
			{
				if (oldW)
					Destroy(oldW.gameObject);
				oldWorld = null;
				SetVignette(0);
				waitCircle.Deactivate();
				OnWorldLoaded();
			});
		}
	}
}
