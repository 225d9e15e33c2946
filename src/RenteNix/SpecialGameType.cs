/*
 * MachineInfo treats none as a machine without a special game; each of the other three values
 * marks one.
 */
namespace RenteNix
{
	public enum SpecialGameType
	{
		none,
		megaWin,
		megaWinProgress,
		multiply,
	}
}
