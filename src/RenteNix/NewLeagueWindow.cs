/*
 * Fills the league-promotion window each time it is enabled, marking the current league as shown,
 * then setting the icon, the translated league name and the diamond chance.
 */
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	public class NewLeagueWindow : Window
	{
		[Space(10)]
		public tk2dSprite leagueIcon;
		public tk2dTextMesh leagueText;
		public tk2dTextMesh diamondsText;

		[Space(10)]
		public List<string> leagueSprites = new List<string>();
		

		public override void Awake()
		{
			base.Awake();
			
			Libs.Assert.IsAssigned(leagueIcon);
			Libs.Assert.IsAssigned(leagueText);
			Libs.Assert.IsAssigned(diamondsText);
		}
        
		public override void OnEnable()
		{
			base.OnEnable();

			gm.league.LastNewLeagueWindow = gm.league.LeagueActual; 
			
			int idx;
		    var league = gm.league.GetActualLeague(out idx);
			// The index from GetActualLeague picks the sprite name, so leagueSprites needs an
			// entry for every league index.
			leagueIcon.SetSprite(leagueSprites[idx]);

            leagueText.text = CTranslation.Instance.GetText("Window.YouAreNowInLeague", league.Value.name.ToUpper());
            diamondsText.text = " " + CTranslation.Instance.GetText("Window.Chance", league.Value.diamondPercents);
		}
	}
}
