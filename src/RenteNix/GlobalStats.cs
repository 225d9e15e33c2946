/*
 * Stats are longs read and incremented by name. The enum overloads use the constant's name as the
 * key, so renaming a constant moves its stat to a new key. Incrementing reads the stored value,
 * adds to it and writes the sum back.
 */
namespace RenteNix
{
	// Player statistics, each kept in Storage under "stat_" + its name.
	public class GlobalStats
	{
		public long GetStat(string statName)
		{
			return Storage.GetLong("stat_" + statName);
		}

		public long GetStat(GlobalStatsConstants stat)
		{
			return GetStat(stat.ToString());
		}

		public long GetStat(GlobalStatsLongReloadConstants stat)
		{
			return GetStat(stat.ToString());
		}

		public void IncStat(string statName, long value)
		{
			Storage.SetLong("stat_" + statName, GetStat(statName) + value);
		}

		public void IncStat(GlobalStatsConstants stat, int value)
		{
			IncStat(stat.ToString(), value);
		}

		public void IncStat(GlobalStatsLongReloadConstants stat, long value)
		{
			IncStat(stat.ToString(), value);
		}
	}
}
