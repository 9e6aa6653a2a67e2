/*
 * Opens the warrior unlock popup at depth 90 on the popup layer with a pop-in transition. It fills
 * the poster with the type's standing texture, the name with the enum value's text and the
 * description from the localized key. It then wires the OK button to close the popup.
 */
using UnityEngine;

/// <summary>
/// Announces a newly unlocked warrior class with its poster and description. Closing it runs the
/// caller's delegate.
/// </summary>
public class WarriorUnlockPopup : BonUI_PopupContent
{
	private const int DEPTH_POPUP = 90;
	private const string STRING_KEY = "Warrior Unlock Popup";

	public NGUI_Node posterImage;
	public UILabel nameLabel;
	public UILabel descLabel;
	public NGUI_Button okButton;

	public static void Show(WarriorType type, string posterDescKey, NGUI_Button.ButtonClickedDelegate unlockDelegate)
	{
		WarriorUnlockPopup popup = (WarriorUnlockPopup)BonUI_PopupContent.Show(DEPTH_POPUP, UI_LAYER.POPUP, STRING_KEY, true, TransitionType.PopIn);

		popup.posterImage.uiTexture.mainTexture = WarriorContent.GetStandWarriorTexture(type, 1);
		popup.nameLabel.text = type.ToString();
		BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(popup.descLabel, posterDescKey, string.Empty, true);

		popup.okButton.buttonClickedDelegate = delegate
		{
			BonUI_PopupContent.Hide(DEPTH_POPUP, true, TransitionType.PopIn);
			// unlockDelegate may be null, and then the button only closes the popup.
			if (unlockDelegate != null)
			{
				unlockDelegate();
			}
		};
	}
}
