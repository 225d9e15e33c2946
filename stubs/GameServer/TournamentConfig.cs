// Part of the stand-in for the game's server: one tournament of its config (tournaments.xml).
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GameServer
{
	public class TournamentConfig
	{
		public string Id { get; private set; }
		public int AssetNum { get; private set; }
		public int BuyIn { get; private set; }
		public int PrizePool { get; private set; }
		public int MaxBet { get; private set; }
		public bool ForBeginner { get; private set; }
		public int PaidPositions { get; private set; }
		public TimeSpan Length { get; private set; }

		public static List<TournamentConfig> Load(string path)
		{
			var list = new List<TournamentConfig>();
			foreach (XElement x in XDocument.Load(path).Root.Elements("tournament"))
			{
				list.Add(new TournamentConfig
				{
					Id = (string)x.Attribute("id"),
					AssetNum = (int)x.Attribute("asset"),
					BuyIn = (int)x.Attribute("buyIn"),
					PrizePool = (int)x.Attribute("win"),
					MaxBet = (int)x.Attribute("maxBet"),
					ForBeginner = (int)x.Attribute("forBeginner") == 1,
					PaidPositions = (int)x.Attribute("paidPositions"),
					Length = TimeSpan.FromMinutes((double)x.Attribute("minutes"))
				});
			}
			return list;
		}
	}
}
