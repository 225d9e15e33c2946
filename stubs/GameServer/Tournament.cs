// Part of the stand-in for the game's server: one round of a configured tournament, with its standings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class Tournament
	{
		readonly List<TournamentEntry> entries = new List<TournamentEntry>();
		readonly HashSet<string> claimed = new HashSet<string>();

		public Tournament(TournamentConfig config, int round, DateTime start)
		{
			Config = config;
			Round = round;
			Id = config.Id + "-" + round;
			Start = start;
			Finish = start + config.Length;
		}

		public TournamentConfig Config { get; private set; }
		public string Id { get; private set; }
		public int Round { get; private set; }
		public DateTime Start { get; private set; }
		public DateTime Finish { get; internal set; }
		public bool Settled { get; internal set; }
		public IReadOnlyList<TournamentEntry> Entries { get { return entries; } }
		public int AssetNum { get { return Config.AssetNum; } }
		public bool IsRunning { get { return !IsFinished(DateTime.UtcNow); } }

		public bool IsFinished(DateTime now)
		{
			return now >= Finish;
		}

		public bool IsClaimed(string uid)
		{
			return claimed.Contains(uid);
		}

		internal bool Claim(string uid)
		{
			return claimed.Add(uid);
		}

		public TournamentEntry Entry(string uid)
		{
			return entries.FirstOrDefault(e => e.Uid == uid);
		}

		internal void Post(string uid, long points, DateTime now)
		{
			TournamentEntry e = Entry(uid);
			if (e == null)
			{
				e = new TournamentEntry { Uid = uid };
				entries.Add(e);
			}
			e.Points = points;
			e.LastUpdate = now;
		}

		// Best first; equal points keep the order of joining (OrderByDescending is stable).
		public List<TournamentEntry> Ranking()
		{
			return entries.OrderByDescending(e => e.Points).ToList();
		}

		public int Position(string uid)
		{
			return Ranking().FindIndex(e => e.Uid == uid) + 1;
		}

		// The pool split over the paid positions by weights n, n-1, ..., 1, rounded down.
		public int Prize(int position)
		{
			long n = Config.PaidPositions;
			if (position < 1 || position > n)
			{
				return 0;
			}
			return (int)(Config.PrizePool * (n - position + 1) / (n * (n + 1) / 2));
		}
	}
}
