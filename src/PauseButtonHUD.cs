/*
 * A singleton HUD for the pause button that registers itself in Awake and clears itself on
 * destroy. The static helpers turn the button collider and the Android back trigger on or off
 * together, and need a live instance.
 */
using UnityEngine;

public class PauseButtonHUD : UIContent
{
	public static PauseButtonHUD instance;

	[HideInInspector]
	public UIEasingController	easingController;
	public NGUI_Button			pauseButton;
	public Collider				buttonCollider;
	
	//Pattern Debug
	public UILabel				patternDebugLabel;

	void Awake()
	{
		instance			= this;
		easingController	= transform.GetOrAddComponent<UIEasingController>();
		
		// The pattern debug label starts hidden.
		patternDebugLabel.enabled = false;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public NG_InputAndroidBackButton backButtonTrigger;

	public static void DisableCollider()
	{
		instance.buttonCollider.enabled = false;
		instance.backButtonTrigger.enabled = false;
	}
	public static void EnableCollider()
	{
		instance.buttonCollider.enabled = true;
		instance.backButtonTrigger.enabled = true;
	}
}
