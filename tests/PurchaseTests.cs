/*
 * Drives purchases through the billing stub: a test marks which skus pay, are owned or are listed,
 * then clicks noads in the menu and checks the saved prefs and what stays owned. The stub's lists
 * are static and xUnit builds a new instance for each test, so the constructor empties them first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	static readonly string[] skus = InAppPurchaseManager.allSkus;

	public PurchaseTests ()
	{
		GoogleIAB.paidByTest.Clear ();
		GoogleIAB.owned.Clear ();
		GoogleIAB.listed.Clear ();
	}

	[Fact]
	public void NoAdsEndsUnpaidAndAsksTheInventoryAgain ()
	{
		string output = Game.Run ("wait 4.9\nprefs\nwait 0.2\nclick noads\nwait 0.1\nprefs\n");
		Assert.Contains ("[billing] init\n[ads] Initialize YOUR_UNITY_ADS_GAME_ID\nRenlatia billingSupportedEvent\npricesArrayKey = 1|2|3\nsound = True\n[billing] queryInventory 8 skus\n", output);
		Assert.Contains ("[billing] purchaseProduct " + skus [0] + "\npurchaseFailedEvent: Purchase not paid, response: 1\n[billing] queryInventory 8 skus\npricesArrayKey = 1|2|3\nsound = True\n", output);
	}

	[Fact]
	public void PaidPurchasesGrantAsWritten ()
	{
		GoogleIAB.paidByTest.AddRange (new[] { skus [0], skus [1], skus [6], skus [7] });
		Game.Play ("Menu", "pref TotalMoney 100\nwait 3\nclick noads\nwait 0.1");
		Assert.Equal ("true", PlayerPrefs.GetString (gameConfigs.NoAdsDone));
		GoogleIAB.purchaseProduct (skus [1]);
		GoogleIAB.purchaseProduct (skus [6]);
		GoogleIAB.purchaseProduct (skus [7]);
		Player.Command ("wait 0.1");
		// 40100 is the 100 saved plus 40000 from skus 1 and 6; only sku 7 stays owned, so the
		// others were consumed.
		Assert.Equal (40100, PlayerPrefs.GetInt ("TotalMoney"));
		Assert.Equal (30, PlayerPrefs.GetInt ("unlockLevels"));
		Assert.Equal (1, PlayerPrefs.GetInt ("train7"));
		Assert.Equal (new[] { skus [7] }, GoogleIAB.owned.Select (p => p.productId));
	}

	[Fact]
	public void InventoryConsumesOwnedAndSavesPrices ()
	{
		GoogleIAB.owned.Add (new GooglePurchase { productId = skus [4] });
		GoogleIAB.listed.Add (new GoogleSkuInfo { productId = skus [2], price = "$1.99" });
		Game.Play ("Menu", "pref TotalMoney 100\nwait 3\nclick noads\nwait 0.1");
		// 150100 is the 100 saved plus 150000 from consuming the owned sku 4.
		Assert.Equal (150100, PlayerPrefs.GetInt ("TotalMoney"));
		Assert.Equal ("$1.99", PlayerPrefs.GetString (skus [2]));
		Assert.Empty (GoogleIAB.owned);
	}
}
