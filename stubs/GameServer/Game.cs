// Part of the stand-in for the game's server: the state in memory and the answers computed from what was posted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	public class Game
	{
		readonly object sync = new object();
		readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		readonly List<TournamentConfig> configs;
		readonly Dictionary<string, Product> products;
		readonly List<Tournament> tournaments = new List<Tournament>();
		readonly Dictionary<string, Tournament> running = new Dictionary<string, Tournament>();
		readonly HashSet<string> usedTokens = new HashSet<string>();
		string wantedVersion = "1.0.0";
		long nextOrder;

		public Game(List<TournamentConfig> configs, Dictionary<string, Product> products)
		{
			this.configs = configs;
			this.products = products;
			DateTime now = DateTime.UtcNow;
			foreach (TournamentConfig c in configs)
			{
				StartRound(c, 1, now);
			}
		}

		public IReadOnlyDictionary<string, Player> Players
		{
			get { lock (sync) { Update(DateTime.UtcNow); return new Dictionary<string, Player>(players); } }
		}

		public IReadOnlyList<Tournament> Tournaments
		{
			get { lock (sync) { Update(DateTime.UtcNow); return tournaments.ToList(); } }
		}

		public void SetWantedVersion(string version)
		{
			lock (sync) { wantedVersion = version; }
		}

		public void SetLeaguePoints(string uid, long points)
		{
			lock (sync) { GetOrAdd(uid).LeaguePoints = points; }
		}

		public bool EndTournament(string tournamentId)
		{
			lock (sync)
			{
				DateTime now = DateTime.UtcNow;
				Update(now);
				Tournament t = tournaments.FirstOrDefault(x => x.Id == tournamentId);
				if (t == null || t.IsFinished(now))
				{
					return false;
				}
				t.Finish = now;
				Update(now);
				return true;
			}
		}

		// Answers a posted request; null for an unknown path.
		public XElement Answer(string path, Dictionary<string, string> q)
		{
			lock (sync)
			{
				DateTime now = DateTime.UtcNow;
				Update(now);
				string uid = Field(q, "uid");
				Player p = null;
				if (uid.Length > 0 && players.TryGetValue(uid, out p))
				{
					p.LastSeen = now;
				}
				switch (path)
				{
					case "/time":
						return new XElement("result", new XElement("time", Unix(now)), new XElement("wantedVersion", wantedVersion));
					case "/hit":
						return Hit(q, now);
					case "/league":
						return new XElement("result", League(now));
					case "/tournaments":
						return new XElement("result", new XElement("tournaments",
							configs.Select(c => new XElement("tournament", TournamentFields(running[c.Id], uid, now)))));
					case "/usertournaments":
						return new XElement("result", new XElement("tournaments", tournaments
							.Where(t => t.Entry(uid) != null).OrderByDescending(t => t.Start)
							.Select(t => new XElement("tournament", TournamentFields(t, uid, now), UserFields(t, uid, now)))));
				}
				if (uid.Length == 0)
				{
					return Error("no uid");
				}
				switch (path)
				{
					case "/tournamenthit":
						return TournamentHit(q, GetOrAdd(uid), now);
					case "/tournamentwin":
						return TournamentWin(q, uid, now);
					case "/inapp":
						return InApp(q, uid);
				}
				return null;
			}
		}

		XElement Hit(Dictionary<string, string> q, DateTime now)
		{
			string uid = Field(q, "uid");
			Player p = GetOrAdd(uid.Length > 0 ? uid : Guid.NewGuid().ToString("N"));
			if (string.IsNullOrEmpty(p.Sid))
			{
				p.Sid = uid.Length > 0 && Field(q, "sid").Length > 0 ? Field(q, "sid") : Guid.NewGuid().ToString("N");
			}
			UpdateNames(p, q);
			int level;
			if (int.TryParse(Field(q, "level"), out level))
			{
				p.Level = level;
			}
			p.LastSeen = now;
			int pos = LeagueRanking().IndexOf(p) + 1;
			int diff = p.LastLeaguePosition == 0 ? 0 : pos - p.LastLeaguePosition;
			p.LastLeaguePosition = pos;
			return new XElement("result",
				new XElement("uid", p.Uid),
				new XElement("sid", p.Sid),
				new XElement("online", players.Values.Count(x => x.IsOnline(now))),
				new XElement("leaguePosition", pos),
				new XElement("leaguePositionDiff", diff),
				new XElement("leaguePoints", p.LeaguePoints));
		}

		XElement League(DateTime now)
		{
			List<Player> ranking = LeagueRanking();
			return new XElement("league", ranking.Select((p, i) => new XElement("user",
				new XElement("position", i + 1),
				new XElement("uid", p.Uid),
				new XElement("name", p.Name ?? ""),
				new XElement("level", p.Level),
				new XElement("points", p.LeaguePoints),
				new XElement("online", p.IsOnline(now) ? 1 : 0))));
		}

		XElement TournamentHit(Dictionary<string, string> q, Player p, DateTime now)
		{
			Tournament t = tournaments.FirstOrDefault(x => x.Id == Field(q, "tid"));
			if (t == null)
			{
				return Error("unknown tournament");
			}
			UpdateNames(p, q);
			long points;
			bool finished = t.IsFinished(now);
			if (!finished && long.TryParse(Field(q, "points"), out points))
			{
				t.Post(p.Uid, points, now);
			}
			List<TournamentEntry> ranking = t.Ranking();
			int i = ranking.FindIndex(e => e.Uid == p.Uid);
			TournamentEntry mine = i < 0 ? null : ranking[i];
			var root = new XElement("result", TournamentFields(t, p.Uid, now), UserFields(t, p.Uid, now),
				new XElement("pos", i + 1),
				new XElement("timeLimit", 5),
				new XElement("usersUp", i < 0 ? null : ranking.Skip(Math.Max(0, i - 3)).Take(i - Math.Max(0, i - 3)).Select(UserXml)),
				new XElement("usersDown", i < 0 ? null : ranking.Skip(i + 1).Take(3).Select(UserXml)),
				new XElement("top3Users", ranking.Take(3).Select(UserXml)),
				new XElement("allPrizes", Enumerable.Range(1, t.Config.PaidPositions)
					.Select(r => new XElement("prize", new XElement("win", t.Prize(r))))));
			if (finished)
			{
				root.Add(new XElement("end",
					new XElement("position", i + 1),
					new XElement("prize", t.Prize(i + 1)),
					new XElement("points", mine == null ? 0 : mine.Points)));
			}
			return root;
		}

		XElement TournamentWin(Dictionary<string, string> q, string uid, DateTime now)
		{
			Tournament t = tournaments.FirstOrDefault(x => x.Id == Field(q, "tid"));
			if (t == null)
			{
				return Error("unknown tournament");
			}
			if (!t.IsFinished(now))
			{
				return Error("tournament not finished");
			}
			int pos = t.Position(uid);
			var root = new XElement("result", new XElement("position", pos));
			if (t.Claim(uid))
			{
				root.Add(new XElement("prize", t.Prize(pos)));
			}
			return root;
		}

		XElement InApp(Dictionary<string, string> q, string uid)
		{
			string token = Field(q, "token");
			string itemId = Field(q, "itemId");
			Product product;
			products.TryGetValue(itemId, out product);
			// The store stand-in's receipts read "receipt-<productId>-<n>".
			string prefix = "receipt-" + itemId + "-";
			bool ok = product != null && token.StartsWith(prefix, StringComparison.Ordinal) && token.Length > prefix.Length
				&& usedTokens.Add(token);
			float def;
			if (!float.TryParse(Field(q, "def"), NumberStyles.Float, CultureInfo.InvariantCulture, out def) || def == 0)
			{
				def = product == null ? 0 : product.Price;
			}
			string tid = Field(q, "tid");
			return new XElement("result",
				new XElement("uid", uid),
				new XElement("token", token),
				new XElement("itemId", itemId),
				new XElement("def", def.ToString(CultureInfo.InvariantCulture)),
				new XElement("type", Field(q, "type")),
				tid.Length > 0 ? new XElement("tid", tid) : null,
				new XElement("hm", ok ? product.Coins : 0),
				new XElement("status", ok ? 1 : 0));
		}

		// The fields of TournamentInfo: the tournament and this player's place in it.
		object[] TournamentFields(Tournament t, string uid, DateTime now)
		{
			TournamentEntry e = t.Entry(uid);
			return new object[]
			{
				new XElement("tournamentId", t.Id),
				new XElement("automatId", t.Config.AssetNum),
				new XElement("buyIn", t.Config.BuyIn),
				new XElement("win", t.Config.PrizePool),
				new XElement("maxBet", t.Config.MaxBet),
				new XElement("forBeginner", t.Config.ForBeginner ? 1 : 0),
				new XElement("paidPositions", t.Config.PaidPositions),
				new XElement("userCount", t.Entries.Count),
				new XElement("start", Unix(t.Start)),
				new XElement("finish", Unix(t.Finish)),
				new XElement("points", e == null ? 0 : e.Points),
				new XElement("position", e == null ? 0 : t.Position(uid)),
				new XElement("remaining", Remaining(t, now))
			};
		}

		// The fields UserTournamentInfo adds (points and position are in TournamentFields).
		object[] UserFields(Tournament t, string uid, DateTime now)
		{
			TournamentEntry e = t.Entry(uid);
			int prize = e != null && t.IsFinished(now) ? t.Prize(t.Position(uid)) : 0;
			return new object[]
			{
				new XElement("tournamentStart", Unix(t.Start)),
				new XElement("tournamentFinish", Unix(t.Finish)),
				new XElement("tournamentRemaining", Remaining(t, now)),
				new XElement("lastUpdate", e == null ? 0 : Unix(e.LastUpdate)),
				new XElement("tournamentWin", t.Config.PrizePool),
				new XElement("usersCount", t.Entries.Count),
				new XElement("hasWin", prize > 0 ? 1 : 0),
				new XElement("prize", prize)
			};
		}

		XElement UserXml(TournamentEntry e)
		{
			Player p;
			players.TryGetValue(e.Uid, out p);
			return new XElement("user",
				new XElement("uid", e.Uid),
				new XElement("fcbid", p == null ? "" : p.FcbId ?? ""),
				new XElement("name", p == null ? "" : p.Name ?? ""),
				new XElement("points", e.Points));
		}

		// Settles the rounds that have ended (their points go to the league) and starts the next ones.
		void Update(DateTime now)
		{
			foreach (TournamentConfig c in configs)
			{
				Tournament t = running[c.Id];
				while (t.IsFinished(now))
				{
					Settle(t);
					DateTime start = t.Finish;
					if (now - start >= c.Length)
					{
						start = now - TimeSpan.FromTicks((now - start).Ticks % c.Length.Ticks);
					}
					t = StartRound(c, t.Round + 1, start);
				}
			}
		}

		void Settle(Tournament t)
		{
			if (t.Settled)
			{
				return;
			}
			t.Settled = true;
			foreach (TournamentEntry e in t.Entries)
			{
				GetOrAdd(e.Uid).LeaguePoints += e.Points;
			}
		}

		Tournament StartRound(TournamentConfig c, int round, DateTime start)
		{
			var t = new Tournament(c, round, start);
			tournaments.Add(t);
			running[c.Id] = t;
			return t;
		}

		List<Player> LeagueRanking()
		{
			return players.Values.OrderByDescending(p => p.LeaguePoints).ThenBy(p => p.Order).ToList();
		}

		Player GetOrAdd(string uid)
		{
			Player p;
			if (!players.TryGetValue(uid, out p))
			{
				p = new Player { Uid = uid, Name = "", FcbId = "", Order = nextOrder++ };
				players[uid] = p;
			}
			return p;
		}

		static void UpdateNames(Player p, Dictionary<string, string> q)
		{
			if (Field(q, "name").Length > 0)
			{
				p.Name = Field(q, "name");
			}
			if (q.ContainsKey("fcbid"))
			{
				p.FcbId = Field(q, "fcbid");
			}
		}

		static string Field(Dictionary<string, string> q, string name)
		{
			string v;
			return q.TryGetValue(name, out v) && v != null ? v : "";
		}

		static long Remaining(Tournament t, DateTime now)
		{
			return Math.Max(0, (long)(t.Finish - now).TotalSeconds);
		}

		static long Unix(DateTime utc)
		{
			return (long)(utc - DateTime.UnixEpoch).TotalSeconds;
		}

		public static XElement Error(string text)
		{
			return new XElement("result", new XElement("error", text));
		}
	}
}
