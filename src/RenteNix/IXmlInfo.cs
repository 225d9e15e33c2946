/*
 * Objects that fill their fields from an XML element through Load.
 */
using System.Xml.Linq;

namespace RenteNix
{
	public interface IXmlInfo
	{
		void Load(XElement xel);
	}
}
