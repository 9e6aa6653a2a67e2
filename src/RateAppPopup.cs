/*
 * Rate-the-app popup shown through the base class at depth 80 and kept in one static reference.
 * Showing it resets the appRateCounter pref to 0. Close stores a rateAppFrequency of 15, Later
 * stores 10, and Rate opens the store page and stores appRated as 1; each button logs its own
 * analytics event and then hides the popup.
 */
using UnityEngine;

public class RateAppPopup : BonUI_PopupContent
{
	private const int DEPTH_POPUP = 80;
	
	private const string PATH_RESOURCE = "RateApp - Popup";

    public UIFont defaultfont;
	
	private static RateAppPopup popup;

	public NGUI_Button closeButton;
    public NGUI_Button rateButton;
    public NGUI_Button laterButton;
	public UILabel titleLabel;
	
	void Start ()
	{
		closeButton.buttonClickedDelegate = delegate {
			Flurry.FlurryController.instance.LogEvent("RATEIT_CLICK_CLOSE");
			PlayerPrefs.SetInt("rateAppFrequency",15);
			Hide ();};

        rateButton.buttonClickedDelegate = delegate
        {
			Flurry.FlurryController.instance.LogEvent("RATEIT_CLICK_RATEIT");
            RateApp();
            Hide();
        };

        laterButton.buttonClickedDelegate = delegate {
			Flurry.FlurryController.instance.LogEvent("RATEIT_CLICK_LATER");
			PlayerPrefs.SetInt("rateAppFrequency",10);
			Hide ();};
	}
	
	public static void Show ()
	{
		popup = (RateAppPopup) Show (DEPTH_POPUP, 5, PATH_RESOURCE, true, TransitionType.None);

        PlayerPrefs.SetInt("appRateCounter", 0);

        // Only English switches the title to defaultfont; other languages keep the prefab's font.
        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            popup.titleLabel.bitmapFont = popup.defaultfont;
        }
	}
	
	private void OnDestroy ()
	{
		popup = null;
	}

    private void RateApp ()
    {
        Application.OpenURL("market://details?id=com.garnovia.RamaRun");
        PlayerPrefs.SetInt("appRated", 1);
    }

	public void Hide ()
	{
		Hide (DEPTH_POPUP, true, TransitionType.None);
		popup = null;
	}
}
