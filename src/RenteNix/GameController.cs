using UnityEngine;

namespace RenteNix
{
	// The machine scene's controller.
	public class GameController : MonoBehaviourGM
	{
		// Entering a tournament pays its buy-in (zero for a returning player) from the player's coins.
		private void Start()
		{
			if (gm.TournamentMode && GameManagerStatics.tournamentBuyIn > 0)
			{
				gm.IncRealCredits(-GameManagerStatics.tournamentBuyIn, true);
				GameManagerStatics.tournamentBuyIn = 0;
			}
		}

		// Saves the player and goes back to the home screen. A round still running gets its points to the server and
		// is left (the lobby pays in coins); the tournaments menu brings the player back to it.
		public void GoHome()
		{
			if (gm.TournamentMode)
			{
				TournamentWindow panel = FindObjectOfType<TournamentWindow>();
				if (panel)
					panel.WannaHit(true);
				gm.ClearTournament();
			}
			gm.SaveStats();
			Storage.Save();
			Application.LoadLevel("home");
		}
	}
}
