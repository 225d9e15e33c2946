/*
 * Names each pop-up; Windows indexes its Window children by this value, so a later window of the
 * same type replaces an earlier one.
 */
namespace RenteNix
{
	public enum WindowType
	{
		none,
		dialog,
		machineInfo,
		questsMenu,
		videoRewardBooster,
		tournamentWinWindow,
		gotoWorld,
		newVersion,
		newLeague,
		dailyBonus,
		store,
		storeBoost,
		settings,
		tournaments,
		freeCoins,
		rateUs,
		enterName,
		profile
	}
}
