/*
 * Enum with three values: normal, challenge and fun.
 */
namespace RenteNix
{
	public enum RateUsType
	{
		normal,
		challenge,
		fun
	}
}
