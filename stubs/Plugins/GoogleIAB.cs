// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB, GoogleIABManager, GoogleSkuInfo, GooglePurchase): a store that answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

// A product as the store lists it; tests make their own.
public class GoogleSkuInfo
{
    public string productId { get; set; }
    public string price { get; set; }
    public string priceCurrencyCode { get; set; }
    public long priceAmountMicros { get; set; }
}

// A completed purchase; tests make their own.
public class GooglePurchase
{
    public string packageName { get; set; }
    public string productId { get; set; }
    public string orderId { get; set; }
}

public static class GoogleIAB
{
    public static void init(string publicKey)
    {
        Player.Later(GoogleIABManager.RaiseBillingSupported);
    }

    // The stand-in has no products: queryInventoryFailedEvent follows on a later frame.
    public static void queryInventory(string[] skus)
    {
        Player.Later(() => GoogleIABManager.RaiseQueryInventoryFailed("store stand-in: no inventory"));
    }

    // Nothing is paid: purchaseFailedEvent follows on a later frame.
    public static void purchaseProduct(string sku)
    {
        Player.Later(() => GoogleIABManager.RaisePurchaseFailed("store stand-in: " + sku + " not paid", 1));
    }

    // A purchase a test completed is consumed; anything else fails, on a later frame.
    public static void consumeProduct(string sku)
    {
        Player.Later(() => GoogleIABManager.Consume(sku));
    }
}

// Prime31's GoogleIABManager: the store's events, and the test hooks that make the store answer paid.
public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
#pragma warning disable CS0414 // never raised: billing is supported and purchases need no verification
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
#pragma warning restore CS0414
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    static List<GooglePurchase> owned = new List<GooglePurchase>();

    // Test hook: the store lists these products (and purchases) now.
    public static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
    }

    // Test hook: the store completes this purchase now; the player owns it until it is consumed.
    public static void RaisePurchaseSucceeded(GooglePurchase purchase)
    {
        owned.Add(purchase);
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
    }

    internal static void RaiseBillingSupported()
    {
        if (billingSupportedEvent != null) billingSupportedEvent();
    }

    internal static void RaiseQueryInventoryFailed(string error)
    {
        if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
    }

    internal static void RaisePurchaseFailed(string error, int response)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
    }

    internal static void Consume(string sku)
    {
        GooglePurchase purchase = owned.Find(p => p.productId == sku);
        if (purchase == null)
        {
            if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent("store stand-in: " + sku + " not owned");
            return;
        }
        owned.Remove(purchase);
        if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
    }

    internal static void ResetState()
    {
        owned.Clear();
        billingSupportedEvent = null;
        billingNotSupportedEvent = null;
        queryInventorySucceededEvent = null;
        queryInventoryFailedEvent = null;
        purchaseCompleteAwaitingVerificationEvent = null;
        purchaseSucceededEvent = null;
        purchaseFailedEvent = null;
        consumePurchaseSucceededEvent = null;
        consumePurchaseFailedEvent = null;
    }
}
