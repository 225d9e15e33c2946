using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	// The link to the previous or next world at an end of the machine strip; a tap travels there.
	public class WorldAnother : MonoBehaviourGM
	{
		public tk2dUIItem button;
		public tk2dSprite icon;

		private bool isNext;
		private bool disabled;

		void Awake()
		{
			// Still under its world here: InitMachines moves it into the strip later.
			var world = GetComponentInParent<World>();
			isNext = world && world.worldNext == this;
			button.OnClick += OnTap;
		}

		// Grey and not tappable: the world there is not open yet.
		public void ShowDisabledState()
		{
			disabled = true;
			icon.color = Color.gray;
		}

		private void OnTap()
		{
			var home = Utils.FindComponentByObjectTag<HomeController>("homeController");
			if (disabled || HomeController.slidingMachines || !home)
				return;
			if (isNext)
				home.GoToNextWorld();
			else
				home.GoToPrevWorld();
		}

		// A world is open when it exists and the player has reached its first machine's unlock level.
		public static bool IsWorldOpen(int index)
		{
			var gm = MonoSingleton<GameManager>.Instance;
			if (index < 0 || index >= gm.worlds.Count || gm.worlds[index] == null)
				return false;
			var first = gm.GetMachineInfo(gm.worlds[index].firstMachine);
			return ConfigDebug.Asset.allAutomatUnlocked || first == null || gm.ActualLevel >= first.unlockLevel;
		}
	}
}
