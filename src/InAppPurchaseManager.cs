/*
 * Connects the game to Google Play in-app billing through GoogleIAB and GoogleIABManager, then
 * turns purchase results into rewards stored in PlayerPrefs. Start subscribes the handlers and
 * schedules an inventory query of allSkus for five seconds later. The query handler caches the
 * store's SKU list, saves each price string under its product id, and consumes any owned
 * purchases. Purchase and consumption handlers both write rewards: money under "TotalMoney", a
 * level-unlock count and per-train flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InAppPurchaseManager : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key under which Start saves a string array through PlayerPrefsX.
	/// </summary>
	public static string pricesArrayKey = "pricesArrayKey";
	/// <summary>
	/// Order matters: consumePurchaseSucceededEvent picks the reward by position, index 0 through
	/// 7, in this array.
	/// </summary>
	public static string[] allSkus = new string[] {"com.mellelix.trainsimulator2018.noads", "com.mellelix.trainsimulator2018.10kcash","com.mellelix.trainsimulator2018.25kcash","com.mellelix.trainsimulator2018.50kcash","com.mellelix.trainsimulator2018.125kcash","com.mellelix.trainsimulator2018.250kcash","com.mellelix.trainsimulator2018.unlockalllevels","com.mellelix.trainsimulator2018.unlockalltrains"};

	/// <summary>
	/// Set by queryInventorySucceededEvent, so it stays null until a query succeeds.
	/// </summary>
	public static List<GoogleSkuInfo> storeProducts;

	public static List<string> prices = new List<string> ();


	void Start () {
		// This local array hides the static prices field, so the three strings here are what gets
		// saved, and the static list is left as it is.
		string[] prices = { "1", "2", "3" };

		PlayerPrefsX.SetStringArray (InAppPurchaseManager.pricesArrayKey, prices);

		string playKey = "your public key from the Android developer portal here";

        string playKey2 = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        // The handlers are static events and are only added to, never removed, so a second
        // instance running Start would make each handler run twice per event.
        GoogleIAB.init(playKey2);
		
		// Listen for purchasing events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		
		// Listen for inventory query events
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		
		// Listen for consumption events
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		
		// Invoke finds the method by its name string, so renaming initQueryInventory would stop
		// the query without any compile error.
		Invoke ("initQueryInventory", 5.0f);
		
	}
	
	void initQueryInventory () {
		// Query the full inventory.
		GoogleIAB.queryInventory(allSkus);
	}
	
	
	private void billingSupportedEvent()
	{
		Debug.Log("Renlatia billingSupportedEvent");
    }
	
	private void billingNotSupportedEvent( string error )
	{
		Debug.Log("Renlatia billingNotSupportedEvent: "+error);
	}

	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("Renlatia purchased Item="+purchase.productId);
		if( purchase.productId == "com.daldalor.trainsimulatorgames.noads"){
			PlayerPrefs.SetString(gameConfigs.NoAdsDone , "true");}
		if(purchase.productId == "com.mellelix.trainsimulator2018.10kcash"){
			// GetInt returns 0 when the key is missing, so a first purchase stores exactly 10000;
			// with 3000 saved, the new total is 13000.
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 10000);
		}
		if(purchase.productId == "com.mellelix.trainsimulator2018.25kcash"){
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 25000);
		}
		if(purchase.productId == "com.mellelix.trainsimulator2018.50kcash"){
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 50000);
		}
		if(purchase.productId == "com.mellelix.trainsimulator2018.125kcash"){
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 125000);
		}
		if(purchase.productId == "com.mellelix.trainsimulator2018.250kcash"){
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 250000);
		}
		if(purchase.productId == "com.mellelix.trainsimulator2018.unlockalllevels")
			PlayerPrefs.SetInt("unlockLevels",30);

		// The else pairs only with this if, so every product except the unlock-all-trains one is
		// sent for consumption, including the no-ads and level-unlock products.
		if(purchase.productId == "com.mellelix.trainsimulator2018.unlockalltrains"){
			PlayerPrefs.SetInt("train1",1);
			PlayerPrefs.SetInt("train2",1);
			PlayerPrefs.SetInt("train3",1);
			PlayerPrefs.SetInt("train4",1);
			PlayerPrefs.SetInt("train5",1);
			PlayerPrefs.SetInt("train6",1);
			PlayerPrefs.SetInt("train7",1);
				}
		else{
		GoogleIAB.consumeProduct(purchase.productId);}
	}
	
	private void purchaseFailedEvent(string error, int response)
	{
		Debug.Log("purchaseFailedEvent: "+error+", response: "+response);
		// Querying again lets the query handler find and consume any purchase that the store still
		// reports as owned.
		GoogleIAB.queryInventory(allSkus);
    }
	
	
	// Item query failed.
	private void queryInventoryFailedEvent(string error)
	{
	}
	
	
	/// <summary>
	/// Every owned purchase returned is consumed, and each successful consumption then runs
	/// consumePurchaseSucceededEvent for that product.
	/// </summary>
	private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		storeProducts = skus;
		foreach(GooglePurchase purchase in purchases)
		{
			Debug.Log("Renlatia found owned Item Warning..###"+purchase.productId);
			GoogleIAB.consumeProduct(purchase.productId);
		}
		foreach(GoogleSkuInfo sku in skus)
		{
			// The price is the store's string, stored under the product id itself, so other code
			// can read it with PlayerPrefs.GetString(productId).
			PlayerPrefs.SetString(sku.productId,sku.price);
			Debug.Log("-- Found items prices "+PlayerPrefs.GetString(sku.productId)+" "+sku.productId);

		} 
	}
	
	
	//#####  CONSUME ITEM HANDLING  #####
	private void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		// Rewards are chosen by index here, and the amounts are set separately from
		// purchaseSucceededEvent; for example, index 1 adds 30000 here.
		if(purchase.productId == InAppPurchaseManager.allSkus[0])
			PlayerPrefs.SetString (gameConfigs.NoAdsDone, "true");
		else if(purchase.productId == InAppPurchaseManager.allSkus[1])
		{
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 30000);
		}
		else if(purchase.productId == InAppPurchaseManager.allSkus[2])
		{
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 60000);
		}
		else if(purchase.productId == InAppPurchaseManager.allSkus[3])
		{
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 90000);
		}
		else if(purchase.productId == InAppPurchaseManager.allSkus[4])
		{
			int totalmoney = PlayerPrefs.GetInt (gameEnum.Money);
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 150000);
		}
		else if(purchase.productId == InAppPurchaseManager.allSkus[5])
		{
			int totalmoney = PlayerPrefs.GetInt ("TotalMoney");
			PlayerPrefs.SetInt("TotalMoney",totalmoney + 300000);
		}
		else if(purchase.productId == InAppPurchaseManager.allSkus[6])
			PlayerPrefs.SetInt ("unlockLevels", 30);
		
		else if(purchase.productId == InAppPurchaseManager.allSkus[7]){
			PlayerPrefs.SetInt("train1",1);
			PlayerPrefs.SetInt("train2",1);
			PlayerPrefs.SetInt("train3",1);
			PlayerPrefs.SetInt("train4",1);
			PlayerPrefs.SetInt("train5",1);
			PlayerPrefs.SetInt("train6",1);
			PlayerPrefs.SetInt("train7",1);
		}

		
		// Application.loadedLevelName compares the active scene's name, so these branches depend
		// on the exact scene names "InGame" and "LevelSelection".
		if(Application.loadedLevelName == "InGame")
		{
			
		}
		
		else if (Application.loadedLevelName == "LevelSelection")
		{
			
		}
	}
	private void consumePurchaseFailedEvent(string error)
	{
		// A failed consumption is only logged; this handler writes no reward.
		Debug.Log("consumePurchaseFailedEvent: "+error);
	}
	
}
