using System;
using UnityEngine;

namespace RenteNix
{
	// The coin store window (store and storeBoost): a row per item of the store config; a row's button buys it.
	public class CoinStore : Window
	{
		private const float RowStep = 100f;

		public CoinStoreItem itemPrefab;

		// When the current limited offer began; it runs a day, then the home screen flags the next one.
		public static DateTime LastLimitedOfferChange
		{
			get { return Utils.GetDateTimePref("lastLimitedOfferChange"); }
			set { Utils.SetDateTimePref("lastLimitedOfferChange", value); }
		}

		public override void Awake()
		{
			base.Awake();
			float y = RowStep * (gm.store.items.Count - 1) / 2;
			foreach (var item in gm.store.items)
			{
				var row = Instantiate(itemPrefab, transform);
				row.name = item.id;
				row.transform.localPosition = new Vector3(0, y, 0);
				row.Set(item);
				y -= RowStep;
			}
		}

		public override void OnShowWindowStart()
		{
			base.OnShowWindowStart();
			// Opening the store after the offer ran out starts the next one.
			if (DateTime.Now >= LastLimitedOfferChange.AddDays(1))
				LastLimitedOfferChange = DateTime.Now;
		}

		public void AddCredits(int amount)
		{
			Credit(amount);
		}

		// The player's credits grow; the home screen shows and saves them.
		public static void Credit(int amount)
		{
			var gm = SolvoTix.MonoSingleton<GameManager>.Instance;
			gm.IncActualCredits(amount);
			gm.SaveStats();
			var home = Utils.FindComponentByObjectTag<HomeController>("homeController");
			if (home)
				home.RefreshCredits();
		}
	}
}
