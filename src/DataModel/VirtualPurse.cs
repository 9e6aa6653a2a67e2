using System;
using System.Collections.Generic;

/// <summary>
/// The player's currencies (coins, gems, hearts, charms, feathers, ...) keyed by name, saved as
/// one JSON object {key: amount} under the GarnoviaPrefs key "VirtualPurse" (the key the server
/// upload and restore use). Every change is saved at once.
/// </summary>
public class VirtualPurse : BonSinglatonTemplate<VirtualPurse>
{
	public const string PREF_VIRTUAL_PURSE = "VirtualPurse";

	public delegate void CurrencyChangedDelegate(string currencyType, int amount);

	/// <summary>Raised after a currency is spent, with its key and the amount spent.</summary>
	public CurrencyChangedDelegate spendDelegate;
	/// <summary>Raised after a currency is topped up, with its key and the amount added.</summary>
	public CurrencyChangedDelegate topUpDelegate;

	public Dictionary<string, Currency> currencyDict = new Dictionary<string, Currency>();

	// Every key the game reads, with a new player's amount.
	private static readonly string[] CURRENCY_KEYS = {
		"SoftCash", "HardCash", "Hearts", "BonusHearts", "No Refill", "Revive Feathers", "Coin Doubler",
		"Earth Charm", "Air Charm", "Fire Charm", "Water Charm", "gameLanguage"
	};
	private static readonly int[] DEFAULT_AMOUNTS = {
		2000, 10, 5, 0, 0, 0, 0,
		0, 0, 0, 0, 0
	};

	public VirtualPurse()
	{
		ReInitialize();
	}

	/// <summary>
	/// Reads the purse from GarnoviaPrefs again (after a server restore). Existing Currency objects
	/// are updated in place, so references held elsewhere stay valid.
	/// </summary>
	public void ReInitialize()
	{
		Dictionary<string, object> saved = MiniJSON.Json.Deserialize(GarnoviaPrefs.GetString(PREF_VIRTUAL_PURSE, "{}")) as Dictionary<string, object>;
		if (saved == null)
		{
			saved = new Dictionary<string, object>();
		}

		for (int i = 0; i < CURRENCY_KEYS.Length; i++)
		{
			SetLoaded(CURRENCY_KEYS[i], saved.ReadValue(CURRENCY_KEYS[i], DEFAULT_AMOUNTS[i]));
		}
		foreach (KeyValuePair<string, object> item in saved)
		{
			if (Array.IndexOf(CURRENCY_KEYS, item.Key) < 0)
			{
				SetLoaded(item.Key, saved.ReadValue(item.Key, 0));
			}
		}
		// A new player's starting amounts are saved, so the first upload carries them.
		if (!GarnoviaPrefs.HasKey(PREF_VIRTUAL_PURSE))
		{
			Save();
		}
	}

	/// <summary>
	/// A fresh copy {"VirtualPurse": {key: amount}} for the server upload; callers change amounts in
	/// the copy before uploading.
	/// </summary>
	public Dictionary<string, object> GetPrefData()
	{
		return new Dictionary<string, object> { { PREF_VIRTUAL_PURSE, GetAmounts() } };
	}

	private Dictionary<string, object> GetAmounts()
	{
		Dictionary<string, object> amounts = new Dictionary<string, object>();
		foreach (KeyValuePair<string, Currency> item in currencyDict)
		{
			amounts[item.Key] = item.Value.cash;
		}
		return amounts;
	}

	private void Save()
	{
		GarnoviaPrefs.SetString(PREF_VIRTUAL_PURSE, MiniJSON.Json.Serialize(GetAmounts()));
	}

	private void SetLoaded(string key, int amount)
	{
		Currency currency;
		if (!currencyDict.TryGetValue(key, out currency))
		{
			currency = new Currency(this, key);
			currencyDict.Add(key, currency);
		}
		currency.Load(amount);
	}

	public class Currency
	{
		private readonly VirtualPurse _purse;
		private int _cash;

		/// <summary>This currency's key in currencyDict.</summary>
		public readonly string keyID;

		public int cash
		{
			get { return _cash; }
		}

		public Currency(VirtualPurse purse, string keyID)
		{
			_purse = purse;
			this.keyID = keyID;
		}

		internal void Load(int amount)
		{
			_cash = amount;
		}

		public bool CheckIfEnough(int amount)
		{
			return _cash >= amount;
		}

		/// <summary>Spends and saves; spends nothing and returns false when there is not enough.</summary>
		public bool Spend(int amount)
		{
			if (!CheckIfEnough(amount))
			{
				return false;
			}
			_cash -= amount;
			_purse.Save();
			if (_purse.spendDelegate != null)
			{
				_purse.spendDelegate(keyID, amount);
			}
			return true;
		}

		/// <summary>
		/// Adds (a negative amount takes away) and saves. isNotify false skips topUpDelegate, for
		/// changes the listeners should not show (hearts ticking, settings, rewards with their own popup).
		/// </summary>
		public void Topup(int amount, bool isNotify = true)
		{
			_cash += amount;
			_purse.Save();
			if (isNotify && _purse.topUpDelegate != null)
			{
				_purse.topUpDelegate(keyID, amount);
			}
		}

		/// <summary>Sets the amount outright and saves; isNotify as in Topup.</summary>
		public void SetCashInitial(int amount, bool isNotify = true)
		{
			Topup(amount - _cash, isNotify);
		}
	}
}
