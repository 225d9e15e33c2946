using System;

namespace RenteNix
{
	// The coin store window. Opening it counts as seeing the current limited offer.
	public class CoinStore : Window
	{
		public tk2dTextMesh creditsText;

		// When the player last saw the limited offer; the home screen flags a new one a day later.
		public static DateTime LastLimitedOfferChange
		{
			get { return Utils.GetDateTimePref("lastLimitedOfferChange"); }
			set { Utils.SetDateTimePref("lastLimitedOfferChange", value); }
		}

		public override void OnShowWindowStart()
		{
			base.OnShowWindowStart();
			LastLimitedOfferChange = DateTime.Now;
			RefreshCredits();
		}

		public void AddCredits(int amount)
		{
			gm.IncActualCredits(amount);
			gm.SaveStats();
			RefreshCredits();
			var home = Utils.FindComponentByObjectTag<HomeController>("homeController");
			if (home)
				home.RefreshCredits();
		}

		private void RefreshCredits()
		{
			creditsText.text = Utils.GetNumberWithSign(gm.ActualCredits);
		}
	}
}
