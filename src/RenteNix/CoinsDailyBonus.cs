using RenteNix;

namespace BuildSettings
{
	// The timed bonus's coin shower: a shorter, smaller CoinsMegaEffect.
	public class CoinsDailyBonus : CoinsMegaEffect
	{
		void Awake()
		{
			count = 12;
			duration = 1.2f;
			width = 400;
		}
	}
}
