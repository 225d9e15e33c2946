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
			button.OnClick += OnTap;
		}

		void Start()
		{
			// Its world is the parent, or (once moved into the strip) the world the home screen shows.
			var world = GetComponentInParent<World>();
			var home = Home;
			if (!world && home)
				world = home.windows.goToWorld.CurrentWorld;
			if (!world)
				return;
			isNext = world.worldNext == this;
			if (!IsWorldOpen(world.worldIndex + (isNext ? 1 : -1)))
				ShowDisabledState();
		}

		// Grey and not tappable: the world there is not open yet.
		public void ShowDisabledState()
		{
			disabled = true;
			icon.color = Color.gray;
		}

		private HomeController Home
		{
			get { return Utils.FindComponentByObjectTag<HomeController>("homeController"); }
		}

		private void OnTap()
		{
			var home = Home;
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
