/*
 * Opens the star-gating popup at depth 40 and shows the star count. Close and OK hide it, then run
 * the caller's delegates. Pay hides it, and with at least 5 HardCash it uploads purse data lowered
 * by 5, unlocking the world and saving only when the upload succeeds. Otherwise it opens the shop
 * centered on gems.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarGatingPopup : BonUI_PopupContent
{
	const int GATE_UNLOCK_POPUP_DEPTH = 40;
	const string GATE_UNLOCK_POPUP_STRINGKEY = "World Unlocked Popup";

	public NGUI_Button closeButton;
	public NGUI_Button okButton;
	public NGUI_Button payButton;

	public UILabel starAmount;

	public UILabel header;

	public static void Show(int star, UnlockAbleWorld _world, NGUI_Button.ButtonClickedDelegate closeButtonDelegate = null, NGUI_Button.ButtonClickedDelegate okButtonDelegate = null)
	{
		StarGatingPopup popup = (StarGatingPopup)Show(GATE_UNLOCK_POPUP_DEPTH, 5, GATE_UNLOCK_POPUP_STRINGKEY, true, TransitionType.ScaleUp, null);
		popup.starAmount.text = star.ToString();
		popup.closeButton.buttonClickedDelegate = delegate {
			Hide(GATE_UNLOCK_POPUP_DEPTH, true, TransitionType.None, null);
		};
		// Appended after the hide, so the caller's delegate runs after the popup is closed; a null
		// delegate adds nothing.
		popup.closeButton.buttonClickedDelegate += closeButtonDelegate;
		popup.okButton.buttonClickedDelegate = delegate {
			Hide(GATE_UNLOCK_POPUP_DEPTH, true, TransitionType.None, null);
		};

		bool isGemUpdateMode = false;
		if (_world.Equals(UnlockAbleWorld.Desert))
		{
			isGemUpdateMode = !PlayerData.instance.GetWorldUnlock(UnlockAbleWorld.Desert);
		}
		else if (_world.Equals(UnlockAbleWorld.Tundra))
		{
			isGemUpdateMode = !PlayerData.instance.GetWorldUnlock(UnlockAbleWorld.Tundra);
		}

		popup.payButton.buttonClickedDelegate = delegate {
			Hide(GATE_UNLOCK_POPUP_DEPTH, true, TransitionType.None, null);
			Vector3 iconPosition = popup.okButton.transform.position;

			// Pay Gem
			if (VirtualPurse.instance.currencyDict["HardCash"].CheckIfEnough(5))
			{
				// The reduced HardCash goes only into this upload payload; the cloud unlock and
				// the local save happen in the upload's success callback.
				var tempPrefDict = VirtualPurse.instance.GetPrefData();
				(tempPrefDict["VirtualPurse"] as Dictionary<string, object>)["HardCash"] =
						VirtualPurse.instance.currencyDict["HardCash"].cash - 5;
				RestAPI.Module.RestAPIController.instance.UploadDataWithUI(delegate {
					CloudOverLockWorld.instance.UnlockCloudWithGem(_world);
					PlayerData.instance.SaveDataToPlayerPref();
				}, tempPrefDict);
			}
			else
			{
				ShopContent.ShowShop(CenteringShopPoint.Gem);
			}
		};
		// Same ordering as the close button: hide first, then the caller's delegate.
		popup.okButton.buttonClickedDelegate += okButtonDelegate;
	}

	public override void OnHide ()
	{
		base.OnHide ();
	}
}
