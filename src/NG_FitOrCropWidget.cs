/*
 * Resizes UIWidgets for the current screen aspect, starting from a 500x800 design resolution, then
 * removes itself so the resize happens once. It can act on its own widget only or on every widget
 * in its hierarchy, and width and height updates can be turned off separately.
 */
using UnityEngine;

public class NG_FitOrCropWidget : MonoBehaviour {

	public static Vector2 nativeResolution = new Vector2(500, 800);
	
	public bool				applyToChildren;
	
	public bool				applyWidth	= true;
	public bool				applyHeight	= true;

	void Start () {
		Execute();
	}
	
	public void Execute(){
		if(applyToChildren == false){
			ReScale(transform);
		}
		else{
			
			// GetComponentsInChildren includes this transform itself, so the root widget is
			// resized along with its children.
			Transform[] transforms	= GetComponentsInChildren<Transform>();
			
			for(int i=0;i<transforms.Length;i++){
				ReScale(transforms[i]);
			}
		}
		
		// The component removes itself after one pass, so calling Execute again from outside is
		// not possible afterwards.
		DestroyImmediate(this);
	}
	
	void ReScale(Transform tran){
		
		UIWidget uiWidget = tran.GetComponent<UIWidget>();
		
		if(uiWidget == null)
			return;
		

		Vector2 baseResolution = nativeResolution;
		
		// Keeps the 800 design height and takes the width from the screen aspect: on a 1080x1920
		// screen, baseResolution.x = 800*1080/1920 = 450.
		baseResolution.x		= nativeResolution.y * Screen.width / Screen.height;
		
		float ratio				= uiWidget.width / nativeResolution.x;
		
		Vector2 newWidgetSize 	= Vector2.zero;
		
		newWidgetSize.x			= baseResolution.x * ratio;
		
		// Height follows the new width at the widget's own aspect: a 500x300 widget has ratio 1
		// there, becomes 450 wide and 300*450/500 = 270 high.
		newWidgetSize.y			= uiWidget.height * newWidgetSize.x / uiWidget.width;
		
		
		if(applyWidth)
			uiWidget.width 	= Mathf.RoundToInt(newWidgetSize.x);
		
		if(applyHeight)
			uiWidget.height = Mathf.RoundToInt(newWidgetSize.y);
		
	}
}
