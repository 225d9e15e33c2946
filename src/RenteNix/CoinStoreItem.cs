using System.Globalization;
using UnityEngine;

namespace RenteNix
{
	// A row of the coin store: the item's coins and price; its button sends the purchase to the store's billing.
	public class CoinStoreItem : MonoBehaviour
	{
		public tk2dTextMesh coinsText;
		public tk2dTextMesh priceText;
		public tk2dUIItem buyButton;

		private string productId;

		public void Set(Store.StoreItem item)
		{
			productId = item.id;
			coinsText.text = Utils.GetNumber(item.coins);
			priceText.text = "$" + item.price.ToString("0.00", CultureInfo.InvariantCulture);
		}

		private void OnEnable()
		{
			buyButton.OnClick += Buy;
		}

		private void OnDisable()
		{
			buyButton.OnClick -= Buy;
		}

		private void Buy()
		{
			StoreBilling.Purchase(productId);
		}
	}
}
