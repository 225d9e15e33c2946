/*
 * Every numeric reader goes through ParseDouble with the invariant culture, so "1.5" reads the
 * same whatever the device locale. Int results are cut from the double.
 */
using System.Globalization;
using System.Xml.Linq;

namespace RenteNix
{
	// Values of child elements and attributes; a missing or unreadable value gives the default.
	public static class XElementExtensions
	{
		public static string ChildStringValue(this XElement x, string name)
		{
			var child = x.Element(name);
			// A missing child gives null, which becomes the default. An empty child gives "",
			// which fails to parse and also gives the default.
			return child != null ? child.Value : null;
		}

		public static int ChildIntValue(this XElement x, string name, int def = 0)
		{
			// The cast drops the fraction toward zero: "2.9" gives 2 and "-2.9" gives -2.
			return (int)ParseDouble(x.ChildStringValue(name), def);
		}

		public static float ChildFloatValue(this XElement x, string name)
		{
			return (float)ParseDouble(x.ChildStringValue(name), 0);
		}

		public static double ChildDoubleValue(this XElement x, string name)
		{
			return ParseDouble(x.ChildStringValue(name), 0);
		}

		public static string StringAttribute(this XElement x, string name)
		{
			var a = x.Attribute(name);
			return a != null ? a.Value : null;
		}

		public static int IntAttribute(this XElement x, string name)
		{
			return (int)ParseDouble(x.StringAttribute(name), 0);
		}

		public static float FloatAttribute(this XElement x, string name, float def)
		{
			return (float)ParseDouble(x.StringAttribute(name), def);
		}

		private static double ParseDouble(string s, double def)
		{
			double v;
			// The text is trimmed and may hold a sign, a decimal point or an exponent, but no
			// thousands separator, so "1,000" gives the default.
			return s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
		}
	}
}
