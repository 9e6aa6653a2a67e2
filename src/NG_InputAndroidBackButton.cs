/*
 * Sends the Android back key (Escape) to the on-screen button whose panel is highest in depth.
 * Every enabled instance joins a list shared through the object registry; on a key press the list
 * is sorted by panel depth and the last entry's NGUI_Button delegate is called. A static
 * half-second cooldown stops one press from reaching several instances, and the key is ignored
 * until the tutorial has ended or while isInputAvailable is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class NG_InputAndroidBackButton : MonoBehaviour {

    public static bool   isInputAvailable = true;
    public static bool   cooldown;
	
	List<object>	_instanceList;
	
	List<object> instanceList{
		get{
			return _instanceList;
		}
	}

	void UpdateInstanceList(){
		// Sorting happens at press time because panel depths can change while instances stay in
		// the list.
		instanceList.Sort(CompareByDepth);
	}
	
	static int CompareByDepth(object p1, object p2){
		NG_InputAndroidBackButton o1_ = (NG_InputAndroidBackButton)p1;
		NG_InputAndroidBackButton o2_ = (NG_InputAndroidBackButton)p2;
		// Ascending order puts the deepest panel last, which is the entry Update picks.
		return o1_.GetDepth() - o2_.GetDepth();
	}
	
	int depth = -1;

	void Update () {
		
		if(isInputAvailable == false)
			return;
				
		// Each instance runs this check in its own Update, so the static cooldown set by the first
		// handler blocks the rest for that press.
		if(Input.GetKeyDown(KeyCode.Escape) && cooldown == false && Tutorial.TutorialModuleManager.isEndTutorial){
						
			if(instanceList.Count > 0){
				UpdateInstanceList();
				int highestDepthIndex = instanceList.Count - 1;

				NGUI_Button uiButton = ((NG_InputAndroidBackButton)instanceList[highestDepthIndex]).transform.GetComponent<NGUI_Button>();

			    // A frozen button, whose collider is disabled, swallows the back key instead of
			    // passing it to a lower panel.
			    if(!uiButton.collider.enabled)
			        return;
				
				if(uiButton.buttonClickedDelegate != null)
					uiButton.buttonClickedDelegate();
				
				cooldown	= true;
				
				TimerAlarm.LazyTimer(0.5f, delegate{
                    cooldown = false;
				}, true);
			}				
		}
	}
	
	void Awake(){		
		_instanceList = BonMonoSinglaton<ObjectRegisteringManager>.instance.GetObjectList<NG_InputAndroidBackButton>();

		UpdateInstanceList();
	}
	
	public int GetDepth(){
		// Read when the key is pressed: a popup made at the root is only moved onto its panel after OnEnable.
		UIPanel parent	= NGUITools.FindInParents<UIPanel>(transform);
		// Falls back to the depth cached in OnEnable, or -1, when no parent panel is found.
		return parent != null ? parent.depth : depth;
	}

	void OnEnable(){
		UIPanel parent	= NGUITools.FindInParents<UIPanel>(transform);
		
		if(parent != null){
			depth	   		= parent.depth;
		}	

		// The Contains check keeps an object from being listed twice after repeated enable calls.
		if(instanceList.Contains(this) == false)
			instanceList.Add(this);
	}

	void OnDisable(){
		
		if(instanceList == null)
			return;
		
		instanceList.Remove(this);
	}
	
}
