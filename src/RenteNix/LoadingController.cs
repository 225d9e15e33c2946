using System;
using System.Collections;
using UnityEngine;

namespace RenteNix
{
	// The loading screen. Its object stays active (others find it by name); the screen child fades in and out.
	public class LoadingController : MonoBehaviour
	{
		private const float FadeTime = 0.3f;
		// Waiting longer than this for the home screen shows it anyway.
		private const float MaxHomeWait = 10f;

		public static bool LoadingVisible;

		public AlphaHelper screen;

		void Awake()
		{
			LoadingVisible = true;
			screen.gameObject.SetActive(true);
			screen.SetAlpha(1);
		}

		IEnumerator Start()
		{
			// At home the screen hides once the machine strip is built and centred, then the home screen is told it is visible.
			var home = Utils.FindComponentByObjectTag<HomeController>("homeController");
			if (!home)
				yield break;
			float waited = 0;
			while (home && !home.MachinesCentered && waited < MaxHomeWait)
			{
				waited += Time.deltaTime;
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);
			Show(false, null, () =>
			{
				if (home)
					home.OnHomeSceneVisible();
			});
		}

		// Fades the screen in (show) or out, then runs onShown and onEnd.
		public void Show(bool show, Action onShown, Action onEnd)
		{
			LoadingVisible = true;
			Action done = () =>
			{
				LoadingVisible = show;
				if (onShown != null)
					onShown();
				if (onEnd != null)
					onEnd();
			};
			if (show)
				screen.Show(1, done, FadeTime);
			else
				screen.Hide(done, screen.Alpha, 0, FadeTime);
		}
	}
}
