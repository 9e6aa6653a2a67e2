/*
 * Wraps an NGUI clickable object, turning NGUI's OnClick and OnHover messages into optional
 * delegate calls. A BoxCollider is required because NGUI delivers these messages to colliders.
 * Clicks are dropped while the ads controller blocks buttons, or while tutorial lock mode is on
 * and this object is not the one button the tutorial allows.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class NGUI_Button : MonoBehaviour {

	public ButtonClickedDelegate buttonClickedDelegate;
	public delegate void ButtonClickedDelegate();
    public OnHoverDelegate onHoverDelegate;
    public delegate void OnHoverDelegate(bool isOver);

	public bool scaleEffect = true;
	
	
	void Awake(){
	
        // scaleEffect is read in Awake, so it only matters if it is set on the prefab or in the
        // inspector before the object wakes.
        if (scaleEffect)
			AddScaleEffect();
	}
	
	void OnClick(){	
		if(AdsController.instance != null && !AdsController.instance.canClickButtons)
			return;
		
		// The button name is compared by exact string, so renaming the GameObject breaks the
		// tutorial exception.
		if(Tutorial.TutorialModuleManager.lockNguiButtonMode && !name.Equals(Tutorial.TutorialModuleManager.exceptedButtonName))
			return;
				
		if(buttonClickedDelegate != null)
			buttonClickedDelegate();
	}

    void OnHover(bool isOVer){
        if (onHoverDelegate != null)
            onHoverDelegate(isOVer);
    }
	
	void AddScaleEffect(){
		UIButtonScale buttonScale = (UIButtonScale)gameObject.AddComponent("UIButtonScale");
		// A hover scale of one leaves the size unchanged on hover, while pressing shrinks the
		// button to 95% almost at once (0.01 s).
		buttonScale.hover = Vector3.one;
		
		buttonScale.pressed = Vector3.one*0.95f;
		buttonScale.tweenTarget = transform;
		buttonScale.duration = 0.01f;
	}
}
