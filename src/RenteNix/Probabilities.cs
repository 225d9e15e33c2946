using System.Globalization;
using System.Xml.Linq;

namespace RenteNix
{
	// Feature chances (fractions) from the game's probabilities config, then overridden by the
	// loaded machine's config. The config gives them in percent.
	public class Probabilities : ProbabilityReader, IXmlInfo
	{
		public float bonusGameWanted;
		public float collectionItem;
		public float diamonds;
		public float specialScatter;

		// Reads the <probabilites> child of xel; values it lacks stay as they are.
		public void Load(XElement xel)
		{
			var probs = xel == null ? null : xel.Element("probabilites");
			if (probs == null)
			{
				return;
			}
			bonusGameWanted = LoadValue(probs, "bonusGameWanted", bonusGameWanted * 100f, 0.01f);
			collectionItem = LoadValue(probs, "collectionItem", collectionItem * 100f, 0.01f);
			diamonds = LoadValue(probs, "diamonds", diamonds * 100f, 0.01f);
			specialScatter = LoadValue(probs, "specialScatter", specialScatter * 100f, 0.01f);
		}

		// The chance as a percent number, e.g. 0.025 gives "2.5".
		public string GetProbabilityInPercents(float probability)
		{
			return (probability * 100f).ToString("0.##", CultureInfo.InvariantCulture);
		}
	}
}
