/*
 * Opens the slot-expansion confirm popup at depth 40 with the price shown. Both buttons run the
 * caller's handler, then hide the popup, then log an analytics event.
 */
using UnityEngine;

public class ConfirmExpandSlotPopup : BonUI_PopupContent {
	private const int PARAM_DEPTH = 40;

	public UILabel priceLabel;
	public NGUI_Button expandButton;
	public NGUI_Button closeButton;

	public static void Show(int price, NGUI_Button.ButtonClickedDelegate expandButtonDelegate = null, NGUI_Button.ButtonClickedDelegate closeButtonDelegate = null){
		ConfirmExpandSlotPopup content = BonUI_PopupContent.Show(PARAM_DEPTH, 5, "Widget - Expanding Slot Popup", true, TransitionType.None) as ConfirmExpandSlotPopup;
		content.priceLabel.text = price.ToString();

		// Plain assignment drops handlers left by an earlier Show, so each call's chain starts
		// fresh; += onto a null handler still works.
		content.closeButton.buttonClickedDelegate = closeButtonDelegate;

		content.expandButton.buttonClickedDelegate = expandButtonDelegate;

		content.closeButton.buttonClickedDelegate += Hide;
		content.expandButton.buttonClickedDelegate += Hide;

		content.closeButton.buttonClickedDelegate += delegate{
			Flurry.FlurryController.instance.LogEvent("EXPANDINGPOPUP_CLICK_CLOSE");
		};
		content.expandButton.buttonClickedDelegate += delegate{
			Flurry.FlurryController.instance.LogEvent("EXPANDINGPOPUP_CLICK_EXPAND");
		};
		}

	public static void Hide(){
		BonUI_PopupContent.Hide(PARAM_DEPTH);
	}
}
