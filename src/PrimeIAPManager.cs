/*
 * Wraps in-app billing in static methods. Init hands the license key to GoogleIAB, PurchaseItem
 * buys a product by its index into the PrimeIAPSetting arrays, and RestoreProduct queries owned
 * items to rebuild the "No Refill" currency. Each request subscribes its handlers to
 * GoogleIABManager events just before calling the store, and every handler removes both handlers
 * of its pair, so each result is handled once. Consumable purchases are consumed before the caller
 * hears of success. Only one purchase callback is held, so a new purchase replaces the pending
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class PrimeIAPManager : ScriptableObject
{
	#region constants
	
	private const string ERROR_INVALID_INDEX = "Error: Invalid index";
	private const string ERROR_ITEM_ALREADY_OWNED = "Item Already Owned";
	private const string ERROR_INVALID_FORMAT_LICENSE = "Error: Invalid License key format";
	private const string ERROR_INVALID_PRODUCT_INDEX = "Error: Invalid product index";
	
	private const string ANALYTICS_EVENT_METRIC = "IAP:{0}:{1}";
	
	
	/// <summary>
	/// These two IDs are not consumed after a successful purchase; the "already owned" path spares
	/// only the no-refill one.
	/// </summary>
	private const string NOT_CONSUME_PRODUCT_DOUBLECOIN = "ramarun_product_gold_multiply"; // for google
	private const string NOT_CONSUME_PRODUCT_NOREFILL = "ramarun_product_hearts_no_refill"; // for google
	
	/// <summary>
	/// Indexes into PrimeIAPSetting.ProductIDs, used when restoring owned items.
	/// </summary>
	private const int IAP_DOUBLE_COINS_ANDROID_INDEX = 0;
	private const int IAP_NO_REFILL_ANDROID_INDEX = 8;
	
	
	private const int PARAM_RETRY_RESTORE_AMOUNT = 3;
	#endregion
	
	/// <summary>
	/// Product index of the last purchase request, read when a purchase fails as already owned.
	/// </summary>
	private static int lastestBoughtIndex;
	/// <summary>
	/// Count of failed inventory queries; reset only by Init.
	/// </summary>
	private static int retryCount;
	
	private static System.Action successCallback;
	private static System.Action<string> failedCallback;
	
	
	private static System.Action<bool, string> purchaseCallback;
	
	#region initialize
	private static bool isInit = false;
	/// <summary>
	/// With an empty license key this only logs an error and leaves isInit false, so the next
	/// PurchaseItem calls Init again.
	/// </summary>
	public static void Init()
	{
		if (string.IsNullOrEmpty(PrimeIAPSetting.LicenseKey))
		{
			Debug.LogError(ERROR_INVALID_FORMAT_LICENSE);
		}
		else
		{
			isInit = true;
			GoogleIAB.init (PrimeIAPSetting.LicenseKey);
			
			retryCount = 0;
		}
	}
	#endregion
	
	#region restore items
	public static void RestoreProduct(System.Action _successCallback, System.Action<string> _failedCallback)
	{
		successCallback = _successCallback;
		failedCallback = _failedCallback;
		
		// for no refill
		BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["No Refill"].SetCashInitial(0, false);
		
		// The currency is cleared before the query and set back to 1 only if the store lists the
		// no-refill product as purchased, so a failed query leaves it at 0.
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
		
		List<string> skus = new List<string>();
		
		skus.Add(GetProductID(IAP_DOUBLE_COINS_ANDROID_INDEX));
		skus.Add(GetProductID(IAP_NO_REFILL_ANDROID_INDEX));

		GoogleIAB.queryInventory(skus.ToArray());
	}
	
	static void QueryInventorySucceededEvent(List<GooglePurchase> _purchaseInfo, List<GoogleSkuInfo> _skuInfo)
	{
		StringBuilder builder = new StringBuilder();
		StringBuilder skubuilder = new StringBuilder();
		
		foreach (GoogleSkuInfo skuInfo in _skuInfo)
		{
			skubuilder.Append(skuInfo.productId + ",");
		}

		
		foreach (GooglePurchase purchaseInfo in _purchaseInfo)
		{
			builder.Append(purchaseInfo.productId + ",");
		}
		
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		
		// Only the no-refill product changes local state; the double-coin ID is queried but not
		// acted on here.
		for(int i=0; i<_purchaseInfo.Count; i++)
		{
			Debug.Log(_purchaseInfo[i].packageName);
			
			// check no refill product
			if (_purchaseInfo[i].productId.Equals(GetProductID(IAP_NO_REFILL_ANDROID_INDEX)) &&
				_purchaseInfo[i].purchaseState.Equals(GooglePurchase.GooglePurchaseState.Purchased)
				)
			{
				BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["No Refill"].SetCashInitial(1, false);
			}
		}
		
		
		if (successCallback != null)
		{
			successCallback();
		}
	}
	
	static void QueryInventoryFailedEvent(string _error)
	{
		
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		
		// With a limit of 3 and a fresh count, the first and second failures re-run RestoreProduct
		// and the third calls failedCallback. Each retry re-subscribes after the removal above, so
		// the handlers stay registered only once.
		if (++retryCount < PARAM_RETRY_RESTORE_AMOUNT)
		{
			RestoreProduct(successCallback, failedCallback);
		}
		else
		{
			
			if (failedCallback != null)
			{
				failedCallback(_error);
			}
		}
	}
	#endregion
	
	#region get information
	public static string GetProductName(int _index)
	{
		
		// Only the upper bound is checked; an index past the end logs an error and returns an
		// empty string.
		if (_index >= PrimeIAPSetting.ProductNames.Length)
		{
			Debug.LogError(ERROR_INVALID_INDEX);
			return string.Empty;
		}
		
		return PrimeIAPSetting.ProductNames[_index];
	}
	
	public static string GetProductID(int _index)
	{
		
		// An out-of-range index returns an empty string without logging.
		if (_index >= PrimeIAPSetting.ProductIDs.Length)
		{
			return string.Empty;
		}
		
		return PrimeIAPSetting.ProductIDs[_index];
	}

	public static float GetProductPrice(int _index)
	{
		
		if (_index >= PrimeIAPSetting.ProductPrices.Length)
		{
			Debug.LogError(ERROR_INVALID_INDEX);
			return -1f;
		}
		
		return PrimeIAPSetting.ProductPrices[_index];
	}
	
	/// <summary>
	/// Returns the price in hundredths, e.g. 0.99 becomes 99. If no ID matches, the loop ends with
	/// i equal to the array length, the float overload returns -1, and this returns -100.
	/// </summary>
	public static int GetProductPrice(string _productID)
	{
		
		int i = 0;
		
		for(i=0; i<PrimeIAPSetting.ProductPrices.Length; i++)
		{
			if (PrimeIAPSetting.ProductIDs[i].Equals(_productID))
			{
				break;
			}
		}
		
		return Mathf.RoundToInt(GetProductPrice(i) * 100f);
	}
	
	
	#endregion
	
	
	#region purchase methods
	public static void PurchaseItem(int _productIndex, System.Action<bool, string> _callback)
	{
		if (isInit == false)
		{
			Init();
		}

		// Stored before the index check, so even an invalid index replaces the pending callback.
		purchaseCallback = _callback;

		if (_productIndex < PrimeIAPSetting.ProductIDs.Length)
		{
			
			// register listeners

			GoogleIABManager.purchaseSucceededEvent += PurchaseSuccess;
			GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
			
			lastestBoughtIndex = _productIndex;
			
			GoogleIAB.purchaseProduct(PrimeIAPSetting.ProductIDs[_productIndex]);
		}
		else
		{	
			// An invalid index reports failure at once, without contacting the store.
			_callback(false, ERROR_INVALID_PRODUCT_INDEX);
		}
	}

	static void PurchaseSuccess(GooglePurchase _purchaseResult)
	{
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccess;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
		
		// Consumable products report success only from ConsumeSuccess; the two constant IDs report
		// success here.
		if (
			_purchaseResult.productId.Equals(NOT_CONSUME_PRODUCT_DOUBLECOIN) == false &&
			_purchaseResult.productId.Equals(NOT_CONSUME_PRODUCT_NOREFILL) == false
			)
		{

			GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSuccess;
			GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailed;
			
			Debug.Log(string.Format("Consuming product: {0}", _purchaseResult.productId));
			GoogleIAB.consumeProduct(_purchaseResult.productId);
		}
		else
		{
			Debug.Log("Skipping consume product");
			purchaseCallback(true, _purchaseResult.productId);
		}
		
		
		// Formats the product ID and its price in hundredths into the analytics metric string.
		string sendData = string.Format(ANALYTICS_EVENT_METRIC, _purchaseResult.productId, GetProductPrice(_purchaseResult.productId));
	}
	
	static void PurchaseFailed(string _errorMessage)
	{
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccess;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
		
		// An "Item Already Owned" error for any product except the no-refill one leads to
		// consuming that product, and the caller gets the consume result instead of the error.
		if (_errorMessage.Contains(ERROR_ITEM_ALREADY_OWNED) && 
		    PrimeIAPSetting.ProductIDs[lastestBoughtIndex].Equals(NOT_CONSUME_PRODUCT_NOREFILL) == false
		    )
		{
			GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSuccess;
			GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailed;
			
			GoogleIAB.consumeProduct(PrimeIAPSetting.ProductIDs[lastestBoughtIndex]);
		}
		else
		{
			purchaseCallback(false, _errorMessage);
		}
	}

	static void ConsumeSuccess(GooglePurchase _consumeResult)
	{
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
		
		// Success is reported with the consumed product's ID.
		purchaseCallback(true, _consumeResult.productId);
	}


	static void ConsumeFailed(string _errorMessage)
	{
		
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
		
		purchaseCallback(false, _errorMessage);
	}
	#endregion
}
