/*
 * Parses the freeCoins config: root attributes give the video reward's coins and seconds, and each
 * item element gives an offer's name, reward, cap and cooldown, keyed by its type. Values are kept
 * as ObscuredInt.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RenteNix
{
	// The free-coin offers of the freeCoins config.
	public class FreeCoins
	{
		public enum FreeCoinsEnum
		{
			fcbShare,
			fcbLike,
			video,
			moreGames,
		}

		public class FreeCoinsInfo
		{
			public string name;
			public ObscuredInt reward;
			// 0 = no cap.
			public ObscuredInt maxReward;
			// 0 = a one-time offer, otherwise the cooldown between two claims.
			public ObscuredInt secondsToNext;
		}

		public ObscuredInt RewardVideoCoins;
		public ObscuredInt RewardVideoSeconds;

		private Dictionary<FreeCoinsEnum, FreeCoinsInfo> infos = new Dictionary<FreeCoinsEnum, FreeCoinsInfo>();

		public FreeCoins(XElement root)
		{
			RewardVideoCoins = root.IntAttribute("videoCoins");
			RewardVideoSeconds = root.IntAttribute("videoSeconds");
			foreach (var xel in root.Elements("item"))
			{
				// Enum.Parse is case-sensitive, so an unknown type throws; a repeated type
				// replaces the earlier entry.
				var type = (FreeCoinsEnum)Enum.Parse(typeof(FreeCoinsEnum), xel.StringAttribute("type"));
				infos[type] = new FreeCoinsInfo
				{
					name = xel.StringAttribute("name") ?? type.ToString(),
					reward = xel.IntAttribute("reward"),
					maxReward = xel.IntAttribute("maxReward"),
					secondsToNext = xel.IntAttribute("secondsToNext"),
				};
			}
		}

		public FreeCoinsInfo GetInfo(FreeCoinsEnum type)
		{
			FreeCoinsInfo info;
			// A type missing from the config gets a fresh, unstored info with zero reward, cap and
			// cooldown and the type's name.
			return infos.TryGetValue(type, out info) ? info : new FreeCoinsInfo { name = type.ToString() };
		}

		public string GetName(FreeCoinsEnum type)
		{
			return GetInfo(type).name;
		}
	}
}
