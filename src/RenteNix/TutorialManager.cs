using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace RenteNix
{
	// The tutorial steps of the tutorial config, in order; a step is offered once, when the
	// player's level reaches it, its window state fits and its target object is on screen.
	public class TutorialManager
	{
		public List<TutInfo> steps = new List<TutInfo>();
		// The tutorial is wanted below this player level.
		public int maxLevel;

		private GameManager gm;

		public TutorialManager(XElement root, GameManager manager)
		{
			gm = manager;
			maxLevel = root.IntAttribute("maxLevel");
			foreach (var xel in root.Elements("step"))
			{
				steps.Add(new TutInfo(xel));
			}
		}

		private bool Pending(TutInfo ti, TutorialMode mode)
		{
			return ti.mode == mode && !ti.Seen && gm.ActualLevel >= ti.level;
		}

		public bool TutorialNeeded(TutorialMode mode)
		{
			return steps.Exists(ti => Pending(ti, mode));
		}

		public TutInfo CheckShowTutorial(TutorialMode mode, Windows windows)
		{
			foreach (var ti in steps)
			{
				if (!Pending(ti, mode))
				{
					continue;
				}
				if (windows != null)
				{
					bool windowFits = string.IsNullOrEmpty(ti.window) ? !windows.WindowOpened() : windows.OpenedWindowName() == ti.window;
					if (!windowFits)
					{
						continue;
					}
				}
				if (GameObject.FindWithTag(ti.TargetTag) != null)
				{
					return ti;
				}
			}
			return null;
		}

		public void FindGameObjects(TutorialMode mode, Action<GameObject> onGetGameObject)
		{
			foreach (var ti in steps)
			{
				if (ti.mode != mode)
				{
					continue;
				}
				var go = GameObject.FindWithTag(ti.TargetTag);
				if (go != null)
				{
					onGetGameObject(go);
				}
			}
		}
	}
}
