using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace RenteNix
{
	// Game settings from Resources/Configs/configGame.xml.
	public static class ConfigGame
	{
		public static int loginReward;
		public static int dailyBonusCoef;
		// Video reward multipliers, indexed by the number of booster chests opened.
		public static float[] rewardVideoCoefs;

		static ConfigGame()
		{
			XElement root = Utils.LoadConfigXML("configGame").Root;
			loginReward = root.ChildIntValue("loginReward");
			dailyBonusCoef = root.ChildIntValue("dailyBonusCoef");
			rewardVideoCoefs = root.Element("rewardVideoCoefs").Elements("coef")
				.Select(e => float.Parse(e.Value, CultureInfo.InvariantCulture)).ToArray();
		}
	}
}
