// Part of the stand-in for the game's server: one player as the server keeps it.
using System;

namespace GameServer
{
	public class Player
	{
		public string Uid { get; internal set; }
		public string Sid { get; internal set; }
		public string Name { get; internal set; }
		public string FcbId { get; internal set; }
		public int Level { get; internal set; }
		public long LeaguePoints { get; internal set; }
		public DateTime LastSeen { get; internal set; }
		public int LastLeaguePosition { get; internal set; }
		internal long Order { get; set; }

		public bool IsOnline(DateTime now)
		{
			return LastSeen != DateTime.MinValue && now - LastSeen <= TimeSpan.FromMinutes(10);
		}
	}
}
