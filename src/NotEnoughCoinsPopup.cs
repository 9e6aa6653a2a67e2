/*
 * Shows a popup at a fixed depth for missing currency or hearts, with a description, optional buy
 * button text that can be localized, and a currency icon. The sprite type string picks both the
 * icon and the static assetType, which prefixes the analytics event names for close and buy
 * clicks. NotEnoughForPurchase maps a shop item's cash type to localization keys and a shop
 * centering point. NotEnoughHeart does the same for hearts and can replace the close handler. Buy
 * callbacks pass the centering point to the caller and then hide the popup.
 */
using UnityEngine;

public class NotEnoughCoinsPopup : BonUI_PopupContent
{
	public delegate void NotEnoughButtonClicked(CenteringShopPoint _cenPoint);
	
 	public NGUI_Button	buyButton;
 	public NGUI_Button	closeButton;
 	public UILabel		descLabel;
    public UILabel		buyButtonLabel;
 	public NGUI_Node	buySprite;
	
	enum AssetType
	{
		GEMS,
		HEARTS,
		COINS
	}
	
	/// <summary>
	/// Static, so it keeps the last type set by GetSpriteNameFromType; an unknown type leaves the
	/// previous value in place.
	/// </summary>
	private static AssetType assetType = AssetType.COINS;
	private static int notEnoughPopupDepth = 70;

	public static void Show(string description, string buttonText, bool isLocalize, string sprite = "", NGUI_Button.ButtonClickedDelegate buttonDelegate = null)
	{
		NotEnoughCoinsPopup content = (NotEnoughCoinsPopup)BonUI_PopupContent.Show(notEnoughPopupDepth, 5, "Not Enough Coins Popup");
		
		// Null or empty button text hides the buy button and skips its label and click handler.
		bool isBuyButtonEmpty = string.IsNullOrEmpty(buttonText);
		if(isBuyButtonEmpty)
		{
			content.buyButton.gameObject.SetActive(false);
		}
		else
		{
			content.buyButton.gameObject.SetActive(true);
		}
		
		if (isLocalize)
		{
			BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(content.descLabel, description, string.Empty);
			
			if(!isBuyButtonEmpty)
			{
				BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(content.buyButtonLabel, buttonText, string.Empty);
			}
		}
		else
		{
			content.descLabel.text		= description;
			if(!isBuyButtonEmpty)
			{
				content.buyButtonLabel.text = buttonText;
			}
		}
			
		// Also sets assetType, which the click handlers below read when they run.
		string spriteName = content.GetSpriteNameFromType(sprite);
		
		content.closeButton.buttonClickedDelegate = () =>
		{
			// Enum name plus suffix, for example "GEMSINSUFFICIENT_CLICK_CLOSE" after a HardCash
			// call.
			Flurry.FlurryController.instance.LogEvent(assetType + "INSUFFICIENT_CLICK_CLOSE");
			BonUI_PopupContent.Hide(notEnoughPopupDepth);
		};
		if(!isBuyButtonEmpty)
		{
			// With no buttonDelegate, the buy button keeps whatever handler it already had.
			if (buttonDelegate != null)
			{
				content.buyButton.buttonClickedDelegate = buttonDelegate;
				content.buyButton.buttonClickedDelegate += ()=>
				{
					Flurry.FlurryController.instance.LogEvent(assetType + "INSUFFICIENT_CLICK_SHOP");
				};
			}
		}
		
		// An unknown type gives an empty name, so the icon is disabled.
		if (!string.IsNullOrEmpty(spriteName))
		{
			content.buySprite.uiSprite.enabled	= true;
			content.buySprite.SpriteName		= spriteName;
		}
		else
		{
			content.buySprite.uiSprite.enabled	= false;
		}
	}

	/// <summary>
	/// Recognizes only "HardCash", "SoftCash" and "Heart"; any other value returns an empty string.
	/// </summary>
	string GetSpriteNameFromType(string type)
	{
		string sprite = string.Empty;

		if (type == "HardCash")
		{
			assetType = AssetType.GEMS;
			sprite = "Shop_win0_4";
		}
		else if (type == "SoftCash")
		{
			assetType = AssetType.COINS;
			sprite = "Shop_win0_6";
		}
		else if (type == "Heart")
		{
			assetType = AssetType.HEARTS;
			sprite = "Shop_win0_5";
		}

		return sprite;
	}
	
	public static void NotEnoughForPurchase(ShopData.ShopItem item, NotEnoughButtonClicked _delegate = null, string message = "")
	{
		string descLocalize = string.Empty;
		string buttonLocalize = string.Empty;
		string cashType = item.cashType;
		CenteringShopPoint notEnoughCentering = CenteringShopPoint.Charm;
		// Only SoftCash and HardCash show a popup; any other cash type returns without showing
		// anything.
		switch(item.cashType)
		{
			case "SoftCash":
				descLocalize = "NotEnoughCoins_Popup_Description_Coins";
				buttonLocalize = "NotEnoughCoins_Popup_Button_Coins";
				notEnoughCentering = CenteringShopPoint.Gold;
				break;
			
			case "HardCash":
				descLocalize = "NotEnoughCoins_Popup_Description_Gems";
				buttonLocalize = "NotEnoughCoins_Popup_Button_Gem";
				notEnoughCentering = CenteringShopPoint.Gem;
				break;
			
			default:
				if (message.Contains("canceled")) { }
				return;	
		}
		
		// cashType is passed as the sprite type, so the icon and the logged assetType match the
		// item's currency.
		Show(descLocalize, buttonLocalize, true, cashType, ()=>
 		{
			if (_delegate != null)
			{
				_delegate(notEnoughCentering);
			}
 			Hide();
 		});
 	}
	
	public static void NotEnoughHeart(NotEnoughButtonClicked _delegate = null, NGUI_Button.ButtonClickedDelegate onCloseButtonClickedDelegate = null)
	{
		NotEnoughCoinsPopup content = (NotEnoughCoinsPopup)BonUI_PopupContent.Show(notEnoughPopupDepth, 5, "Not Enough Coins Popup");
		
		string descLocalize = string.Empty;
		string buttonLocalize = string.Empty;
		CenteringShopPoint notEnoughCentering = CenteringShopPoint.Charm;
		
		descLocalize = "NotEnoughCoins_Popup_Description_Hearts";
		buttonLocalize = "NotEnoughCoins_Popup_Button_Heart";
		notEnoughCentering = CenteringShopPoint.Heart;
		
		Show(descLocalize, buttonLocalize, true, "Heart", ()=>
		{
			if (_delegate != null)
			{
				_delegate(notEnoughCentering);
			}
			Hide();
		});
		
		// Assigned after the Show call above, which sets its own close handler.
		if (onCloseButtonClickedDelegate == null)
		{
			content.closeButton.buttonClickedDelegate = () =>
			{
				BonUI_PopupContent.Hide(notEnoughPopupDepth);
			};
		}
		else
		{
			content.closeButton.buttonClickedDelegate = onCloseButtonClickedDelegate;
		}
	}
	
	public static void Hide()
 	{
		BonUI_PopupContent.Hide(notEnoughPopupDepth);
	}
}
