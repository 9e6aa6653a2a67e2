/*
 * Builds a catalog of shop items from the shop data loader and runs purchases against it.
 * Real-money items go through the IAP manager, whose result returns via iapPurchaseAction to a
 * handler stored per purchase in _realCashIAPDelegate. Coin, gem and charm purchases check the
 * wallet first. They then write new balances into the purse data from GetPrefData and upload it,
 * and only in the upload callback do they change the local wallet and report success. The
 * real-money path follows the same order, so local balances change only after an upload callback
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RestAPI.Module;

public class ShopData : BonSinglatonTemplate<ShopData> {

	public delegate void CallBackDelegate(string message);
	public delegate void RealCashIAPDelegate(bool flag, string message);

	/// <summary>
	/// Replaced on every real-cash purchase, so a store result always goes to the handler of the
	/// latest purchase.
	/// </summary>
	public RealCashIAPDelegate _realCashIAPDelegate;

	private readonly Dictionary<string, ShopItem> shopItemDict = new Dictionary<string, ShopItem>();

	public ShopData()
	{
		InitializeShopItems();
	}

	/// <summary>
	/// Forwards the store result; with no handler set the result is dropped.
	/// </summary>
	void iapPurchaseAction(bool flag, string text)
	{
		if(_realCashIAPDelegate != null)
		{
			_realCashIAPDelegate(flag, text);
		}
	}

	public void PurchaseItem(string key, CallBackDelegate purchaseSuccessDelegate = null, CallBackDelegate purchaseFailDelegate = null)
	{
		// Unknown keys fail at once through the fail callback, before any analytics or wallet
		// change.
		if(!shopItemDict.ContainsKey(key))
		{
			if(purchaseFailDelegate != null)
            {
                purchaseFailDelegate("shopItemDict Key not found");
            }
			return;
        }        

		Flurry.FlurryController.instance.LogEvent("CONVERSION_SHOP_CLICK_FIRSTBUYGEMS");
		ShopItem item = shopItemDict[key];
		// Balances are written into the nested "VirtualPurse" dictionary of this data, which is
		// what the uploads send.
		Dictionary<string, object> purseDictionary = BonSinglatonTemplate<VirtualPurse>.instance.GetPrefData();
		if (item.cashType == "RealCash") {
			bool p_restoreHeart = false;
			if(item.name == "Heart Time Reduction") {
				p_restoreHeart = (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["No Refill"].cash > 0);
			}

			// Runs when the store reports back. The returned product id picks the currency, while
			// the credited amount comes from the item captured when this purchase started.
			_realCashIAPDelegate = delegate(bool p_purchaseFlag, string p_message) {
				if(p_purchaseFlag)
				{
					string boughtKey = string.Empty;
					float _price = 0;
					int earnedAmount = 0;
					string boughtKeys = string.Empty;
					Flurry.ShopEvent.Asset boughtAsset = Flurry.ShopEvent.Asset.None;
					// Product ids 1–5 are gem packs, 6–7 heart packs and 8 unlimited hearts; a
					// message matching none leaves the asset None with an empty key and zero
					// amount.
					if(p_message.Equals (PrimeIAPManager.GetProductID(1))){
						boughtAsset = Flurry.ShopEvent.Asset.Gems;
						earnedAmount = item.amount;
						_price = PrimeIAPManager.GetProductPrice(1);
						boughtKeys = "HardCash";
					}
					else if(p_message.Equals (PrimeIAPManager.GetProductID(2))){
						boughtAsset = Flurry.ShopEvent.Asset.Gems;
						earnedAmount = item.amount;
						_price = PrimeIAPManager.GetProductPrice(2);
						boughtKeys = "HardCash";
					}
					else if(p_message.Equals (PrimeIAPManager.GetProductID(3))){
						boughtAsset = Flurry.ShopEvent.Asset.Gems;
						earnedAmount = item.amount;
						_price = PrimeIAPManager.GetProductPrice(3);
						boughtKeys = "HardCash";
					}
					else if(p_message.Equals (PrimeIAPManager.GetProductID(4))){
						boughtAsset = Flurry.ShopEvent.Asset.Gems;
						earnedAmount = item.amount;
						_price = PrimeIAPManager.GetProductPrice(4);
						boughtKeys = "HardCash";
					}
					else if(p_message.Equals (PrimeIAPManager.GetProductID(5))){
						boughtAsset = Flurry.ShopEvent.Asset.Gems;
						earnedAmount = item.amount;
						_price = PrimeIAPManager.GetProductPrice(5);
						boughtKeys = "HardCash";
					}
					else if(p_message.Equals (PrimeIAPManager.GetProductID(6))){
						boughtAsset = Flurry.ShopEvent.Asset.Hearts;
						earnedAmount = item.amount;
						_price = PrimeIAPManager.GetProductPrice(6);
						boughtKeys = "Hearts";
					}
					else if(p_message.Equals(PrimeIAPManager.GetProductID(7))){
						boughtAsset = Flurry.ShopEvent.Asset.Hearts;
						earnedAmount = item.amount;
						_price = PrimeIAPManager.GetProductPrice(7);
						boughtKeys = "Hearts";
					}
					else if(p_message.Equals(PrimeIAPManager.GetProductID(8))){
						boughtAsset = Flurry.ShopEvent.Asset.UnlimitedHearts;
						earnedAmount = 1;
						// Product 8 credits a single unit and reads its price from product 0.
						_price = PrimeIAPManager.GetProductPrice(0);
						boughtKeys = "No Refill";
					}
					
					// Heart timers travel in the same upload as the purse.
					Dictionary<string, object> heartTimeDictionary = HeartController.instance.GetHeartTimeDictionary();
					
					// Each new total is the current balance plus the earned amount; nothing is
					// written when no product matched.
					if(boughtAsset.Equals(Flurry.ShopEvent.Asset.Gems)) {
						(purseDictionary["VirtualPurse"] as Dictionary<string, object>)["HardCash"] = (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["HardCash"].cash+earnedAmount);
					} else if(boughtAsset.Equals(Flurry.ShopEvent.Asset.Hearts)) {
						(purseDictionary["VirtualPurse"] as Dictionary<string, object>)["Hearts"] = (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["Hearts"].cash+earnedAmount);
					} else if(boughtAsset.Equals(Flurry.ShopEvent.Asset.UnlimitedHearts)) {
						(purseDictionary["VirtualPurse"] as Dictionary<string, object>)["No Refill"] = (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["No Refill"].cash+earnedAmount);
					}

					// The local wallet is topped up only inside the upload callback; heart
					// purchases also refresh the heart bar there.
					RestAPIController.instance.UploadDataWithUI(() => 
                                                            {
						if(boughtAsset.Equals(Flurry.ShopEvent.Asset.Hearts)) {
							HeartController.instance.UpdateHeartBar();
						}

						// update currency
						BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[boughtKeys].Topup(earnedAmount);
					}, heartTimeDictionary, purseDictionary);


					// Unlimited hearts log their own event; gem and heart packs also send the
					// amount earned.
					if(!boughtAsset.Equals(Flurry.ShopEvent.Asset.None))
					{
						if(boughtAsset.Equals(Flurry.ShopEvent.Asset.UnlimitedHearts))
						{
							Flurry.FlurryController.instance.LogEvent("SHOP_CLICK_BUYUNLIMITEDHEARTS");
						}
						else
						{
							Flurry.FlurryController.instance.LogEvent((boughtAsset.Equals(Flurry.ShopEvent.Asset.Gems) ? "SHOP_CLICK_BUYGEMS" : "SHOP_CLICK_BUYHEARTS"), new Dictionary<string, string>(){{"value", earnedAmount.ToString()}});
						}
					}
				}
				else
                {
                    // A failed store purchase hands the store's message to the fail callback.
                    if (purchaseFailDelegate != null)
                    {
                        purchaseFailDelegate(p_message);
                    }
                }
			};

			// item.id holds the shop key, e.g. "Gem 2", which is what the product-index mapping
			// expects.
			PrimeIAPManager.PurchaseItem(GetProductIndexFromKey(item.id), new Action<bool, string>(this.iapPurchaseAction));
		}

		if (item.cashType == "SoftCash" || item.cashType == "HardCash") {
			// Prices are floats rounded to whole units; Mathf.RoundToInt rounds halves to even, so
			// 2.5 gives 2 and 3.5 gives 4.
			int price = Mathf.RoundToInt(item.price);

			// Charm keys double as wallet currency keys, so the charm count lives in the wallet
			// under the same string.
			if(item.id == "Earth Charm" || item.id == "Water Charm" || item.id == "Air Charm" || item.id == "Fire Charm") {
				if(BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.cashType].CheckIfEnough(price)) {
					// The analytics asset starts as Coins and is narrowed for earth, air and fire
					// charms.
					Flurry.ShopEvent.Asset boughtAsset = Flurry.ShopEvent.Asset.Coins;
					if(item.id.Equals("Earth Charm")) {
						boughtAsset = Flurry.ShopEvent.Asset.EarthCharm;
					}
					else if(item.id.Equals("Air Charm")) {
						boughtAsset = Flurry.ShopEvent.Asset.WindCharm;
					}
					else if(item.id.Equals("Fire Charm")) {
						boughtAsset = Flurry.ShopEvent.Asset.FireCharm;
					}

					// The new balance is current minus price and the charm count rises by one; the
					// local wallet matches only after the callback's Spend and Topup.
					if (!boughtAsset.Equals(Flurry.ShopEvent.Asset.None)) {
						(purseDictionary["VirtualPurse"] as Dictionary<string, object>)[item.cashType] = (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.cashType].cash-price);
						(purseDictionary["VirtualPurse"] as Dictionary<string, object>)[item.id] = (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.id].cash+1);

						RestAPIController.instance.UploadDataWithUI(() => 
						{
							// The event type is the asset name without "Charm", e.g. EarthCharm
							// gives "Earth".
							Flurry.FlurryController.instance.LogEvent("SHOP_CLICK_BUYCHARMS", new Dictionary<string, string>(){{"type", boughtAsset.ToString().Replace("Charm", string.Empty)}});

							// update currency
							BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.cashType].Spend(price);
							// update charm count
							BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.id].Topup(1);

							if(purchaseSuccessDelegate != null)
							{
								purchaseSuccessDelegate("Success purchase" + item.name);
							}
						}, purseDictionary);



					}
				}
				else
				{
					// Short of currency: shows the not-enough popup for that currency and reports
					// failure.
					MapSceneController.ShowNotEnoughCashPopup(BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.cashType].keyID);

					if(purchaseFailDelegate != null)
                    {
                        purchaseFailDelegate("Failed purchase" + item.name);
                    }
                }
			} 
			else if (item.name == "Gold") {

				// Every coin pack carries the name Gold, so this branch covers all Gold keys. A
				// history entry is pushed before the popup; the first callback pops it and the
				// second performs the purchase.
				BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(InfoPopup.Hide);
				InfoPopup.Show(85, string.Empty, "SHOP_POPUP_INFO_DESCRIPTION", delegate() {
				BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
				} ,delegate() {
					// The balance is checked when the second callback runs, not when the popup
					// opens, so spending in between is taken into account.
					if(BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.cashType].CheckIfEnough(price)) {
						(purseDictionary["VirtualPurse"] as Dictionary<string, object>)[item.cashType] = (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.cashType].cash-price);
						(purseDictionary["VirtualPurse"] as Dictionary<string, object>)["SoftCash"] = (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].cash+item.amount);

						RestAPIController.instance.UploadDataWithUI(() => 
						{
							Flurry.FlurryController.instance.LogEvent("SHOP_CLICK_BUYCOINS", new Dictionary<string, string>(){{"value", item.amount.ToString()}});
							
							// update currency
							BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.cashType].Spend(price);
							BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].Topup(item.amount);
							
							if(purchaseSuccessDelegate != null)
                            {
                                purchaseSuccessDelegate("Success purchase" + item.name);
                            }
						}, purseDictionary);
					}
					else
					{
						MapSceneController.ShowNotEnoughCashPopup(BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[item.cashType].keyID);

						if(purchaseFailDelegate != null)
                        {
                            purchaseFailDelegate("Failed purchase" + item.name);
                        }
                    }
				}, null, true, item.amount.ToString()); 
            }
        }

	}

	/// <summary>
	/// Reads the revive cost for a revive count, reusing the parameter to hold it; an out-of-range
	/// index is logged and the first entry is returned.
	/// </summary>
	public static int GetGemForReviveAmount(int reviveTimes) {
		ReviveDataLoader loader = ReviveDataLoader.Instance();
		try {
			reviveTimes = loader.reviveData[reviveTimes];
			return reviveTimes;
		} catch (IndexOutOfRangeException exc) {
			CrittercismAndroid.LogHandledException(exc);
			return loader.reviveData[0];
		}
	}

	/// <summary>
	/// Returns the catalog dictionary itself, so changes made by callers change what PurchaseItem
	/// sees.
	/// </summary>
	public Dictionary<string, ShopItem> GetShopItemDict()
	{
		return shopItemDict;
	}

	void InitializeShopItems()
	{
		// Clearing first lets this run again, since Dictionary.Add throws on an existing key.
		shopItemDict.Clear();

        string[] ListKeyShop = { "Earth Charm", "Air Charm", "Fire Charm", "Gold 0", "Gold 1", "Gold 2", "Gold 3", "Gold 4", "Gem 0", "Gem 1", "Gem 2", "Gem 3", "Gem 4", "Heart 0", "Heart 1", "Heart Time Reduction" };

        for (int i = 0; i < ListKeyShop.Length; i++)
        {
            SetShopItemFormJsonData(ListKeyShop[i]);
        }
	}

    /// <summary>
    /// Type Gold maps to SoftCash, Gem to HardCash and anything else to RealCash. Keys outside the
    /// listed groups get an empty group id and Section NONE.
    /// </summary>
    public void SetShopItemFormJsonData(string key)
    {
        DataShop daShop = ShopDataLoader.Instance().dataShops[key];

        string _id = string.Empty;
        string _cashType = daShop.type == "Gold" ? "SoftCash" : daShop.type == "Gem" ? "HardCash" : "RealCash";
        float _price = daShop.cost;
        int _amount = daShop.amount;
        string _desc = daShop.description;
        Section _section = ShopData.Section.NONE;

        if (key == "Earth Charm" || key == "Air Charm" || key == "Fire Charm")
        {
            _id = key;
            _section = Section.CHARM;
        }
        else if (key == "Gold 0" || key == "Gold 1" || key == "Gold 2" || key == "Gold 3" || key == "Gold 4")
        {
            _id = "Gold";
            _section = Section.COIN;
            _desc += " Bonus";
        }
        else if (key == "Gem 0" || key == "Gem 1" || key == "Gem 2" || key == "Gem 3" || key == "Gem 4")
        {
            _id = "Gem";
            _section = Section.GEM;
            _desc += " Bonus";
        }
        else if (key == "Heart 0" || key == "Heart 1")
        {
            _id = "Heart";
            _section = Section.HEART;
        }
        else if (key == "Heart Time Reduction")
        {
            _id = "Heart Time Reduction";
            _section = Section.HEART;
        }

        // The key becomes ShopItem.id and the group becomes its name. PurchaseItem relies on this,
        // matching id for product indices and charms, and name for Gold and Heart Time Reduction.
        shopItemDict.Add(key, new ShopItem(key, _id, _cashType, _price, _amount, _desc, _section));
    }

	/// <summary>
	/// Gem keys 0–4 map to products 1–5, hearts to 6–7 and Heart Time Reduction to 8, the same
	/// numbers the purchase handler checks; unlisted keys return -1.
	/// </summary>
	private int GetProductIndexFromKey(string itemKey) {
		switch(itemKey){
		case "Gold Multiplier":	return 0; 
		case "Gem 0" : return 1; 
		case "Gem 1" : return 2; 
		case "Gem 2" : return 3; 
		case "Gem 3" : return 4; 
		case "Gem 4": return 5; 
		case "Heart 0" : return 6; 
		case "Heart 1" : return 7; 
		case "Heart Time Reduction": return 8; 
		default : return -1;
		}
	}

	public class ShopItem
	{
		public string id = string.Empty;
		public string name = string.Empty;
		public string cashType = string.Empty;
		public float price = 0;
		public int amount = 0;
		public string desc = string.Empty;
		public Section section = Section.NONE;

		public ShopItem(string _id, string _name, string _cashType, float _price, int _amount, string _desc, Section _section = Section.NONE)
		{
			id = _id;
			name = _name;
			cashType = _cashType;
			price = _price;
			amount = _amount;
			desc = _desc;
			section = _section;
		}
	}

	public enum Section
	{
		/// <summary>
		/// NONE is -1 so the remaining sections count from 0.
		/// </summary>
		NONE = -1,
		CHARM,
		COIN,
		GEM,
		HEART
	}
}
