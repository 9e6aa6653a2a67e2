/*
 * Status bar that shows coin and gem totals from the virtual purse. Awake caches the purse and the
 * static controller, and Start then subscribes to the purse's spend and top-up delegates, so each
 * change redraws the matching label. The two plus buttons, when isActiveButton allows them, open
 * or recenter the shop; opening it hides the heart bar and queues its return in the UI history.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinsAndCashStatusBar : UIContent
{
	public const string STRING_KEY = "CoinsAndCash Status Bar";

	public const int COINANDCASH_DEPTH = 15;

	const float sizeDiff = 20f;
	const float originSize = 210f;
	private const int sizeText = 7;

	[HideInInspector]
	public bool isActiveButton = false;

	public static CoinsAndCashStatusBar controller;

	public NGUI_Button pauseButton;
	public UILabel[] amountLabels;
	public NGUI_Button[] plusButtons;
	public UILabel lvlLabel;
	public GameObject groupLevel;

	private VirtualPurse virtualPurse;

	public void Start()
	{
		SetupDelegate();
	}
	
	public static CoinsAndCashStatusBar Show()
	{
		CoinsAndCashStatusBar content = UIContent.GetContent(STRING_KEY, COINANDCASH_DEPTH) as CoinsAndCashStatusBar;
		
		content.gameObject.SetActive(true);
		
		return content;
	}

	public static void Hide()
	{
		CoinsAndCashStatusBar content = UIContent.GetContent(STRING_KEY, COINANDCASH_DEPTH) as CoinsAndCashStatusBar;
		
		content.gameObject.SetActive(false);
	}


	public void SetLevel(int level)
	{
		// Shows one more than the given value: level 0 displays as 1.
		int _lvl = level + 1;
		lvlLabel.text = _lvl.ToString();
	}

	public int GetCoins()
	{
		// Reads the value back from the label with commas stripped, so "12,345" becomes 12345;
		// AddCoins builds on this displayed value, not on the purse.
		int _coins = int.Parse(amountLabels[0].text.Replace(",", string.Empty));
		return _coins;
	}

	public void AddCoins(int amount)
	{
		amountLabels[0].text = Bon_Utility.GetCommaTextFromNumber(GetCoins() + amount);

	}

	public void SetCoins(int amount)
	{
		amountLabels[0].text = Bon_Utility.GetCommaTextFromNumber(amount);
	}

	public void SetGems(int amount)
	{
		amountLabels[1].text = Bon_Utility.GetCommaTextFromNumber(amount);
	}

	private float GetSizeByLength(int length)
	{
		int amount = length - sizeText;
		float minus = amount * sizeDiff;
		float size = originSize - minus;

		return size;
	}

	public void UpdateCoinsUI()
	{
		if (this.virtualPurse.currencyDict.ContainsKey("SoftCash"))
		{
			this.SetCoins( this.virtualPurse.currencyDict["SoftCash"].cash);
		}
		else
		{
			// Fallbacks when the purse has no entry: 3000 coins here and 6 gems in UpdatePearlUI.
			this.SetCoins(3000);
		}
	}

	public void UpdatePearlUI()
	{
		if (this.virtualPurse.currencyDict.ContainsKey("HardCash"))
		{
			this.SetGems(this.virtualPurse.currencyDict["HardCash"].cash);
		}
		else
		{
			this.SetGems(6);
		}
	}

	void Awake()
	{
		controller = this;

		// Must be cached here because SetupDelegate, called from Start, and both Update methods
		// dereference it.
		virtualPurse = BonSinglatonTemplate<VirtualPurse>.instance;
	}

	private void SetupDelegate()
	{
		// Both purse delegates handle the two currencies the same way; any other currency type is
		// ignored by this bar.
		this.virtualPurse.spendDelegate += delegate(string currencyType, int amount) 
		{
			if( currencyType == "SoftCash" )
			{
				UpdateCoinsUI();
			}
			
			if( currencyType == "HardCash")
			{
				UpdatePearlUI();
			}
		};

		this.virtualPurse.topUpDelegate += delegate(string currencyType, int amount) 
		{
			if( currencyType == "SoftCash" )
			{
				UpdateCoinsUI();
			}
			
			if( currencyType == "HardCash" )
			{
				UpdatePearlUI();
			}
		};
		// button clicked delegate

		plusButtons[0].buttonClickedDelegate = delegate() 
		{
			// Plus buttons do nothing until isActiveButton is set, and it defaults to false.
			if(isActiveButton == false)
			{
				return;
			}

			OpenShopByPlusButton(CenteringShopPoint.Gold );
		};

		plusButtons[1].buttonClickedDelegate = delegate() 
		{
			if(isActiveButton == false)
			{
				return;
			}

			OpenShopByPlusButton(CenteringShopPoint.Gem );

		};	
		
	}

	private void OpenShopByPlusButton(CenteringShopPoint _centerPoint)
	{
		// When the shop is already open, only its scroll target changes; no analytics event is
		// logged and no history entry is added.
		if(ShopContent.GetIsShopIsShowing() == true)
		{
			ShopContent.CenteringShop(_centerPoint );
			return;
		}

		if( _centerPoint != CenteringShopPoint.Empty && _centerPoint != CenteringShopPoint.Heart)
		{
			// Logged for any point except Empty and Heart; Gold reports coins, Gem reports gems,
			// and any other point reports charms.
			Flurry.FlurryController.instance.LogEvent("PARAM_MAP_CLICK_PLUS", new Dictionary<string, string>() {
				{"Type", _centerPoint.Equals(CenteringShopPoint.Gold)?("coins"):_centerPoint.Equals(CenteringShopPoint.Gem)?("gems"):("charms")
				}
			});
		}

		// Captured before hiding, so the history callback knows whether to bring the heart bar
		// back when that entry runs.
		bool isHeartBarShowed = HeartBarContent.instance.gameObject.activeInHierarchy;

		if(isHeartBarShowed == true)
		{
			HeartBarContent.Hide();
		}

		ShopContent.ShowShop(_centerPoint, null, null);

		BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(()=>{

			if(isHeartBarShowed == true)
			{
				HeartBarContent.Show();
			}

		});
	}

}
