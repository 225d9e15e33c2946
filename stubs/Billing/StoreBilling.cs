// Stand-in for the store billing plug-in: StoreBilling (answers on the next frame: unpaid, unless a test set purchases paid).
using System;
using System.Collections.Generic;

public static class StoreBilling
{
	static bool paid;
	static int lastReceipt;
	public static readonly List<string> Requests = new List<string>();

	public static event Action<string, string> PurchaseSucceeded;
	public static event Action<string, string> PurchaseFailed;

	// Tests only: purchases succeed (with a receipt) while set.
	public static void SetPaidForTest(bool value)
	{
		paid = value;
	}

	public static void Purchase(string productId)
	{
		Requests.Add(productId);
		bool isPaid = paid;
		string receipt = isPaid ? "receipt-" + productId + "-" + (++lastReceipt) : null;
		ServiceFrame.Next(() =>
		{
			if (isPaid)
			{
				if (PurchaseSucceeded != null) PurchaseSucceeded(productId, receipt);
			}
			else if (PurchaseFailed != null)
			{
				PurchaseFailed(productId, "unpaid");
			}
		});
	}
}
