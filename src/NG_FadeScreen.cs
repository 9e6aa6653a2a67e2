/*
 * Screen-wide fade overlay reached through the static controller. Awake registers the instance and
 * hides the object, so Start (and its auto-fade flags) only runs once something activates it.
 * FadeScreenToBlack clears both overlays, eases the black one from transparent to opaque over two
 * seconds, then shows the loading label and calls OnFadeFinish.
 */
using UnityEngine;

public class NG_FadeScreen : MonoBehaviour {

	
	public static NG_FadeScreen controller;
	
	public NGUI_Node	whiteNode;
	public NGUI_Node	blackNode;
	
	
	public NGUI_Node	flashNode;
	
	public NGUI_Node	loadingLabel;
	
	public bool			autoFadeScreenFromWhite;
	public bool			autoFadeScreenFromBlack;
	
	// ===== ACTION DELEGATE ===================
		
	public delegate void FadeAction();
	/// <summary>
	/// Starting with an empty lambda lets the fade call OnFadeFinish without a null check; callers
	/// assign their own action before fading.
	/// </summary>
	public FadeAction OnFadeFinish = () => {};
	


	// ===== PUBLIC FUNCTION =======
	
	public void Flash(float duration){
		
	}
	
	public void FadeScreenFromWhite(){
		
	}
	
	
	public void FadeScreenToWhite(){
		
	}
	
	
	public void FadeScreenFromBlack(){
		
	}
	
	
	public void FadeScreenToBlack(){
		
		// do alpha easing
		whiteNode.Alpha =	0f;	
		// Both overlays are set to zero first so a leftover white overlay cannot cover the black
		// fade.
		blackNode.Alpha =	0f;
		
		// The object must be active for the easing component to update, since Awake hid it.
		gameObject.SetActive(true);
		
		blackNode.alphaAction.Easing(0f, 1f, 2f, EasingType.LinearTween);
		
		blackNode.alphaAction.finishEasingDelegate	= () => {
			loadingLabel.gameObject.SetActive(true);
			OnFadeFinish();
		};

	}	

	// ===== LIFE CYCLE =============
	
	protected void Awake () {
		controller	= this;
		gameObject.SetActive(false);
	}
	
	protected void Start () {
		if(autoFadeScreenFromWhite)
			FadeScreenFromWhite();
		
		if(autoFadeScreenFromBlack)
			FadeScreenFromBlack();
	}
}
