/*
 * Opens and closes the stage preview popup at depth 10. Start wires continue to hide it and then
 * show a further popup at the same depth with an empty name, and wires close to only hide it.
 */
using UnityEngine;

public class StagePreviewPopup : BonUI_PopupContent
{
	public NGUI_Button continueButton;
	public NGUI_Button closeButton;
	
	public static void Show() {
		StagePreviewPopup popup = (StagePreviewPopup)Show(10, 0, "StagePreview Popup", true, TransitionType.None, null);
	}
	
	public static void Hide() {
		Hide(10, true, TransitionType.None, null);
	}
	
	void Start()
	{
		continueButton.buttonClickedDelegate = delegate {
			Hide();
			BonUI_PopupContent.Show(10, 0, string.Empty, false, TransitionType.None, null);
		};
		closeButton.buttonClickedDelegate = delegate {
			Hide();
		};
	}
}
