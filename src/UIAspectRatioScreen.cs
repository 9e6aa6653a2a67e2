/*
 * On wake, sets the sibling UIRoot's manual height by blending the 9:16 and 3:4 heights according
 * to the screen's aspect ratio. It then enables every UIAnchor and UIStretch beneath it. Without a
 * UIRoot, the component removes itself.
 */
using UnityEngine;
using System;

public class UIAspectRatioScreen : MonoBehaviour
{
	public int aspectHeight3by4 = 700;					// UiRoot.activeHeight for 3:4
	public int aspectHeight9by16 = 980;					// UiRoot.activeHeight for 9:16
	
	private float aspectRatio;
	private UIRoot uiRoot;

	private Action updateAction;
	void Awake()
	{
		// Cache uiRoot
		if(GetComponent<UIRoot>())
			uiRoot = GetComponent<UIRoot>();
		else
		{
			Destroy(this);
			// Stops the rest of Awake from using a missing UIRoot.
			return;
		}
		
		float aspect3by4 = 3f/4f;
		float aspect9by16 = 9f/16f;
		
		// Find ratio
		aspectRatio = (float)Screen.width/(float)Screen.height;
		// Clamping makes screens beyond either ratio use that end's height.
		aspectRatio = Mathf.Clamp(aspectRatio, aspect9by16, aspect3by4);
		
		// Set UIRoot.manualHeight
		uiRoot.manualHeight = Mathf.RoundToInt(Mathf.Lerp(aspectHeight9by16, aspectHeight3by4, ReverseLerp(aspectRatio, aspect9by16, aspect3by4)));
		
		// Update all UIAnchors under this gameObject.
		UIAnchor[] uiAnchors = GetComponentsInChildren<UIAnchor>();
		foreach(UIAnchor anchor in uiAnchors){
			anchor.enabled = true;
		}
		
		// Update all UIStretch under this gameObject.
		UIStretch[] uiStretches = GetComponentsInChildren<UIStretch>();
		foreach(UIStretch stretch in uiStretches){
			stretch.enabled = true; 
		}
	}
	
	/// <summary>
	/// Gives where val lies between min and max as 0 to 1; with defaults, ratio 0.66 yields
	/// (0.66−0.5625)/0.1875 = 0.52, so height becomes 980−0.52×280 ≈ 834.
	/// </summary>
	public static float ReverseLerp(float val, float min, float max)
	{
		float MaxMinDiff 		= max - min;
		float valueMinDiff 		= val - min;
		
		return Mathf.Clamp01(valueMinDiff / MaxMinDiff);
	}
}
