using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace RenteNix
{
	// The leagues of the leagues config, ordered by their point thresholds; the player's league
	// follows the league points of the last server hit.
	public class League
	{
		public class LeagueInfo
		{
			public string name;
			public int diamondPercents;
		}

		// Key = the points needed for the league.
		public List<KeyValuePair<int, LeagueInfo>> leagues = new List<KeyValuePair<int, LeagueInfo>>();

		private OnlineInfo onlineInfo;

		public League(XElement root, OnlineInfo online)
		{
			onlineInfo = online;
			foreach (var xel in root.Elements("league"))
			{
				var li = new LeagueInfo { name = xel.StringAttribute("name"), diamondPercents = xel.IntAttribute("diamonds") };
				leagues.Add(new KeyValuePair<int, LeagueInfo>(xel.IntAttribute("points"), li));
			}
			leagues.Sort((a, b) => a.Key.CompareTo(b.Key));
		}

		public long LeaguePoints { get { return onlineInfo.LeaguePoints; } }

		public int LeagueActual
		{
			get
			{
				int index;
				GetActualLeague(out index);
				return index;
			}
		}

		public int LastNewLeagueWindow { get { return Storage.GetInt("lastNewLeagueWindow"); } set { Storage.SetInt("lastNewLeagueWindow", value); } }

		public KeyValuePair<int, LeagueInfo> GetActualLeague(out int index)
		{
			index = 0;
			for (int i = 1; i < leagues.Count; i++)
			{
				if (LeaguePoints >= leagues[i].Key)
				{
					index = i;
				}
			}
			return leagues[index];
		}

		// The threshold of the league at index; past the last league, the last threshold.
		public long GetLeagueLevel(int index)
		{
			return leagues[Mathf.Clamp(index, 0, leagues.Count - 1)].Key;
		}
	}
}
