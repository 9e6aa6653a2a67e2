/*
 * The static Show opens this popup from its resource path through the base class at depth 80,
 * keeps one static reference and, for English, swaps in the default title font. The close button
 * calls Hide, and both Hide and OnDestroy clear the static reference.
 */
using UnityEngine;

public class MasterTeamCounterPopup : BonUI_PopupContent
{
	private const int DEPTH_POPUP = 80;
	
	private const string PATH_RESOURCE = "MasterTeamCounter - Popup";

    public UIFont defaultfont;
	
	private static MasterTeamCounterPopup popup;

	public NGUI_Button closeButton;
	public UILabel titleLabel;
	
	void Start ()
	{
		closeButton.buttonClickedDelegate = delegate {Hide ();};
	}
	
	public static void Show ()
	{
		popup = (MasterTeamCounterPopup) Show (DEPTH_POPUP, 5, PATH_RESOURCE, true, TransitionType.None);

        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            popup.titleLabel.bitmapFont = popup.defaultfont;
        }
	}
	
	private void OnDestroy ()
	{
		popup = null;
	}
	public void Hide ()
	{
		Hide (DEPTH_POPUP, true, TransitionType.None);
		popup = null;
	}
}
