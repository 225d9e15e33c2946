/*
 * Reads one world element. A missing number reads as 0, and bundle and comingSoon count as set for
 * any value other than 0.
 */
using System.Xml.Linq;

namespace RenteNix
{
	// One world of the worlds config.
	public class WorldInfo
	{
		public int index;
		public int firstMachine;
		public int lastMachineLevel;
		public bool bundle;
		public bool hasComingSoon;

		public WorldInfo(XElement xel)
		{
			index = xel.IntAttribute("index");
			firstMachine = xel.IntAttribute("firstMachine");
			lastMachineLevel = xel.IntAttribute("lastMachineLevel");
			bundle = xel.IntAttribute("bundle") != 0;
			hasComingSoon = xel.IntAttribute("comingSoon") != 0;
		}
	}
}
