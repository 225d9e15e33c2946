using RenteNix;
using UnityEngine;
using UnityEngine.StandIn;

namespace RenteNixHost
{
	// The loader scene of the home screen and the machine scene.
	public static class LoaderScenes
	{
		public static void BuildLoaderHome()
		{
			Host.Camera();
			Host.Obj("GameManager", null, typeof(GameManager));
		}

		// Only the parts the scripts call: GameController, Machine, the in-machine windows, the tournament panel and quest pop-up.
		public static void BuildLoaderGame()
		{
			Host.Camera();
			Host.Obj("GameManager", null, typeof(GameManager));
			GameObject windows = Host.Obj("windows", null, typeof(Windows));
			windows.tag = "windows";
			HomeWindows.Build(windows, WindowType.dialog, WindowType.rateUs, WindowType.freeCoins, WindowType.videoRewardBooster, WindowType.tournamentWinWindow);
			GameObject panel = Host.Obj("tournamentWindow", null, typeof(TournamentWindow));
			var tw = panel.GetComponent<TournamentWindow>();
			tw.top3Object = Host.Obj("top3Object", panel);
			for (int i = 0; i < 8; i++)
				(i < 5 ? tw.players : tw.top3items).Add(Host.Obj(i < 5 ? "player" + i : "top" + (i - 4), i < 5 ? panel : tw.top3Object, typeof(TournamentUserItem)).GetComponent<TournamentUserItem>());
			GameObject[] roots = { windows, Host.Obj("gameController", null, typeof(GameController)), Host.Obj("machine", null, typeof(Machine)),
				panel, Host.Obj("questInfoWindow", null, typeof(QuestInfoWindow)) };
			foreach (GameObject root in roots)
				Host.Fill(root);
			HomeWindows.Complete(windows);
			tw.playersInfo.gameObject.AddComponent<BoxCollider>();
			foreach (TournamentUserItem item in panel.GetComponentsInChildren<TournamentUserItem>(true))
				item.gameObject.AddComponent<AlphaHelper>();
			tw.coinsMegaEffect.gameObject.SetActive(false);
			// A prize row shows the rank and the prize, no name; the rows are in the prize panel.
			Object.DestroyImmediate(tw.prizeItem.nameText.gameObject);
			tw.prizeItems.transform.SetParent(tw.prizeObject.transform, false);
			tw.prizeItem.transform.SetParent(tw.prizeItems.transform, false);
			// The panel shows in a tournament only.
			panel.SetActive(!string.IsNullOrEmpty(GameManagerStatics.tournamentId));
			// The quest pop-up's panel: its parts on the anchor, hidden until a quest shows.
			var qi = roots[4].GetComponent<QuestInfoWindow>();
			foreach (Component c in new Component[] { qi.progressBar, qi.progressBarText, qi.claimButton, qi.claimText, qi.description, qi.closeButton })
				c.transform.SetParent(qi.anchor.transform, false);
			qi.anchor.gameObject.SetActive(false);
		}
	}
}
