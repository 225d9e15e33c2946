using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenteNix
{
	// The scene's windows (every Window below this object, by windowType). One window is open at a time.
	public class Windows : MonoBehaviourGM
	{
		private const int RateUsLevel = 5;
		private const double RateUsDays = 3;

		private Dictionary<WindowType, Window> windows;
		private GoToWorldWindow goToWorldWindow;
		private QuestInfoWindow questInfo;

		public GoToWorldWindow goToWorld
		{
			get { return goToWorldWindow ? goToWorldWindow : (goToWorldWindow = GetComponentInChildren<GoToWorldWindow>(true)); }
		}

		// The machine scene's quest pop-up panel.
		public QuestInfoWindow questInfoWindow
		{
			get { return questInfo ? questInfo : (questInfo = FindObjectOfType<QuestInfoWindow>()); }
		}

		// The open (or opening) window, null if none.
		public Window windowObject
		{
			get
			{
				foreach (var w in Index().Values)
					if (w && w.IsOpen)
						return w;
				return null;
			}
		}

		void Awake()
		{
			foreach (var w in Index().Values)
				w.gameObject.SetActive(false);
		}

		// Built on first use, as other objects may ask before this one's Awake.
		private Dictionary<WindowType, Window> Index()
		{
			if (windows == null)
			{
				windows = new Dictionary<WindowType, Window>();
				foreach (var w in GetComponentsInChildren<Window>(true))
					windows[w.windowType] = w;
			}
			return windows;
		}

		public Window GetWindowReferenceObject(WindowType type)
		{
			Window w;
			return Index().TryGetValue(type, out w) ? w : null;
		}

		public bool WindowAvailable(WindowType type)
		{
			var w = GetWindowReferenceObject(type);
			return w && !w.IsOpen;
		}

		public bool WindowOpened()
		{
			return windowObject != null;
		}

		public bool WindowOpenedAndActive()
		{
			var w = windowObject;
			return w != null && w.gameObject.activeInHierarchy && w.IsShown;
		}

		public string OpenedWindowName()
		{
			var w = windowObject;
			return w != null ? w.gameObject.name : null;
		}

		// Shows the window; an open one hides first. onShown runs after the show animation, onHidden once it has hidden.
		public void ShowWindow(WindowType type, Action onShown = null, Action onHidden = null)
		{
			var w = GetWindowReferenceObject(type);
			if (!w)
			{
				Debug.LogError("Windows: no window of type " + type);
				return;
			}
			var open = windowObject;
			if (open == w)
				return;
			Action show = () =>
			{
				w.SetOnHidden(onHidden);
				w.ShowWindow(true, onShown);
			};
			if (open != null)
				open.ShowWindow(false, show);
			else
				show();
		}

		// Offers the rate-us window to a player who has not rated, from level RateUsLevel, at most every RateUsDays.
		public bool CheckShowRateUs(RateUsType type)
		{
			var w = GetWindowReferenceObject(WindowType.rateUs) as RateUsWindow;
			if (!w || WindowOpened() || gm.GameRated || gm.ActualLevel < RateUsLevel)
				return false;
			if ((DateTime.Now - Utils.GetDateTimePref("rateUsShown")).TotalDays < RateUsDays)
				return false;
			Utils.SetDateTimePref("rateUsShown", DateTime.Now);
			w.SetType(type);
			if (w.machine)
				w.machine.EnableMenuButtons(false);
			ShowWindow(WindowType.rateUs);
			return true;
		}
	}
}
