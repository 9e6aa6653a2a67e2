/*
 * Turns off the colliders of every NGUI_Button under a given transform and remembers them, so that
 * UnFreezeButton can turn the same buttons back on later.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreezeButtonBehaviour  {
    Transform	mTran;

	List<NGUI_Button> freezedButtonList = new List<NGUI_Button>();
    public FreezeButtonBehaviour(Transform _tran){
		mTran = _tran;
	}
	
    public void FreezeButton(){
        NGUI_Button[] buttons = mTran.GetComponentsInChildren<NGUI_Button>();
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].collider.enabled = false;
			// Calling FreezeButton twice adds the same buttons again, which is harmless because
			// unfreezing only re-enables colliders.
			freezedButtonList.Add(buttons[i]);
		}
	}
	
	public void UnFreezeButton(){
		for (int i = 0; i < freezedButtonList.Count; i++) {
			freezedButtonList[i].collider.enabled = true;
		}
		// Clearing the list makes a second UnFreezeButton call do nothing until FreezeButton runs
		// again.
		freezedButtonList.Clear();
    }
}
