using Assets.Scripts.GlobalMachine;
using RenteNix;
using SolvoTix;
using UnityEngine;

namespace ConfigAssets
{
	// Store purchases: a paid product is confirmed by the server (/inapp), which grants its coins once.
	public class ShopEvents : MonoSingletonPersistent<ShopEvents>
	{
		private bool inited;

		public void Init()
		{
			if (inited)
				return;
			inited = true;
			StoreBilling.PurchaseSucceeded += OnPurchaseSucceeded;
			StoreBilling.PurchaseFailed += OnPurchaseFailed;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (!inited)
				return;
			StoreBilling.PurchaseSucceeded -= OnPurchaseSucceeded;
			StoreBilling.PurchaseFailed -= OnPurchaseFailed;
		}

		private void OnPurchaseSucceeded(string productId, string receipt)
		{
			var gm = MonoSingleton<GameManager>.Instance;
			string query = HTTP.Query(gm.onlineInfo.UserId, "token", receipt, "itemId", productId, "def", 1, "type", "coins",
				"tid", GameManagerStatics.tournamentId ?? string.Empty);
			StartCoroutine(HTTP.Post(gm.urls.Get("serverInApp"), query, OnInAppAnswer));
		}

		private void OnPurchaseFailed(string productId, string error)
		{
			DebugUtils.Log("Purchase of " + productId + " failed: " + error);
		}

		private void OnInAppAnswer(string answer)
		{
			var result = new XMLResultInApp(answer);
			if (!result.IsOK || result.status != 1 || result.hm <= 0)
			{
				Debug.LogWarning("ShopEvents: purchase refused: " + (result.Error ?? "status " + result.status));
				return;
			}
			var gm = MonoSingleton<GameManager>.Instance;
			gm.IncActualCredits(result.hm);
			gm.SaveStats();
		}
	}
}
