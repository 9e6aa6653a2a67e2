/*
 * Holds the HUD's skill buttons and, in Awake, gets or adds a UIEasingController on this object.
 */
using UnityEngine;

public class SkillButttonHUD : UIContent
{
	[HideInInspector]
	public UIEasingController easingController;
	public NGUI_Button[] buttons;
	
	void Awake()
	{
		easingController = this.transform.GetOrAddComponent<UIEasingController>();
	}
	
	void Start()
	{

	}
	
}
