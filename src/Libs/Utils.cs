/*
 * Forwards number formatting to RenteNix.Utils.GetNumber for code in the Libs namespace.
 */
namespace Libs
{
	public static class Utils
	{
		public static string GetNumber(int value)
		{
			return RenteNix.Utils.GetNumber(value);
		}
	}
}
