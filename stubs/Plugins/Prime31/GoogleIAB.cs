// Stand-in for the Prime31 Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo); see README.
// Billing answers unpaid: every purchase fails through purchaseFailedEvent and the inventory is empty.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public enum GooglePurchaseState
    {
        Purchased,
        Canceled,
        Refunded
    }

    public string packageName { get; private set; }
    public string productId { get; private set; }
    public GooglePurchaseState purchaseState { get; private set; }
}

public class GoogleSkuInfo
{
    public string productId { get; private set; }
}

public static class GoogleIABManager
{
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
    internal static void QueryInventoryFailed(string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }
    internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
    internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

public static class GoogleIAB
{
    private static bool isInitialized;

    /// <summary>
    /// The public key is ignored here, while the plug-in uses it to check purchase signatures when
    /// it connects to Google Play billing.
    /// </summary>
    public static void init(string publicKey)
    {
        isInitialized = true;
        Debug.Log("[Billing] init (stand-in: purchases are not paid)");
    }

    public static void queryInventory(string[] skus)
    {
        if (!isInitialized)
        {
            GoogleIABManager.QueryInventoryFailed("Billing is not initialized.");
            return;
        }
        // The requested SKUs are ignored, so a successful query always reports no purchases and no
        // SKU details.
        GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("[Billing] purchase of " + sku + " failed: not paid");
        GoogleIABManager.PurchaseFailed("Purchase failed: payment was not made.");
    }

    public static void consumeProduct(string sku)
    {
        GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
    }
}
