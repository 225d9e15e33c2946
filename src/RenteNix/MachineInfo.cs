/*
 * Builds one machine entry from its XML element, reading number, string and 0/1 flag attributes
 * into public fields and parsing the special game type from its enum name.
 */
using System;
using System.Xml.Linq;

namespace RenteNix
{
	// One machine of the machines config.
	public class MachineInfo
	{
		public int machineNumber;
		public int assetNum;
		public string name;
		public string homeSpriteName;
		public string iconEffectName;
		public int world;
		public int unlockLevel;
		public bool bundle;
		public bool popular;
		public bool comingSoon;
		public string banner;
		public bool specialGame;
		public SpecialGameType specialGameType;
		// A level bonus tile before the machine in the strip: its level and coins (0: none).
		public int bonusLevel;
		public int bonusCoins;

		public MachineInfo(XElement xel)
		{
			machineNumber = xel.IntAttribute("number");
			assetNum = xel.IntAttribute("asset");
			name = xel.StringAttribute("name");
			homeSpriteName = xel.StringAttribute("sprite");
			// When StringAttribute gives null for iconEffect, the field becomes an empty string
			// instead.
			iconEffectName = xel.StringAttribute("iconEffect") ?? string.Empty;
			world = xel.IntAttribute("world");
			unlockLevel = xel.IntAttribute("unlock");
			bundle = xel.IntAttribute("bundle") != 0;
			popular = xel.IntAttribute("popular") != 0;
			comingSoon = xel.IntAttribute("comingSoon") != 0;
			banner = xel.StringAttribute("banner");
			// The attribute must match a SpecialGameType member name, e.g. "megaWin", or
			// Enum.Parse throws; an absent attribute gives none, and any other value makes
			// specialGame true.
			specialGameType = (SpecialGameType)Enum.Parse(typeof(SpecialGameType), xel.StringAttribute("specialGameType") ?? "none");
			specialGame = specialGameType != SpecialGameType.none;
			bonusLevel = xel.IntAttribute("bonusLevel");
			bonusCoins = xel.IntAttribute("bonusCoins");
		}
	}
}
