/// <summary>
/// Static helpers open the mini info popup in a given channel, set its detail text and wire its
/// buttons. The close handler hides the popup and hands buttonDelegate to Hide. The yes and no
/// buttons are shown only when given a handler, and they run the close handler before the caller's
/// handler. ShowWithLocailize always localizes the detail text and hides the close button when no
/// closeButtonDelegate is given. It also hides TeamPreviewPopup's sprite warriors while the popup
/// is open, and its close handler shows them again.
/// </summary>
public class MiniInfoPopup : BonUI_PopupContent
{

	public NGUI_Button	closeButton;
	public UILabel		headerLabel;
	public UILabel		detailLabel;
	public NGUI_Button	yesButton;
	public NGUI_Button	noButton;
	public NGUI_Button	escButton;

	public static void Show(int channel, string titleText, string detailText, BonUI_StandardPopup.CallBackDelegate buttonDelegate = null, NGUI_Button.ButtonClickedDelegate yesButtonDelegate = null, NGUI_Button.ButtonClickedDelegate noButtonDelegate = null, bool useLocalize = false, string descValue = "", NGUI_Button.ButtonClickedDelegate escButtonDelegate = null)
	{
		MiniInfoPopup content = (MiniInfoPopup)BonUI_PopupContent.Show(channel, 5, "Mini Info Popup");
		if (useLocalize)
		{
			BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(content.detailLabel, detailText, descValue);
		}
		else
		{
			content.detailLabel.text = detailText;
		}

		content.closeButton.buttonClickedDelegate = ()=>
		{
			BonUI_PopupContent.Hide(channel, true, TransitionType.None, buttonDelegate);
		};

		if (yesButtonDelegate != null)
		{
			// Copying the close handler and then adding with += builds a multicast delegate, so
			// the popup closes before yesButtonDelegate runs.
			content.yesButton.buttonClickedDelegate  = content.closeButton.buttonClickedDelegate;
			content.yesButton.buttonClickedDelegate += yesButtonDelegate;
		}

		content.yesButton.gameObject.SetActive(yesButtonDelegate != null);

		if (noButtonDelegate != null)
		{
			content.noButton.buttonClickedDelegate = content.closeButton.buttonClickedDelegate;
			content.noButton.buttonClickedDelegate += noButtonDelegate;
		}

		content.noButton.gameObject.SetActive(noButtonDelegate != null);

		// Assigned even when null, which replaces any earlier esc handler.
		content.escButton.buttonClickedDelegate = escButtonDelegate;
	}

	public static void ShowWithLocailize(int channel, string titleText, string detailText, BonUI_StandardPopup.CallBackDelegate buttonDelegate = null, NGUI_Button.ButtonClickedDelegate closeButtonDelegate = null, NGUI_Button.ButtonClickedDelegate yesButtonDelegate = null, NGUI_Button.ButtonClickedDelegate noButtonDelegate = null, string descValue = "", NGUI_Button.ButtonClickedDelegate escButtonDelegate = null)
	{
		MiniInfoPopup content = (MiniInfoPopup)BonUI_PopupContent.Show(channel, 11, "Mini Info Popup");
		BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(content.detailLabel, detailText, descValue);

		content.closeButton.buttonClickedDelegate = ()=>
		{
			BonUI_PopupContent.Hide(channel, true, TransitionType.None, buttonDelegate);
			if (TeamPreviewPopup.instance != null)
			{
				TeamPreviewPopup.instance.ShowSpriteWarriors();
			}
		};

		// Only whether closeButtonDelegate is null matters here; the yes and no buttons still use
		// the hide handler above.
		if (closeButtonDelegate == null)
		{
			content.closeButton.gameObject.SetActive(false);
		}

		if (yesButtonDelegate != null)
		{
			content.yesButton.buttonClickedDelegate  = content.closeButton.buttonClickedDelegate;
			content.yesButton.buttonClickedDelegate += yesButtonDelegate;
		}

		content.yesButton.gameObject.SetActive(yesButtonDelegate != null);

		if (noButtonDelegate != null)
		{
			content.noButton.buttonClickedDelegate = content.closeButton.buttonClickedDelegate;
			content.noButton.buttonClickedDelegate += noButtonDelegate;
		}

		content.noButton.gameObject.SetActive(noButtonDelegate != null);

		content.escButton.buttonClickedDelegate = escButtonDelegate;
		
		// Hidden while the popup is shown; the close handler above shows them again.
		if(TeamPreviewPopup.instance != null)
		{
			TeamPreviewPopup.instance.HideSpriteWarriors();
		}
	}
}
