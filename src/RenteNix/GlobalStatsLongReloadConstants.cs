/*
 * Long running totals; GameManager adds only gains of credits and experience.
 */
namespace RenteNix
{
	public enum GlobalStatsLongReloadConstants
	{
		CREDITS_ALL_TIME,
		EXPERIENCE_ALL_TIME,
	}
}
