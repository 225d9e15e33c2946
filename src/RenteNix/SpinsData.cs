/*
 * Loads the spin count and the bet and win totals from Storage when constructed. AddBet and
 * AddScore change them only in memory until Save writes all three back.
 */
namespace RenteNix
{
	// Totals of the spins played: count, bets and wins, kept in Storage.
	public class SpinsData
	{
		public int Spins { get; private set; }
		public long TotalBet { get; private set; }
		public long TotalScore { get; private set; }

		public SpinsData()
		{
			Spins = Storage.GetInt("spins_count");
			TotalBet = Storage.GetLong("spins_bet");
			TotalScore = Storage.GetLong("spins_score");
		}

		public void AddBet(int bet)
		{
			Spins++;
			// Each bet also counts as one spin.
			TotalBet += bet;
		}

		public void AddScore(int score)
		{
			TotalScore += score;
		}

		public void Save()
		{
			Storage.SetInt("spins_count", Spins);
			Storage.SetLong("spins_bet", TotalBet);
			Storage.SetLong("spins_score", TotalScore);
		}
	}
}
