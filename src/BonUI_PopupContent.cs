/*
 * Base component for popup content, plus static Show and Hide helpers that drive the
 * BonUI_StandardPopup registered under a channel number. Show has the popup display a content
 * prefab by name, starts the IN transition and links the content back to its popup. Hide starts
 * the OUT transition, then hides content and vignette either at once or when the popup reports
 * HIDE. The popup calls the virtual hooks: Reset when content is displayed, OnHide when it is
 * hidden, and FreezeContent or UnFreezeContent on each transition step while content is set.
 */
using UnityEngine;

public partial class BonUI_PopupContent : MonoBehaviour 
{	
	[HideInInspector]
	public BonUI_StandardPopup standardPopup;
	
	private FreezeButtonBehaviour mFreezeButton;
	
	public virtual void Reset()
	{
		
	}
	
	public virtual void OnHide()
	{
		
	}

	public virtual void FreezeContent()
	{
		freezeButton.FreezeButton();
	}

	public virtual void UnFreezeContent()
	{
		freezeButton.UnFreezeButton();
	}
	
	/// <summary>
	/// Created on first access over this object's transform, so content that is never frozen
	/// allocates nothing.
	/// </summary>
	protected FreezeButtonBehaviour freezeButton
	{
		get
		{
			if ( mFreezeButton == null ) mFreezeButton = new FreezeButtonBehaviour(transform);
			return mFreezeButton;
		}
	}

	public static BonUI_PopupContent Show(int channel = 10, int backgroundIndex = 0, string prefabName = "", bool useVignette = false, TransitionType transitionType = TransitionType.PopIn, BonUI_StandardPopup.CallBackDelegate finishTransitionDelegate = null)
	{		
		// This returns null when no popup is registered for the channel, or no content for the
		// prefab name, and callers must check for that.
		if ( BonUI_StandardPopup.standPopupDict(channel) == null ) return null;
		
		BonUI_StandardPopup standardPopup = BonUI_StandardPopup.standPopupDict(channel);
		
		Transform _content = standardPopup.DisplayContent(backgroundIndex, prefabName);
		if ( _content == null ) return null;
		
		if ( useVignette )
		{
			standardPopup.DisplayVignette();
		}

		// A given delegate replaces the popup's finishTransition, which stays on the popup until
		// overwritten; passing null keeps whatever callback an earlier caller set.
		if ( finishTransitionDelegate != null )
		{
			standardPopup.finishTransition = finishTransitionDelegate;
		}
		standardPopup.DoTransition(TransitionState.IN, transitionType);
		
		BonUI_PopupContent contentComponent = _content.GetComponent<BonUI_PopupContent>();
		contentComponent.standardPopup = standardPopup;
		
		return contentComponent;
	}

	public static void Hide(int channel = 10, bool useVignette = false, TransitionType transitionType = TransitionType.PopIn, BonUI_StandardPopup.CallBackDelegate finishTransitionDelegate = null)
	{
		if ( BonUI_StandardPopup.standPopupDict(channel) == null ) return;

		BonUI_StandardPopup standardPopup = BonUI_StandardPopup.standPopupDict(channel);

		if ( finishTransitionDelegate != null )
		{
			standardPopup.finishTransition = finishTransitionDelegate;
		}
		standardPopup.DoTransition(TransitionState.OUT, transitionType);

		// With PopIn the OUT step already resolved to HIDE inside DoTransition, so content can be
		// hidden right away; tweened types reach HIDE only when their easing finishes.
		if ( transitionType == TransitionType.PopIn )
		{
			standardPopup.HideContent();

			if ( useVignette )
			{
				standardPopup.HideVignette();
			}
		}
		else
		{
			// Wraps the caller's delegate so content and vignette go away only once the slide or
			// scale-out ends; it is assigned after the tween has started, and the tween calls back
			// later.
			standardPopup.finishTransition = delegate(TransitionState transitionState) { 
				if ( transitionState == TransitionState.HIDE )
				{
					standardPopup.HideContent();
				
					if ( useVignette )
					{
						standardPopup.HideVignette();
					}

					if ( finishTransitionDelegate != null )
					{
						finishTransitionDelegate(TransitionState.HIDE);
					}
				}
			};
		}
	}
}
