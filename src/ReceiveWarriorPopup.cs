/*
 * Announces a newly received warrior. The static Show opens the popup at UITITAN depth with a
 * scale-up transition, fills the name, sprite, level, element, power and description from its
 * arguments, and wires the share and close buttons.
 */
using UnityEngine;

public class ReceiveWarriorPopup : BonUI_PopupContent
{
	public NGUI_Button closeButton;
	
	public UILabel 	warriorNameLabel;
	
	public UISprite imageView;
	
	public UILabel levelLabel;
	
	public UILabel elementLabel;
	
	public UILabel attackPowerLabel;
	
	public UILabel descriptionLabel;
	
	public NGUI_Button shareButton;

	
	public static void Show(string name, string imageName, int starLevel,int subLevel, WarriorType _type, int power
		, string desc, NGUI_Button.ButtonClickedDelegate shareButtonDelegate=null
		, NGUI_Button.ButtonClickedDelegate closeButtonDelegate=null )
	{
		ReceiveWarriorPopup receiveWarriorPopup = ((ReceiveWarriorPopup)BonUI_PopupContent.Show(
			UI_DEPTH.UITITAN, UI_LAYER.POPUP, "Receive Warrior Popup", true, TransitionType.ScaleUp));

		receiveWarriorPopup.warriorNameLabel.text = name;
		receiveWarriorPopup.imageView.spriteName = imageName;
		// For example, starLevel 3 and subLevel 2 produce "Level 3 : 2".
		receiveWarriorPopup.levelLabel.text = "Level "+starLevel.ToString()+" : "+ subLevel.ToString();
		receiveWarriorPopup.elementLabel.text =_type.ToString();
		receiveWarriorPopup.attackPowerLabel.text =power.ToString();
		receiveWarriorPopup.descriptionLabel.text =desc;
		// Assigned directly, so the default null clears any share handler left from an earlier
		// showing.
		receiveWarriorPopup.shareButton.buttonClickedDelegate = shareButtonDelegate ;
		// Close hides the popup first, then invokes the caller's optional delegate.
		receiveWarriorPopup.closeButton.buttonClickedDelegate = delegate {BonUI_PopupContent.Hide(UI_DEPTH.UITITAN,true, TransitionType.None);  
			
			if(closeButtonDelegate != null)
				closeButtonDelegate();
			
		};
	}
	
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	
}
