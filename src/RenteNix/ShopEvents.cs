using System.Globalization;
using Assets.Scripts.GlobalMachine;
using RenteNix;
using SolvoTix;
using UnityEngine;

namespace ConfigAssets
{
	// Store purchases: a paid product is confirmed by the server (/inapp), which grants its coins once.
	public class ShopEvents : MonoSingletonPersistent<ShopEvents>
	{
		public void Init()
		{
			// The billing events are static: static handlers, replaced rather than added, reach the live instance.
			StoreBilling.PurchaseSucceeded -= PurchaseSucceeded;
			StoreBilling.PurchaseSucceeded += PurchaseSucceeded;
			StoreBilling.PurchaseFailed -= PurchaseFailed;
			StoreBilling.PurchaseFailed += PurchaseFailed;
		}

		private static void PurchaseSucceeded(string productId, string receipt)
		{
			var gm = MonoSingleton<GameManager>.Instance;
			var item = gm.store.GetItem(productId);
			string query = HTTP.Query(gm.onlineInfo.UserId, "token", receipt, "itemId", productId, "def", item == null ? "0" : item.price.ToString(CultureInfo.InvariantCulture),
				"type", "coins", "tid", GameManagerStatics.tournamentId ?? string.Empty);
			Instance.StartCoroutine(HTTP.Post(gm.urls.Get("serverInApp"), query, OnInAppAnswer));
		}

		private static void PurchaseFailed(string productId, string error)
		{
			DebugUtils.Log("Purchase of " + productId + " failed: " + error);
		}

		private static void OnInAppAnswer(string answer)
		{
			var result = new XMLResultInApp(answer);
			if (!result.IsOK || result.status != 1 || result.hm <= 0)
			{
				Debug.LogWarning("ShopEvents: purchase refused: " + (result.Error ?? "status " + result.status));
				return;
			}
			CoinStore.Credit(result.hm);
		}
	}
}
