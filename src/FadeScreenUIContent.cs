/*
 * A full-screen colored overlay that fades or flashes by easing its sprite's alpha, enabling a box
 * collider while animating and disabling it when done. Show fetches the shared instance for a
 * channel through UIContent.GetContent.
 */
using UnityEngine;

public class FadeScreenUIContent : UIContent 
{
	public NGUI_Node spriteNode;

	private BoxCollider boxCollider;
	
	public static FadeScreenUIContent Show( int channel )
	{
		return UIContent.GetContent("FadeScreen Content",channel) as FadeScreenUIContent;
	}
	
	/// <summary>
	/// Eases alpha linearly from initAlpha to finalAlpha; with the defaults the color is
	/// default(Color), all zero, rising to alpha 1. The collider goes off and finishDelegate runs
	/// when the easing ends.
	/// </summary>
	public void Fade(Color _color = default(Color), float initAlpha = 0, float finalAlpha = 1f, float duration = 0.5f, ParentEasing.FinishEasingDelegate finishDelegate = null)
	{
		boxCollider.enabled = true;
		
		spriteNode.color = _color;
				
		spriteNode.alphaAction.isClearDelegateAfterFinish = true;
		spriteNode.alphaAction.Easing(initAlpha, finalAlpha, duration, EasingType.LinearTween);
		spriteNode.alphaAction.finishEasingDelegate = delegate() { 
			boxCollider.enabled = false;
			if ( finishDelegate != null )
			{
				finishDelegate();
			}
		};
	}
	
	/// <summary>
	/// Two legs of the given duration each: alpha 0 to 1, then at the peak finishDelegate runs, the
	/// collider is released and alpha eases back to 0, with fullFinishDelegate as the callback for
	/// the end.
	/// </summary>
	public void Flash(Color _color = default(Color), float duration = 0.1f, ParentEasing.FinishEasingDelegate finishDelegate = null, ParentEasing.FinishEasingDelegate fullFinishDelegate = null)
	{
		boxCollider.enabled = true;
		
		spriteNode.color = _color;

		spriteNode.alphaAction.isClearDelegateAfterFinish = false;
		spriteNode.alphaAction.Easing(0, 1f, duration, EasingType.LinearTween);		
		spriteNode.alphaAction.finishEasingDelegate = delegate() { 
			if ( finishDelegate != null )
			{
				finishDelegate();
			}
			
			spriteNode.alphaAction.Easing(1f, 0f, duration, EasingType.LinearTween);
			boxCollider.enabled = false;
			
			spriteNode.alphaAction.finishEasingDelegate = fullFinishDelegate;
		};
	}

	public void StopAndClear()
	{
		spriteNode.alphaAction.StopEasing();
		spriteNode.color = Color.clear;
	}

	private void Initialize()
	{
		spriteNode.color = Color.clear;
		spriteNode.alphaAction.isIgnoreTimeScale = true;

		// Fixed 2048 by 2048 size, regardless of screen resolution.
		spriteNode.uiWidget.width = 2048;
		spriteNode.uiWidget.height = 2048;

		boxCollider = spriteNode.GetComponent<BoxCollider>();
	}
	
	private void Awake()
	{
		Initialize();
	}
}
