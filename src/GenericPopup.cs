/*
 * Opens a shared error or message popup on a caller-chosen channel. Both of its buttons hide that
 * same channel and differ only in the callback they pass on to the hide.
 */
using UnityEngine;

public class GenericPopup : BonUI_PopupContent {

    const int GENERIC_POPUP_DEPTH = 40;

    public NGUI_Button closeButton;
    public NGUI_Button okButton;
    public UILabel detailLabel;

    public static void Show(int channel , string detailText = "" ,BonUI_StandardPopup.CallBackDelegate closeButtonDelegate = null , BonUI_StandardPopup.CallBackDelegate okButtonDelegate = null) {
        GenericPopup popup = (GenericPopup)BonUI_PopupContent.Show(channel , 10, "Generic Popup" , true, TransitionType.None);
        // An empty detail text falls back to the localized generic error description.
        if (detailText == string.Empty) {
            popup.detailLabel.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("GenericError_Popup_Desc");
        } else {
            popup.detailLabel.text = detailText;

        }
        popup.closeButton.buttonClickedDelegate = delegate () {
            // The channel is captured by the delegate, so a later Show on a different channel
            // rebinds these buttons.
            BonUI_PopupContent.Hide(channel , true, TransitionType.None, closeButtonDelegate);
        };

        popup.okButton.buttonClickedDelegate = delegate(){
            BonUI_PopupContent.Hide(channel , true , TransitionType.None , okButtonDelegate);
        };
    }

}
