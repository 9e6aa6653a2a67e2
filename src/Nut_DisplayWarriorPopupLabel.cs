/*
 * Sets the sell button's text in Start through localSys.LocalizingText.
 */
using UnityEngine;

public class Nut_DisplayWarriorPopupLabel : Nut_SettingLabelParent
{
	public UILabel SellBTN;
	
	void Start ()
	{
		localSys.LocalizingText (SellBTN, "DisplayWarrior_PopUp_Button_Sell", string.Empty, false);
	}
}
