/*
 * Builds the home scene that Host.Start registers as "home": a camera, a GameManager and five
 * roots, with the HomeController wired to the background, the machine strip, the UI camera and two
 * prefabs. The order matters. HomeWindows.Build makes the windows and their list entries before
 * Host.Fill runs on each root. The Complete steps then work on fields that nothing here sets.
 * Layers come last, so every object made along the way gets one.
 */
using RenteNix;
using UnityEngine;
using UnityEngine.StandIn;

namespace RenteNixHost
{
	// The home screen: homeController with its HUD, the windows, the machine strip, the background, the loading screen.
	public static class HomeScene
	{
		public static void Build()
		{
			// Host.Camera tags its camera MainCamera, so Camera.main below and in Host.Fill
			// resolves to it.
			Host.Camera();
			Host.Obj("GameManager", null, typeof(GameManager));
			GameObject windows = Host.Obj("windows", null, typeof(Windows));
			windows.tag = "windows";
			HomeWindows.Build(windows);
			GameObject home = Host.Obj("homeController", null, typeof(HomeController));
			home.tag = "homeController";
			GameObject machines = Host.Obj("machines", null, typeof(tk2dCameraAnchor));
			GameObject bg = Host.Obj("bg", null);
			GameObject loading = Host.Obj("loadingController", null, typeof(LoadingController));
			loading.tag = "loading";
			// The anchor gets the scene camera before filling, because Host.Fill destroys any
			// anchor camera other than Camera.main and puts the main one in its place.
			var anchor = machines.GetComponent<tk2dCameraAnchor>();
			anchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
			anchor.AnchorCamera = Camera.main;
			var hc = home.GetComponent<HomeController>();
			hc.background = bg;
			hc.machines = machines;
			hc.uiCamera = Camera.main.GetComponent<tk2dUICamera>();
			hc.machineIconPrefab = MachineIconPrefab();
			hc.levelBonusPrefab = LevelBonusPrefab();
			foreach (GameObject root in new[] { windows, home, machines, bg, loading })
				Host.Fill(root);
			HomeWindows.Complete(windows);
			Complete(hc);
			// SetLayer walks inactive children too, so the hidden windows get the window layer as
			// well.
			Host.SetLayer(windows, "window");
			foreach (GameObject root in new[] { home, machines, bg, loading })
				Host.SetLayer(root, "home");
		}

		// A machine tile: tappable as a whole, with its highlight; its level progress comes from the world.
		static MachineIcon MachineIconPrefab()
		{
			GameObject go = Prefab.Create("machineIcon");
			go.AddComponent<tk2dUIItem>();
			MachineIcon icon = go.AddComponent<MachineIcon>();
			// This is assigned before Host.Fill, so Own finds a non-null field and adds no
			// separate Highlight child; the highlight stays on the tile object itself.
			icon.highlight = go.AddComponent<Highlight>();
			icon.normalMaterial = new Material();
			icon.grayMaterial = new Material();
			// The buttons' sprites show with their buttons.
			icon.infoButton = Child<tk2dUIItem>(go, "infoButton");
			icon.infoButtonNormal = Child<tk2dSprite>(icon.infoButton.gameObject, "infoButtonNormal");
			icon.infoButtonActive = Child<tk2dSprite>(icon.infoButton.gameObject, "infoButtonActive");
			icon.downloadButton = Child<tk2dUIItem>(go, "downloadButton");
			icon.downloadButtonNormal = Child<tk2dSprite>(icon.downloadButton.gameObject, "downloadButtonNormal");
			icon.downloadButtonActive = Child<tk2dSprite>(icon.downloadButton.gameObject, "downloadButtonActive");
			Host.Fill(go);
			// The fill gives the tile its own level progress and arrow; both are removed right
			// after it.
			Object.DestroyImmediate(icon.levelProgress.gameObject);
			Object.DestroyImmediate(icon.levelProgressArrow);
			// SetParent with false keeps the text's local position, which is now relative to the
			// lock background, so the text shows and hides with it.
			icon.unlockText.transform.SetParent(icon.lockBG.transform, false);
			return icon;
		}

		/// <summary>
		/// Makes a child holding one component of type T and returns that component.
		/// </summary>
		static T Child<T>(GameObject parent, string name) where T : Component
		{
			return Host.Obj(name, parent, typeof(T)).GetComponent<T>();
		}

		// A level bonus tile: its sprite, the lock with the level text, the take button; its path leads to it like a machine's.
		static LevelBonus LevelBonusPrefab()
		{
			GameObject go = Prefab.Create("levelBonus");
			go.AddComponent<tk2dSprite>();
			LevelBonus bonus = go.AddComponent<LevelBonus>();
			bonus.normalMaterial = new Material();
			bonus.grayMaterial = new Material();
			// This is set before Host.Fill, so Own leaves the field alone instead of making a bare
			// LevelProgress child for it.
			bonus.levelProgress = Host.Obj("levelProgress", go, typeof(LevelProgress), typeof(tk2dSprite)).GetComponent<LevelProgress>();
			bonus.levelProgress.transform.localPosition = new Vector3(-180, 0, 0.2f);
			Host.Fill(go);
			Object.DestroyImmediate(bonus.levelProgressArrow);
			bonus.unlockText.transform.SetParent(bonus.lockObj.transform, false);
			return bonus;
		}

		// What the scene holds besides the filled fields.
		static void Complete(HomeController hc)
		{
			hc.bonusButton.AddComponent<Highlight>();
			hc.getBonusTextMesh.transform.SetParent(hc.bonusButton.transform, false);
			foreach (Component c in new Component[] { hc.coinsMegaEffect, hc.coinsEffectDailyBonus, hc.newLimitedOffer })
				c.gameObject.SetActive(false);
			hc.newLimitedOffer.gameObject.AddComponent<tk2dSprite>().SetSprite("newLimitedOffer");
			hc.tournamentUnlock.SetActive(false);
			hc.tournamentsNumWinObj.SetActive(false);
			// The badges hold their numbers.
			hc.questNumberText.transform.SetParent(hc.questNumero.transform, false);
			hc.tournamentsNumWinText.transform.SetParent(hc.tournamentsNumWinObj.transform, false);
			// The lock labels show with their locks.
			hc.questUnlockTextMesh.transform.SetParent(hc.questUnlock.transform, false);
			hc.tournamentUnlockTextMesh.transform.SetParent(hc.tournamentUnlock.transform, false);
			hc.questButton.tag = "home_quest";
			hc.gotoButton.transform.SetParent(hc.goToButtonObject.transform, false);
			// The array holds pairs of object name and method. An even index names a new child of
			// homeController and the next index names its message; for i = 0 this makes
			// freeCoinsButton, bound to ShowFreeCoins.
			string[] buttons = { "freeCoinsButton", "ShowFreeCoins", "storeButton", "BuyItems", "storeBoostButton", "BuyBoostItems", "settingsButton", "ShowSettings" };
			for (int i = 0; i < buttons.Length; i += 2)
				Host.Bind(Host.Obj(buttons[i], hc.gameObject), hc.gameObject, buttons[i + 1]);
			// These buttons already exist after the fill, so they are bound, not created;
			// Host.Bind adds a tk2dUIItem when one is missing.
			Host.Bind(hc.bonusButton, hc.gameObject, "GetBonus");
			Host.Bind(hc.playerInfoButton, hc.gameObject, "ShowPlayerProfile");
		}
	}
}
