// Part of the stand-in for the game's server: a player's points in one tournament round.
using System;

namespace GameServer
{
	public class TournamentEntry
	{
		public string Uid { get; internal set; }
		public long Points { get; internal set; }
		public DateTime LastUpdate { get; internal set; }
	}
}
