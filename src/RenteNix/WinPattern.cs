using System.Xml.Linq;

namespace RenteNix
{
	// `count` times `symbol` on a pay line pays `coeff` times the line bet.
	public class WinPattern
	{
		public char symbol;
		public int count;
		public float coeff;

		public WinPattern(XElement xel)
		{
			symbol = xel.StringAttribute("symbol")[0];
			count = xel.IntAttribute("count");
			coeff = xel.FloatAttribute("coeff", 0f);
		}
	}
}
