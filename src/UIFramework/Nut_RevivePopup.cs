using UnityEngine;

/// <summary>
/// Offer to revive after death, paid with one revive feather or with gems. The popup shows the
/// price (SetCharmAmount) and how many of that currency the player owns. Each button hides the
/// popup first and then runs its delegate, so a delegate may show the popup again.
/// </summary>
public class Nut_RevivePopup : BonUI_PopupContent
{
	private const string STRING_KEY = "Revive Popup";
	private const string FEATHER_CURRENCY = "Revive Feathers";
	private const string GEM_CURRENCY = "HardCash";

	public NGUI_Button reviveButton;
	public NGUI_Button cancelButton;
	public NGUI_Button closeButton;
	public UILabel priceLabel;
	public UILabel ownedAmountLabel;
	public NGUI_Node currencyIcon;
	public string featherSpriteName = string.Empty;
	public string gemSpriteName = "Shop_win0_4";

	/// <summary>
	/// isCancelable false hides the cancel and close buttons (the tutorial run must not end here).
	/// </summary>
	public static Nut_RevivePopup Show(bool isCancelable, NGUI_Button.ButtonClickedDelegate reviveDelegate, NGUI_Button.ButtonClickedDelegate cancelDelegate, NGUI_Button.ButtonClickedDelegate closeDelegate, bool isFeather)
	{
		Nut_RevivePopup popup = (Nut_RevivePopup)BonUI_PopupContent.Show(UI_DEPTH.C, UI_LAYER.POPUP, STRING_KEY, true, TransitionType.PopIn);

		popup.reviveButton.buttonClickedDelegate = HideThen(reviveDelegate);
		popup.cancelButton.buttonClickedDelegate = HideThen(cancelDelegate);
		popup.closeButton.buttonClickedDelegate = HideThen(closeDelegate);
		popup.cancelButton.gameObject.SetActive(isCancelable);
		popup.closeButton.gameObject.SetActive(isCancelable);

		string iconName = isFeather ? popup.featherSpriteName : popup.gemSpriteName;
		if (!string.IsNullOrEmpty(iconName))
		{
			popup.currencyIcon.SpriteName = iconName;
		}
		string currency = isFeather ? FEATHER_CURRENCY : GEM_CURRENCY;
		popup.ownedAmountLabel.text = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[currency].cash.ToString();
		return popup;
	}

	public void SetCharmAmount(int amount)
	{
		priceLabel.text = amount.ToString();
	}

	private static NGUI_Button.ButtonClickedDelegate HideThen(NGUI_Button.ButtonClickedDelegate choice)
	{
		return delegate
		{
			BonUI_PopupContent.Hide(UI_DEPTH.C, true, TransitionType.PopIn);
			if (choice != null)
			{
				choice();
			}
		};
	}
}
