/*
 * Opens a popup offering to expand storage for a gem price or, at the maximum, to go to fusion
 * instead. Show opens it through the base popup system at depth 80, writes the price, and chooses
 * the labels and button layout from isMaximum and the over-stacked state. Each button's delegate
 * starts as a copy of the close chain, which is Hide followed by the caller's close delegate, so
 * expand and fuse also close the popup before the caller's action runs. A button with no delegate
 * is deactivated. The static reference is cleared on Hide and on destroy.
 */
using UnityEngine;
 
public class ExpandingSpacePopup : BonUI_PopupContent
{
    private const int PARAM_HIDE_LEFT_BUTTON_POSITION_Y = 999985;
    
    /// <summary>
    /// The normal layout places fusion at (85, -180) and expand at (-85, -180); the maximum layout
    /// centers fusion at (0, -180).
    /// </summary>
    private const int PARAM_RIGHT_BUTTON_POSITION_X = 85;
    
    private const float PARAM_RIGHT_BUTTON_POSITION_Y = -180;

    private const string PARAM_COIN = "ico_coin_01";
    private const string PARAM_GEM = "Shop_win0_4";

    private const string LOCALIZE_NOT_ENOUGH_SPACE_KEY = "Shop_win0_4";
    private const string LOCALIZE_OVER_STACKED_KET = "Shop_win0_4";
    
    public NGUI_Button closeButton;
    
    public NGUI_Button expandButton;
    
    public NGUI_Button fusionButton;
    
    public UILabel notEnoughSpaceDescription;
    
    public UILabel maximumDescription;
    
    public UILabel overstackedDescription;
    
    public UILabel priceDescription;
    
    public UISprite gemSprite;
    
    /// <summary>
    /// Set by Show and read by SetTextureAndValue; cleared by Hide and OnDestroy.
    /// </summary>
    private static ExpandingSpacePopup popup;

    private const int DEPTH_POPUP  = 80;
    private const string PATH_RESOURCE = "Expanding Popup";
    
    public static void Show(int expandingAmount, bool isMaximum, NGUI_Button.ButtonClickedDelegate expandButtonDelegate = null, NGUI_Button.ButtonClickedDelegate fuseButtonDelegate = null, NGUI_Button.ButtonClickedDelegate closeButtonDelegate = null)
    {
        // Base Show call with depth 80, background index 7 and no transition. The cast requires
        // the loaded prefab to carry this component.
        popup = (ExpandingSpacePopup) Show(DEPTH_POPUP, 7, PATH_RESOURCE, true, TransitionType.None);
        popup.transform.localScale = Vector3.one;
        
        popup.SetTextureAndValue(expandingAmount);
        
        if (TeamPreviewPopup.instance != null) {
            TeamPreviewPopup.instance.HideSpriteWarriors();
        }
        
        if (isMaximum)
        {
            popup.gemSprite.enabled = false;
            popup.priceDescription.enabled = false;
            
            popup.maximumDescription.enabled = true;
            popup.notEnoughSpaceDescription.enabled = false;
            
            var rightButtonTransform = popup.fusionButton.transform;
            rightButtonTransform.localPosition = new Vector3(0, PARAM_RIGHT_BUTTON_POSITION_Y, rightButtonTransform.position.z);
            // The expand button is moved far off screen rather than deactivated, since it stays
            // active at the end of Show whenever an expand delegate is given.
            popup.expandButton.transform.Translate(0, PARAM_HIDE_LEFT_BUTTON_POSITION_Y, 0);
        }
        else
        {
            popup.gemSprite.enabled = true;
            popup.priceDescription.enabled = true;
            
            popup.maximumDescription.enabled = false;
            // Exactly one of the over-stacked and not-enough-space labels is enabled here; the
            // maximum branch leaves the over-stacked label as it was.
            popup.overstackedDescription.enabled = CombatDataCenter.instance.IsOverStacked();
            popup.notEnoughSpaceDescription.enabled = !CombatDataCenter.instance.IsOverStacked();
            
            var rightButtonTransform = popup.fusionButton.transform;
            rightButtonTransform.localPosition = new Vector3(PARAM_RIGHT_BUTTON_POSITION_X, PARAM_RIGHT_BUTTON_POSITION_Y, rightButtonTransform.position.z);
            popup.expandButton.transform.localPosition = new Vector3(-PARAM_RIGHT_BUTTON_POSITION_X, PARAM_RIGHT_BUTTON_POSITION_Y, rightButtonTransform.position.z);
        }
        
        // The close chain runs Hide first and then the caller's close delegate. Adding a null
        // delegate leaves the chain unchanged.
        popup.closeButton.buttonClickedDelegate = Hide;
        popup.closeButton.buttonClickedDelegate += closeButtonDelegate;

        if (expandButtonDelegate != null)
        {
            // Delegates are immutable, so this copies the close chain. A click then runs Hide, the
            // close delegate, the team notification update and the caller's expand action, so the
            // notification reads the over-stacked state before expansion.
            popup.expandButton.buttonClickedDelegate = popup.closeButton.buttonClickedDelegate;
            popup.expandButton.buttonClickedDelegate += () =>
            {
                LobbyUIContent.instance.teamNotification.gameObject.SetActive(CombatDataCenter.instance.IsOverStacked());
            };
            popup.expandButton.buttonClickedDelegate += expandButtonDelegate;
        }
        
        // The expand button is active only when an expand action is given, and fusion below
        // follows the same rule.
        popup.expandButton.gameObject.SetActive(expandButtonDelegate != null);
        
        if (fuseButtonDelegate != null)
        {
            popup.fusionButton.buttonClickedDelegate = popup.closeButton.buttonClickedDelegate;
            popup.fusionButton.buttonClickedDelegate += fuseButtonDelegate;
        }
        
        popup.fusionButton.gameObject.SetActive(fuseButtonDelegate != null);
    }
    
    /// <summary>
    /// Writes through the static popup rather than this instance, so Show must assign popup first,
    /// as it does. The sprite is always the gem, whatever the amount.
    /// </summary>
    public void SetTextureAndValue(int expandingAmount)
    {
        popup.priceDescription.text = expandingAmount.ToString();
        popup.gemSprite.spriteName =  PARAM_GEM;
    }
    
    /// <summary>
    /// Restores the team preview warriors, hides the popup at depth 80 through the base class and
    /// drops the static reference.
    /// </summary>
    public static void Hide()
    {
        if (TeamPreviewPopup.instance != null) {
            TeamPreviewPopup.instance.ShowSpriteWarriors();
        }
        
        Hide(DEPTH_POPUP, true, TransitionType.None, null);
        popup = null;
    }
    
    /// <summary>
    /// Clears the static reference when the object is destroyed without going through Hide.
    /// </summary>
    private void OnDestroy()
    {
        popup = null;
    }
}
