// Stand-in for the Prime31 Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo); see README.
// Billing answers unpaid: every purchase fails through purchaseFailedEvent and the inventory is empty. Only a
// test's own call to GoogleIAB.AllowNextPurchaseForTests() lets the next purchase succeed.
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

    internal GooglePurchase(string productId, GooglePurchaseState purchaseState)
    {
        this.packageName = "local.billing";
        this.productId = productId;
        this.purchaseState = purchaseState;
    }
}

public class GoogleSkuInfo
{
    public string productId { get; private set; }

    internal GoogleSkuInfo(string productId)
    {
        this.productId = productId;
    }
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
    internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
    internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
    internal static void ConsumeSucceeded(GooglePurchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
    internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

public static class GoogleIAB
{
    private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
    private static bool isInitialized;
    private static bool allowNextPurchase;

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
        GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(owned), new List<GoogleSkuInfo>());
    }

    public static void purchaseProduct(string sku)
    {
        if (!isInitialized || !allowNextPurchase)
        {
            Debug.Log("[Billing] purchase of " + sku + " failed: not paid");
            GoogleIABManager.PurchaseFailed("Purchase failed: payment was not made.");
            return;
        }
        allowNextPurchase = false;
        var purchase = new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased);
        owned.Add(purchase);
        Debug.Log("[Billing] purchase of " + sku + " succeeded (allowed by a test)");
        GoogleIABManager.PurchaseSucceeded(purchase);
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = owned.Find(p => p.productId == sku);
        if (purchase == null)
        {
            GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
            return;
        }
        owned.Remove(purchase);
        GoogleIABManager.ConsumeSucceeded(purchase);
    }

    /// <summary>Test-only: the next purchaseProduct succeeds (once). Nothing in the game calls it.</summary>
    public static void AllowNextPurchaseForTests()
    {
        allowNextPurchase = true;
    }
}
