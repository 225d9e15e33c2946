using System.Xml.Linq;

namespace RenteNix
{
	// Reads values of a <probabilites> element (attributes).
	public class ProbabilityReader
	{
		// The attribute's value (or def when it is absent) times multiplier.
		protected float LoadValue(XElement probs, string name, float def, float multiplier)
		{
			return probs.FloatAttribute(name, def) * multiplier;
		}
	}
}
