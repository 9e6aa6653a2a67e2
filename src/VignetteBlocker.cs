/*
 * Opens a vignette popup at depth 110 and fades its alpha from 0 up to about 0.45. On Hide it
 * fades back to 0 and closes the popup once that tween finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class VignetteBlocker : BonUI_PopupContent
{
    private const int PARAM_DEPTH = 110;
    private const float MAX_ALPHA_AMOUNT = 0.4509804f;
    public TweenAlpha tweenAlpha;
    private static VignetteBlocker popup;

	public static void Show()
	{
		popup = BonUI_PopupContent.Show(PARAM_DEPTH, 5, "Widget - Vignette blocker", false, TransitionType.None) as VignetteBlocker;
		if (popup.tweenAlpha != null)
		{
			popup.tweenAlpha.from = 0.0f;
			popup.tweenAlpha.to = MAX_ALPHA_AMOUNT;
			// Clearing onFinished keeps a HidePopup left from an earlier Hide from closing the
			// popup when the fade-in ends.
			popup.tweenAlpha.onFinished = new List<EventDelegate>();
			popup.tweenAlpha.enabled = true;
			popup.tweenAlpha.ResetToBeginning();
			popup.tweenAlpha.Play();
		}
	}

	public static void Hide()
	{
		// With no tween assigned, Hide does nothing and the popup stays open.
		if (popup.tweenAlpha != null)
		{
			popup.tweenAlpha.from = MAX_ALPHA_AMOUNT;
			popup.tweenAlpha.to = 0.0f;
			popup.tweenAlpha.SetOnFinished(HidePopup);
			popup.tweenAlpha.enabled = true;
			popup.tweenAlpha.ResetToBeginning();
			popup.tweenAlpha.Play();
		}
	}

	public static void HidePopup()
	{
		BonUI_PopupContent.Hide(PARAM_DEPTH, false, TransitionType.None);
	}
}
