using UnityEngine;

public class ConfirmSellPopup : UIContent {
	public const int PARAM_UI_DEPTH = 95;

	public const string STRING_KEY = "Confirm Sell Popup";

	public UILabel detailLabel;
	public NGUI_Button yesButton;
	public NGUI_Button closeButton;

	private static ConfirmSellPopup popup;
	
	public static void Show(int channel, NGUI_Button.ButtonClickedDelegate closeButtonDelegate = null, NGUI_Button.ButtonClickedDelegate yesButtonDelegate = null){
		// The popup is fetched once and cached; later calls only reactivate it.
		if(popup == null)
		{
			popup = UIContent.GetContent(STRING_KEY, channel) as ConfirmSellPopup;
			popup.transform.parent = popup.transform;
			popup.transform.localScale = Vector3.one;	
		}else{
			popup.gameObject.SetActive(true);
		}

		// Assigning Hide first clears handlers from earlier calls before the close delegate is
		// appended.
		popup.closeButton.buttonClickedDelegate = Hide;
		popup.closeButton.buttonClickedDelegate += closeButtonDelegate;
		// Yes copies the close chain, so it hides and runs the close delegate before its own
		// delegate; the copy also drops handlers from earlier calls.
		popup.yesButton.buttonClickedDelegate = popup.closeButton.buttonClickedDelegate;
		if(yesButtonDelegate != null)
		{
			popup.yesButton.buttonClickedDelegate += yesButtonDelegate;
		}
	}
	
	public static void Hide(){
		popup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clearing the cache makes the next Show fetch the content again instead of using a destroyed
	/// object.
	/// </summary>
	void OnDestroy(){
		popup = null;
	}
}
