/*
 * Shows a shared popup with a localized message and yes/no buttons. It loads the prefab from
 * Resources on first use and only reactivates it afterwards. The popup goes under the panel
 * manager at depth 100 when one exists, or otherwise under a named HUD object. Each supplied
 * callback is wrapped so that a click logs an analytics event and hides the popup before the
 * callback runs. Hide only deactivates the object, so later Show calls reuse it.
 */
using System;
using UnityEngine;

public class RetrievingGameDataPopup : GarnoviaMonoBehaviour
{
    private const int TEXT_DOT_AMOUNT = 3;
    private const float ANIM_TEXT_DELAY = 0.33f;
    private const string PATH_RESOURCE = "UI/Popup/RetrievingGameData Popup";
    private const string LOCALIZATION_KEY = "RETRIEVING_DATA_POPUP_DESCRIPTION";
    public UILabel loadingTextLabel;
    public NGUI_Button yesButton;
    public NGUI_Button noButton;
    private static RetrievingGameDataPopup instance;
    public enum PopUpText
    {
        Connecting,
        Saving,
        Failed
    }

    public static void Show(Action yesButtonCallback = null, Action noButtonCallback = null)
    {
        if (instance == null)
        {
            // The loaded prefab must carry this component for the cast and GetComponent to yield
            // an instance.
            instance = (Instantiate(Resources.Load(PATH_RESOURCE)) as GameObject).GetComponent<RetrievingGameDataPopup>();
            UIPanelManager panelManager = UIPanelManager.GetPanelManagerByDepth(100);

            if (panelManager != null)
            {
                panelManager.gameObject.SetActive(true);
                instance.transform.parent = panelManager.transform;
            }
            else
            {
                instance.transform.parent = GameObject.Find("_-100 Panel - HUD").transform;
            }
            instance.transform.localScale = Vector3.one;
        }
        else
        {
            instance.gameObject.SetActive(true);
        }

        instance.loadingTextLabel.text = Language.Get(LOCALIZATION_KEY);

        // Yes button callback register
        if (yesButtonCallback != null)
        {
            // A null callback leaves the button's previous delegate untouched, so a handler set by
            // an earlier Show stays active.
            instance.yesButton.buttonClickedDelegate = () =>
            {
                // Yes hides the popup before logging and No logs before hiding; both run the
                // caller's callback last.
                Hide();

                #region Flurry log

                Flurry.FlurryController.instance.LogEvent("TITLE_CLICK_USEOLDSAVEDATA");

                #endregion

                yesButtonCallback();
            };
        }

        // No button callback register
        if (noButtonCallback != null)
        {
            instance.noButton.buttonClickedDelegate = () =>
            {
                #region Flurry log

                Flurry.FlurryController.instance.LogEvent("TITLE_CLICK_RESETSAVEDATA");

                #endregion
                Hide();
                noButtonCallback();
            };
        }
    }

    /// <summary>
    /// Requires that Show has run at least once, since instance is assigned only there.
    /// </summary>
    public static void Hide()
    {
        instance.gameObject.SetActive(false);
    }
}
