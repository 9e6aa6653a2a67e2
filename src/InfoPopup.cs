/*
 * Shows a single reusable info dialog with optional yes and no buttons. The first Show
 * instantiates it from Resources and parents it under a HUD panel; later calls reactivate the
 * cached instance. Yes and no run the close delegate first and then their own, so any answer also
 * performs the close action. OnDestroy clears the cache so the next Show builds a new one.
 */
using System;
using UnityEngine;

public class InfoPopup : UIContent {

    /// <summary>
    /// Used both as the content depth for the panel lookup and as the horizontal button offset.
    /// </summary>
    private const int PARAM_BUTTON_X_POSITION = 85;
    private const string PATH_RESOURCE = "UI/Popup/Info Popup";

    public NGUI_Button closeButton;
    public UILabel headerLabel;
    public UILabel detailLabel;
    public NGUI_Button yesButton;
    public NGUI_Button noButton;
    public NGUI_Button escButton;

    static InfoPopup popup;

    public static void Show(int channel , string titleText, string detailText, NGUI_Button.ButtonClickedDelegate buttonDelegate = null, NGUI_Button.ButtonClickedDelegate yesButtonDelegate = null, NGUI_Button.ButtonClickedDelegate noButtonDelegate = null, bool useLocalize = false, string descValue = "", NGUI_Button.ButtonClickedDelegate escButtonDelegate = null) {
        if (popup == null ) {
            popup = (UnityEngine.Object.Instantiate(Resources.Load(PATH_RESOURCE), Vector3.zero, Quaternion.identity) as GameObject).GetComponent<InfoPopup>();

            InfoPopup statusBar = UIContent.GetContent("CoinsAndCash Status Bar", PARAM_BUTTON_X_POSITION) as InfoPopup;
            // Looks up the panel by name, here "_-85 Panel - HUD".
            popup.transform.parent = GameObject.Find(string.Format("_-{0} Panel - HUD", PARAM_BUTTON_X_POSITION)).transform;
            popup.transform.localScale = Vector3.one;
        } else {
            popup.gameObject.SetActive(true);
        }

        // With useLocalize, detailText is a localization key and descValue fills its placeholder;
        // an empty text is shown as is.
        if (useLocalize && !string.IsNullOrEmpty(detailText)) {
            BonMonoSinglaton<Nut_StringLocalize>.instance.LocalizingText(popup.detailLabel, detailText, descValue);
        } else {
            popup.detailLabel.text = detailText;

        }

        popup.closeButton.buttonClickedDelegate = buttonDelegate;

        if (yesButtonDelegate != null) {
            // Copies the close delegate and then appends the yes action, so they run in that
            // order.
            popup.yesButton.buttonClickedDelegate = popup.closeButton.buttonClickedDelegate;
            popup.yesButton.buttonClickedDelegate += yesButtonDelegate;

        }
        // Buttons without a delegate are hidden; their previous delegate is left attached but
        // cannot be tapped.
        popup.yesButton.gameObject.SetActive(!(yesButtonDelegate == null));

        if (noButtonDelegate != null) {

            popup.noButton.buttonClickedDelegate = popup.closeButton.buttonClickedDelegate;
            popup.noButton.buttonClickedDelegate += noButtonDelegate;
        }
        popup.noButton.gameObject.SetActive(!(noButtonDelegate == null));

        popup.escButton.buttonClickedDelegate = escButtonDelegate;

        Transform yesButtonTrans = popup.yesButton.transform;
        // With both buttons, yes sits at x -85 and no at x +85 on the yes button's row; with only
        // yes, it is centred.
        if (noButtonDelegate != null) {
            Transform noButtonTrans = popup.noButton.transform;
            yesButtonTrans.localPosition = new Vector3(-PARAM_BUTTON_X_POSITION, yesButtonTrans.localPosition.y, yesButtonTrans.localPosition.z);
            noButtonTrans.localPosition = new Vector3(PARAM_BUTTON_X_POSITION, yesButtonTrans.localPosition.y, yesButtonTrans.localPosition.z);
        } else {
            yesButtonTrans.localPosition = new Vector3(0f, yesButtonTrans.localPosition.y, yesButtonTrans.localPosition.z);
        }
    }

    public static void Hide() {
        popup.gameObject.SetActive(false);
    }

    void OnDestroy() {
        // Drops the static reference so Show does not touch a destroyed object.
        popup = null;
    }
}
