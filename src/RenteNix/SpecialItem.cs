using System.Xml.Linq;

namespace RenteNix
{
	// A special symbol of a machine: G bonus game, W wild, M mystery, S special scatter,
	// C collection item.
	public class SpecialItem
	{
		public char key;
		public string spriteName;

		public SpecialItem(XElement xel)
		{
			key = xel.StringAttribute("key")[0];
			spriteName = xel.StringAttribute("sprite");
		}
	}
}
