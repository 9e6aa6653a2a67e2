/*
 * Localizes the sell button label of the warrior content at start.
 */
using UnityEngine;

public class Nut_WarriorContentLabel : Nut_SettingLabelParent 
{
	public UILabel sellBTN;
	
	void Start () 
	{
		localSys.LocalizingText(sellBTN, "WarriorContent_Warrior_Button_Sell", string.Empty, false);
	}
}
