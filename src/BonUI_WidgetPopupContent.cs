/*
 * Base component for popup content. It holds a back-reference to the owning BonUI_WidgetPopup,
 * Reset and OnHide hooks, and freeze control through a lazily built FreezeButtonBehaviour. Its
 * static Show and Hide find a popup by channel and drive that popup's DisplayContent, vignette and
 * DoTransition.
 */
using UnityEngine;
public class BonUI_WidgetPopupContent : MonoBehaviour
{
	/// <summary>
	/// Set by BonUI_WidgetPopup.DisplayContent each time this content is displayed.
	/// </summary>
	[HideInInspector]
        public BonUI_WidgetPopup widgetPopup;

    /// <summary>
    /// Called by DisplayContent after the content is activated; empty here so subclasses can
    /// override it.
    /// </summary>
    public virtual void Reset()
    {
    }

    /// <summary>
    /// Called by HideContent before the content is deactivated.
    /// </summary>
    public virtual void OnHide()
    {
    }

	private FreezeButtonBehaviour mFreezeButton;
	/// <summary>
	/// DoTransition freezes content in every state except SHOW and unfreezes it on SHOW.
	/// </summary>
	public virtual void FreezeContent()
	{
		freezeButton.FreezeButton();
	}
	public virtual void UnFreezeContent()
	{
		freezeButton.UnFreezeButton();
	}

	/// <summary>
	/// Built around this transform on first use and reused afterward.
	/// </summary>
	protected FreezeButtonBehaviour freezeButton
        {
            get
            {
                if (mFreezeButton == null)
                {
                    mFreezeButton = new FreezeButtonBehaviour(transform);
                }

                return mFreezeButton;
            }
        }

    #region static functions

    /// <summary>
    /// Shows prefabName on the popup registered under channel and returns its content component.
    /// The callback is set before DoTransition because with TransitionType.None the popup reaches
    /// SHOW and fires finishTransition inside that call. When no delegate is passed, the popup's
    /// existing callback is kept.
    /// </summary>
    public static BonUI_WidgetPopupContent Show(
        int channel = 10,
        int backgroundIndex = 0,
        string prefabName = "",
        bool useVignette = false,
        TransitionType transitionType = TransitionType.None,

        BonUI_WidgetPopup.CallBackDelegate finishTransitionDelegate = null)
    {
        if (BonUI_WidgetPopup.standWidgetPopupDict(channel) == null)
        {
            return null;
        }

        BonUI_WidgetPopup standardPopup = BonUI_WidgetPopup.standWidgetPopupDict(channel);
        Transform tmpContent = standardPopup.DisplayContent(backgroundIndex, prefabName);
        if (useVignette)
        {
            standardPopup.DisplayVignette();
        }

        if (finishTransitionDelegate != null)
        {
            standardPopup.finishTransition = finishTransitionDelegate;
        }

        standardPopup.DoTransition(TransitionState.IN, transitionType);

        // DisplayContent already added this component through contentPopupComponent, so
        // GetComponent finds it.
        return tmpContent.GetComponent <BonUI_WidgetPopupContent>();
    }

    /// <summary>
    /// Hides the popup registered under channel. With None, DoTransition reaches HIDE
    /// synchronously, so the caller's delegate runs before HideContent.
    /// </summary>
    public static void Hide(
        int channel = 10,
        bool useVignette = false,
        TransitionType transitionType = TransitionType.None,

        BonUI_WidgetPopup.CallBackDelegate finishTransitionDelegate = null)
    {
        if (BonUI_WidgetPopup.standWidgetPopupDict(channel) == null)
        {
            return;
        }

        BonUI_WidgetPopup standardPopup = BonUI_WidgetPopup.standWidgetPopupDict(channel);
        if (finishTransitionDelegate != null)
        {
            standardPopup.finishTransition = finishTransitionDelegate;
        }

        standardPopup.DoTransition(TransitionState.OUT, transitionType);
        if (transitionType == TransitionType.None)
        {
            standardPopup.HideContent();
            if (useVignette)
            {
                standardPopup.HideVignette();
            }
        }
        else
        {
            // For tweened types this wrapper replaces the delegate set above; once HIDE is reached
            // it hides the content, optionally the vignette, and then calls the caller's delegate.
            standardPopup.finishTransition = delegate(TransitionState transitionState)
            {
                if (transitionState == TransitionState.HIDE)
                {
                    standardPopup.HideContent();
                    if (useVignette)
                    {
                        standardPopup.HideVignette();
                    }

                    if (finishTransitionDelegate != null)
                    {
                        finishTransitionDelegate(TransitionState.HIDE);
                    }
                }
            };
        }
    }

    #endregion
}
