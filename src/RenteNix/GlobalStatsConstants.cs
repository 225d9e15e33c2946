namespace RenteNix
{
	// The names are also the stat keys (RoyalQuest reads stats by these names).
	public enum GlobalStatsConstants
	{
		SPINS,
		TOURNAMENT_WINS,
		BIG_WIN,
		MULTI_WIN,
		MYSTERY_WIN,
		RISK_GAME_WINS_MAX,
		RISK_GAME_WINS,
		RISK_GAME_WINS_3,
		SUPER_WILD,
		SPECIAL_GAME_MEGAWIN,
		BONUS_GAME_SHOWN,
		CREDITS_MAX_WIN,
	}
}
