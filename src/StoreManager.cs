/*
 * Sells in-app products through the GoogleIAB plugin and grants what they contain. A single
 * instance survives scene loads, starts billing in Awake and listens to the plugin's static events
 * while it is enabled. When billing is reported as supported, it queries seven product ids. The
 * inventory result asks the plugin to consume owned consumables, is stored in googleSkus and is
 * handed to MainMenuManager to show prices. A later successful purchase grants coins or jewels, or
 * the no-ads unlock. It consumes consumable products so they can be bought again, and logs revenue
 * to analytics using prices kept from that earlier query.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first StoreManager to wake. Any later copy destroys its own GameObject in Awake.
	/// </summary>
	public static StoreManager instance;

	bool isCreated = false;
	/// <summary>
	/// Product details from the latest non-empty inventory query. purchaseSucceededEvent reads
	/// prices and the currency code from this list, so it must hold at least one entry before any
	/// purchase is handled.
	/// </summary>
	List<GoogleSkuInfo> googleSkus = new List<GoogleSkuInfo>();

	void Awake()
	{
		if (instance != null)
		{
			Destroy (gameObject);
		}
		else
		{
			instance = this;
		}
		
		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init (key);
	}
	
	// Use this for initialization
	void Start () 
	{
		if(!isCreated)
		{
			// Keeps the store and its event subscriptions alive across scene changes, so purchases
			// finishing during a load are still handled.
			DontDestroyOnLoad (this.gameObject);
			isCreated = true;
		}
	}
	
	/// <summary>
	/// Each subscription here is paired with a removal in OnDisable. A handler added here must also
	/// be removed there, or the static events keep pointing at a disabled or destroyed component.
	/// </summary>
	void OnEnable()
	{
		// Listen to all events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void billingSupportedEvent()
	{
		// Inventory is queried only after support is confirmed. The id list holds the seven coin
		// and gem packs, and dfnoads is not among them.
		Debug.Log("Billing Supported");
		// Query Inventory upon Load
		GoogleIAB.queryInventory( new string[] { "df5000coin","df40000coin", "df100000coin","df300000coin", "df5gem", "df50gem","df250gem" } );
	}

	void billingNotSupportedEvent(string error)
	{
		Debug.Log("Billing Not Supported. Error : " + error);
	}
	
	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Consumption is requested for every returned SKU except dfnoads, so consumable packs are
		// cleared for rebuying while the no-ads unlock stays owned.
		foreach (GoogleSkuInfo sku in skus)
		{
			if(sku.productId != "dfnoads")
				GoogleIAB.consumeProduct(sku.productId);
		}
		Debug.Log( "Query Inventory Succeeded. Purchases Count: " + purchases.Count.ToString() + " Skus Count: " + skus.Count.ToString() );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		// An empty result leaves the previously stored googleSkus and the menu prices as they
		// were.
		if (skus.Count > 0) 
		{
			googleSkus = skus;
			MainMenuManager.instance.GetMarketPrice(skus);
		}
	}
	
	
	void queryInventoryFailedEvent(string error)
	{
		Debug.Log( "Query Inventory Failed. Error: " + error );
	}

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		// Only logged. Rewards are granted in purchaseSucceededEvent, not here.
		Debug.Log( "Purchase Complete Awaiting Verification Event. Purchase Data: " + purchaseData + " Signature: " + signature );
	}

	/// <summary>
	/// Each branch passes the pack's amount to PlayerProperties and consumes the product, except
	/// for dfnoads. It then looks up the matching SKU and logs a transaction. The lookup starts
	/// from googleSkus[0], so if no stored SKU matches, the first entry's price is reported. A
	/// product id not listed in any branch is ignored.
	/// </summary>
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log( "Purchase Succeeded. Purchases : " + purchase.packageName);

		if (purchase.productId == "df5000coin")
		{
			PlayerProperties.SetCoin(5000);
			GoogleIAB.consumeProduct(purchase.productId);
		
			GoogleSkuInfo info = googleSkus[0];
			for (int i = 0; i < googleSkus.Count; i++) 
			{
				if(googleSkus[i].productId == "df5000coin")
				{
					info = googleSkus[i];
					break;
				}
			}
			// Google reports prices in micro-units, so 990000 micros becomes 0.99 here.
			double price = info.priceAmountMicros/1000000.0;
			// The order id becomes the transaction id and the product id the affiliation. Tax and
			// shipping are fixed at zero, and the currency code is always taken from the first
			// stored SKU.
			GPGSManager.instance.googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(purchase.orderId).SetAffiliation(purchase.productId).SetRevenue(price).SetTax (0).SetShipping(0).SetCurrencyCode(googleSkus[0].priceCurrencyCode));
		}
		else if(purchase.productId == "df40000coin")
		{
			PlayerProperties.SetCoin(40000);
			GoogleIAB.consumeProduct(purchase.productId);

			GoogleSkuInfo info = googleSkus[0];
			for (int i = 0; i < googleSkus.Count; i++) 
			{
				if(googleSkus[i].productId == "df40000coin")
				{
					info = googleSkus[i];
					break;
				}
			}
			double price = info.priceAmountMicros/1000000.0;
			GPGSManager.instance.googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(purchase.orderId).SetAffiliation(purchase.productId).SetRevenue(price).SetTax (0).SetShipping(0).SetCurrencyCode(googleSkus[0].priceCurrencyCode));
		}
		else if(purchase.productId == "df100000coin")
		{
			PlayerProperties.SetCoin(100000);
			GoogleIAB.consumeProduct(purchase.productId);

			GoogleSkuInfo info = googleSkus[0];
			for (int i = 0; i < googleSkus.Count; i++) 
			{
				if(googleSkus[i].productId == "df100000coin")
				{
					info = googleSkus[i];
					break;
				}
			}
			double price = info.priceAmountMicros/1000000.0;
			GPGSManager.instance.googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(purchase.orderId).SetAffiliation(purchase.productId).SetRevenue(price).SetTax (0).SetShipping(0).SetCurrencyCode(googleSkus[0].priceCurrencyCode));
		}
		else if(purchase.productId == "df300000coin")
		{
			PlayerProperties.SetCoin(300000);
			GoogleIAB.consumeProduct(purchase.productId);

			GoogleSkuInfo info = googleSkus[0];
			for (int i = 0; i < googleSkus.Count; i++) 
			{
				if(googleSkus[i].productId == "df300000coin")
				{
					info = googleSkus[i];
					break;
				}
			}
			double price = info.priceAmountMicros/1000000.0;

			GPGSManager.instance.googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(purchase.orderId).SetAffiliation(purchase.productId).SetRevenue(price).SetTax (0).SetShipping(0).SetCurrencyCode(googleSkus[0].priceCurrencyCode));
		}
		else if (purchase.productId == "df5gem")
		{
			PlayerProperties.SetJewel(5);
			GoogleIAB.consumeProduct(purchase.productId);

			GoogleSkuInfo info = googleSkus[0];
			for (int i = 0; i < googleSkus.Count; i++) 
			{
				if(googleSkus[i].productId == "df5gem")
				{
					info = googleSkus[i];
					break;
				}
			}
			double price = info.priceAmountMicros/1000000.0;
			GPGSManager.instance.googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(purchase.orderId).SetAffiliation(purchase.productId).SetRevenue(price).SetTax (0).SetShipping(0).SetCurrencyCode(googleSkus[0].priceCurrencyCode));
		}
		else if(purchase.productId == "df50gem")
		{
			PlayerProperties.SetJewel(50);
			GoogleIAB.consumeProduct(purchase.productId);

			GoogleSkuInfo info = googleSkus[0];
			for (int i = 0; i < googleSkus.Count; i++) 
			{
				if(googleSkus[i].productId == "df50gem")
				{
					info = googleSkus[i];
					break;
				}
			}
			double price = info.priceAmountMicros/1000000.0;
			GPGSManager.instance.googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(purchase.orderId).SetAffiliation(purchase.productId).SetRevenue(price).SetTax (0).SetShipping(0).SetCurrencyCode(googleSkus[0].priceCurrencyCode));
		}
		else if(purchase.productId == "df250gem")
		{
			PlayerProperties.SetJewel(250);
			GoogleIAB.consumeProduct(purchase.productId);

			GoogleSkuInfo info = googleSkus[0];
			for (int i = 0; i < googleSkus.Count; i++) 
			{
				if(googleSkus[i].productId == "df250gem")
				{
					info = googleSkus[i];
					break;
				}
			}
			double price = info.priceAmountMicros/1000000.0;
			GPGSManager.instance.googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(purchase.orderId).SetAffiliation(purchase.productId).SetRevenue(price).SetTax (0).SetShipping(0).SetCurrencyCode(googleSkus[0].priceCurrencyCode));
		} else if (purchase.productId == "dfnoads")
		{
			// There is no consumeProduct call in this branch, so the no-ads purchase stays owned,
			// and the consume loop in queryInventorySucceededEvent also skips it.
			PlayerProperties.SetNoAds();

			GoogleSkuInfo info = googleSkus[0];
			for (int i = 0; i < googleSkus.Count; i++) 
			{
				if(googleSkus[i].productId == "dfnoads")
				{
					info = googleSkus[i];
					break;
				}
			}
			double price = info.priceAmountMicros/1000000.0;
			GPGSManager.instance.googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(purchase.orderId).SetAffiliation(purchase.productId).SetRevenue(price).SetTax (0).SetShipping(0).SetCurrencyCode(googleSkus[0].priceCurrencyCode));
		}
	}


	void purchaseFailedEvent(string error, int number)
	{
		// Only logged. Nothing is granted or rolled back.
		Debug.Log( "Purchase Failed. Error: " + error );
	}

	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{


	}

	void consumePurchaseFailedEvent(string error){

	}
}
