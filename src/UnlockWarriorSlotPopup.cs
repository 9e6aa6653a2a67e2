/*
 * Opens the warrior slot unlock reward popup at a fixed depth and wires its buttons, with the
 * particle object shown only while the popup is open.
 */
using UnityEngine;

public class UnlockWarriorSlotPopup : BonUI_PopupContent 
{
    private static int depth = 40;

	public GameObject particleObject;
    public NGUI_Button closeButton;
    public NGUI_Button okButton;

	public static void Show (NGUI_Button.ButtonClickedDelegate closeButtonDelegate = null, NGUI_Button.ButtonClickedDelegate okButtonDelegate = null)
	{
        UnlockWarriorSlotPopup popup = BonUI_PopupContent.Show(depth, 5, "UnlockReward Popup", true, TransitionType.ScaleUp) as UnlockWarriorSlotPopup;
		// Plain assignment drops handlers left from an earlier Show. Both buttons then hide the
		// popup and run closeButtonDelegate, while okButtonDelegate is added to the ok button
		// only. Adding a null delegate leaves the chain unchanged.
		popup.closeButton.buttonClickedDelegate = () =>
		{
            BonUI_PopupContent.Hide(depth, true);
		};
        popup.okButton.buttonClickedDelegate = () =>
		{
            BonUI_PopupContent.Hide(depth, true);
		};
		popup.particleObject.SetActive(true);
        popup.closeButton.buttonClickedDelegate += closeButtonDelegate;
		popup.okButton.buttonClickedDelegate += closeButtonDelegate;
        if (okButtonDelegate != null)
        {
            popup.okButton.buttonClickedDelegate += okButtonDelegate;
        }
	}

	void Awake()
	{
		particleObject.SetActive(false);
    }

    public override void OnHide()
    {
        base.OnHide();
        particleObject.SetActive(false);
    }
}
