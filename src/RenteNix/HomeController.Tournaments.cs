using System.Collections;
using Assets.Scripts.GlobalMachine;

namespace RenteNix
{
	public partial class HomeController
	{
		// Set while the requests run: their answers refresh the win badge, which asks again.
		private bool hittingTournaments;

		// The players bubble from the running tournaments, the win badge from the player's tournaments.
		private IEnumerator DoHitForTournaments()
		{
			hittingTournaments = true;
			string query = HTTP.Query(gm.onlineInfo.UserId);
			yield return HTTP.Post(gm.urls.Get("serverTournaments"), query, answer =>
			{
				var result = new XMLResultTournamentsList(answer);
				CheckTournamentsPlayers(result.IsOK ? result.tournaments : null);
			});
			yield return HTTP.Post(gm.urls.Get("serverUserTournaments"), query, answer =>
			{
				var result = new XMLResultUserTournamentsList(answer);
				CheckTournamentsHistory(result.IsOK ? result.tournaments : null);
			});
			hittingTournaments = false;
		}
	}
}
