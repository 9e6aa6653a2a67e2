/*
 * Shows a single data sync status popup with two views: a connecting view whose text gains
 * trailing dots over time, and a failed view with a retry button. Show loads the popup from
 * Resources on its first call and parents it under the depth 100 panel, or under a HUD object
 * found by name. Later calls only reactivate the same instance, and every call then sets the retry
 * state, the dot animation and the text. The base text is kept in a static field so the animation
 * coroutine can rebuild both labels on each tick. Hide only deactivates the instance, and both
 * Show and Hide hide or restore the team preview warriors.
 */
using System.Collections;
using UnityEngine;
using System;

public class DataCenterConnectionPopup : GarnoviaMonoBehaviour
{
    public enum PopUpText
    {
        Connecting,
        Saving,
        Failed,
    }
    
    /// <summary>
    /// The dot counter cycles from 0 to this value, so the text shows at most three dots.
    /// </summary>
    private const int TEXT_DOT_AMOUNT = 3;
    /// <summary>
    /// Seconds between dot steps, so one cycle of the four states takes about 1.32 seconds.
    /// </summary>
    private const float ANIM_TEXT_DELAY = 0.33f;
    private const string PATH_RESOURCE = "UI/Popup/DataCenterConnection Popup";
    
    private const string LOCALIZATION_KEY_CONNECTING = "POPUP_LOADING_SYNC_DATA";
    private const string LOCALIZATION_KEY_COMPLETE = "POPUP_COMPLETE_SYNC_DATA";
    private const string LOCALIZATION_KEY_FAILED = "POPUP_FAILED_SYNC_DATA";
    
    public UILabel loadingTextLabel;
    public UILabel failedTextLabel;
    public Collider retryButtonCollider;
    public NGUI_Button retryButton;
    public GameObject retryButtonObject;
    public Transform connectingGUI;
    public Transform failedConnectionGUI;
    
    /// <summary>
    /// The one shared popup: Show creates it once and reuses it, and nothing here destroys it or
    /// sets it back to null.
    /// </summary>
    private static DataCenterConnectionPopup instance;
    
    /// <summary>
    /// Localized text without dots, shared by SetTextStatus and the coroutine, which appends the
    /// dots on each tick.
    /// </summary>
    private static string shownText;
    
    /// <summary>
    /// isRetry true selects the failed view with the retry button, and false selects the connecting
    /// view with the dot animation. A null callback leaves any earlier retry delegate on the button
    /// unchanged.
    /// </summary>
    public static void Show(PopUpText shownText, bool isRetry, Action retryButtonCallback = null)
    {
        if (TeamPreviewPopup.instance != null) {
            TeamPreviewPopup.instance.HideSpriteWarriors();
        }
        
        if (instance == null)
        {
            instance = ((GameObject) Instantiate(Resources.Load(PATH_RESOURCE))).GetComponent<DataCenterConnectionPopup>();
            
            // The depth 100 panel is activated before the popup is parented to it, so the popup is
            // not placed under an inactive panel.
            var targetPanel = UIPanelManager.GetPanelManagerByDepth(100);
            if (targetPanel != null)
            {
                targetPanel.gameObject.SetActive(true);
                instance.transform.parent = targetPanel.transform;
            }
            else
            {
                instance.transform.parent = GameObject.Find("_-100 Panel - HUD").transform;
            }
            
            // Setting transform.parent keeps the world scale, so the local scale is set back to
            // one after reparenting.
            instance.transform.localScale = Vector3.one;
        }
        else
        {
            instance.gameObject.SetActive(true);
        }
        
        // The views are switched first and the text is set last, so the labels are already filled
        // when the popup appears.
        ToggleRetryButton(isRetry);
        instance.ToggleLoadingAnimation(!isRetry);
        SetTextStatus(shownText);
        
        if (retryButtonCallback != null)
        {
            // On a click the failed view is set again with the retry button enabled and the
            // animation stopped, and only then does the caller's retry action run.
            instance.retryButton.buttonClickedDelegate = () =>
            {
                Flurry.FlurryController.instance.LogEvent("CONNECTION_CLICK_RETRY");
                ToggleRetryButton(true);
                
                retryButtonCallback();
            };
        }
    }
    
    /// <summary>
    /// Both labels are first reset to left alignment at x 0 with the connecting text. Saving then
    /// swaps in the complete text and moves both labels to x 50, and Failed swaps in the failed
    /// text and centers them. Connecting keeps the reset values.
    /// </summary>
    private static void SetTextStatus(PopUpText textEnum)
    {
        shownText = Language.Get(LOCALIZATION_KEY_CONNECTING);
        
        instance.failedTextLabel.alignment = NGUIText.Alignment.Left;
        instance.loadingTextLabel.alignment = NGUIText.Alignment.Left;
        // Only the x coordinate is replaced; y and z are copied from the current position.
        instance.loadingTextLabel.transform.localPosition = new Vector3(0, instance.loadingTextLabel.transform.localPosition.y, instance.loadingTextLabel.transform.localPosition.z);
        instance.failedTextLabel.transform.localPosition = new Vector3(0, instance.failedTextLabel.transform.localPosition.y, instance.failedTextLabel.transform.localPosition.z);
        
        switch (textEnum)
        {
            case PopUpText.Saving:
                shownText = Language.Get(LOCALIZATION_KEY_COMPLETE);
                instance.loadingTextLabel.alignment = NGUIText.Alignment.Left;
                instance.loadingTextLabel.transform.localPosition = new Vector3(50, instance.loadingTextLabel.transform.localPosition.y, instance.loadingTextLabel.transform.localPosition.z);
                instance.failedTextLabel.alignment = NGUIText.Alignment.Left;
                instance.failedTextLabel.transform.localPosition = new Vector3(50, instance.failedTextLabel.transform.localPosition.y, instance.failedTextLabel.transform.localPosition.z);
                break;
            case PopUpText.Failed:
                shownText = Language.Get(LOCALIZATION_KEY_FAILED);
                instance.loadingTextLabel.alignment = NGUIText.Alignment.Center;
                instance.failedTextLabel.alignment = NGUIText.Alignment.Center;
                break;
        }
        
        // Both labels are written at once so they are right before the first tick, which then
        // overwrites them with dots appended.
        instance.loadingTextLabel.text = shownText;
        instance.failedTextLabel.text = shownText;
    }
    
    /// <summary>
    /// flag true enables the retry button component, object and collider, stops the dots and shows
    /// the failed view; false does the reverse and shows the connecting view.
    /// </summary>
    private static void ToggleRetryButton(bool flag)
    {
        instance.retryButton.enabled = flag;
        instance.retryButtonObject.SetActive(flag);
        instance.retryButtonCollider.enabled = flag;
        
        instance.ToggleLoadingAnimation(!flag);
        
        instance.connectingGUI.gameObject.SetActive(!flag);
        instance.failedConnectionGUI.gameObject.SetActive(flag);
    }
    
    /// <summary>
    /// The coroutine is started by name because StopCoroutine with a string only stops coroutines
    /// that were started by that same name.
    /// </summary>
    private void ToggleLoadingAnimation(bool flag)
    {
        if (flag)
        {
            StartCoroutine("LoadingTextAnim");
        }
        else
        {
            StopCoroutine("LoadingTextAnim");
        }
    }
    
    /// <summary>
    /// The popup is deactivated but kept for reuse, and nothing happens to it if it was never
    /// created.
    /// </summary>
    public static void Hide()
    {
        if (TeamPreviewPopup.instance != null) {
            TeamPreviewPopup.instance.ShowSpriteWarriors();
        }
        
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Counter values 0, 1, 2 and 3 give no dots, ".", ".." and "...", and the increment after 3
    /// gives 4, which is above the limit and resets to 0. With text X the labels read "X ", "X .",
    /// "X .." and "X ...", with a space even when there are no dots. The loop runs until it is
    /// stopped by name or the object is deactivated.
    /// </summary>
    private IEnumerator LoadingTextAnim()
    {
        int counter = 0;
        while(true)
        {
            var dots = string.Empty;

            if (counter == 0) dots = string.Empty;
            if (counter == 1) dots = ".";
            if (counter == 2) dots = "..";
            if (counter == 3) dots = "...";
            
            counter++;
            if (counter > TEXT_DOT_AMOUNT)
            {
                counter = 0;
            }
            
            loadingTextLabel.text = shownText + " " + dots;
            failedTextLabel.text = shownText + " " + dots;
            
            yield return new WaitForSeconds(ANIM_TEXT_DELAY);
        }
    }
}
