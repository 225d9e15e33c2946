using System.Collections.Generic;

namespace RenteNix
{
	// The slot machine of the machine scene (the parts the windows use).
	public class Machine : MonoBehaviourGM
	{
		public bool autoSpin;
		public CoinsEffect coinsEffect;
		// The machine's menu buttons, blocked while a window asks the player something.
		public List<tk2dUIItem> menuButtons = new List<tk2dUIItem>();

		public void AddCredits(int amount, bool effect)
		{
			gm.IncActualCredits(amount);
			gm.SaveStats();
			if (effect && amount > 0)
				coinsEffect.Show(amount);
		}

		public void EnableMenuButtons(bool enable)
		{
			foreach (var button in menuButtons)
				if (button)
					button.enabled = enable;
		}
	}
}
