using System.Collections;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// The world changes and the unlock animations of the home screen.
	public partial class HomeController
	{
		private const float WorldOffset = 1268f;
		// How far the strip rises out of view while the worlds swap.
		private const float WorldSwapLift = 800f;
		private const float FirstWorldSlide = 1024f;
		private const float FirstWorldTime = 1.5f;
		private const float UnlockPulseTime = 2f;

		private float stripOffsetY;

		// The first start: the strip slides in from the right, then the ads start (WaitForFirstHit skips them).
		private IEnumerator AnimateFirstWorld()
		{
			LeanTween.value(gameObject, machinesAnchor.SetOffsetX, FirstWorldSlide, 0f, FirstWorldTime).setEase(LeanTweenType.easeOutCubic);
			yield return new WaitForSeconds(FirstWorldTime);
			gm.FirstWorldAnimationShown = true;
			MonoSingletonPersistent<AdManager>.Instance.Init();
		}

		// A world was unlocked in the game: the next-world link pulses.
		private IEnumerator AnimateWorldIcon()
		{
			GameManagerStatics.machinesToAnimate.RemoveAt(0);
			while (!machinesCentered)
				yield return null;
			if (world.worldNext)
				yield return StartCoroutine(PulseUnlocked(world.worldNext.gameObject));
		}

		// A machine was unlocked in the game: the strip centres on its tile, which unlocks with a pulse.
		private IEnumerator AnimateNewMachine()
		{
			int number = GameManagerStatics.machinesToAnimate[0];
			GameManagerStatics.machinesToAnimate.RemoveAt(0);
			while (!machinesCentered)
				yield return null;
			var icon = machineIcons.Find(m => m.machineInfo.machineNumber == number);
			if (!icon)
				yield break;
			CenterToMachine(icon.AssetNumber);
			icon.RefreshInfo();
			yield return StartCoroutine(PulseUnlocked(icon.gameObject));
		}

		private IEnumerator PulseUnlocked(GameObject go)
		{
			if (!go.activeInHierarchy)
				yield break;
			var highlight = go.GetComponent<Highlight>();
			bool added = !highlight;
			if (added)
				highlight = go.AddComponent<Highlight>();
			highlight.StartEffect(HighlightMode.pulse);
			yield return new WaitForSeconds(UnlockPulseTime);
			if (!highlight)
				yield break;
			highlight.StopEffect();
			if (added)
				Destroy(highlight);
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
