// Stand-in for the Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo). It answers
// on the next frame and unpaid: only a test's own call, through paidByTest, owned or listed, makes a purchase pay or the
// store hold something.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public static class GoogleIAB
{
	public static readonly List<string> paidByTest = new List<string> ();
	public static readonly List<GooglePurchase> owned = new List<GooglePurchase> ();
	public static readonly List<GoogleSkuInfo> listed = new List<GoogleSkuInfo> ();

	static void Answer (string call, Action answer)
	{
		Console.WriteLine ("[billing] " + call);
		Engine.After (Engine.step, null, answer);
	}

	/// <summary>
	/// The key is ignored and billing is always reported supported a frame later; the plug-in asks
	/// Google Play.
	/// </summary>
	public static void init (string publicKey)
	{
		Answer ("init", () => GoogleIABManager.billingSupportedEvent?.Invoke ());
	}

	public static void queryInventory (string[] skus)
	{
		Answer ("queryInventory " + skus.Length + " skus", () => GoogleIABManager.queryInventorySucceededEvent?.Invoke (owned.ToList (), listed.Where (s => skus.Contains (s.productId)).ToList ()));
	}

	public static void purchaseProduct (string sku)
	{
		Answer ("purchaseProduct " + sku, () => {
			// Pays only for a sku a test put in paidByTest, once each, since Remove takes it out;
			// the plug-in asks Google Play.
			if (!paidByTest.Remove (sku)) {
				GoogleIABManager.purchaseFailedEvent?.Invoke ("Purchase not paid", 1);
				return;
			}
			GooglePurchase purchase = new GooglePurchase { productId = sku };
			owned.Add (purchase);
			GoogleIABManager.purchaseSucceededEvent?.Invoke (purchase);
		});
	}

	public static void consumeProduct (string sku)
	{
		Answer ("consumeProduct " + sku, () => {
			GooglePurchase purchase = owned.FirstOrDefault (p => p.productId == sku);
			if (purchase == null) {
				GoogleIABManager.consumePurchaseFailedEvent?.Invoke ("Item not owned: " + sku);
				return;
			}
			owned.Remove (purchase);
			GoogleIABManager.consumePurchaseSucceededEvent?.Invoke (purchase);
		});
	}
}
