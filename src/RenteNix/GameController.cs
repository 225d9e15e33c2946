using UnityEngine;

namespace RenteNix
{
	// The machine scene's controller.
	public class GameController : MonoBehaviourGM
	{
		// Saves the player and goes back to the home screen.
		public void GoHome()
		{
			gm.SaveStats();
			Storage.Save();
			Application.LoadLevel("home");
		}
	}
}
