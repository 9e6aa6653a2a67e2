/*
 * Sets the hero menu's attack-power, upgrade, selected and buy labels once in Start through
 * localSys.LocalizingText. This class does not set them again later.
 */
using UnityEngine;

public class Nut_HeroContentLabel : Nut_SettingLabelParent
{
	public UILabel attackPower;
	public UILabel upgrade;
	public UILabel selected;
	public UILabel buy;
	
	void Start ()
	{
		localSys.LocalizingText (attackPower, "HeroMenu_AttackPower", string.Empty, false);
		localSys.LocalizingText (upgrade, 	  "HeroMenu_Upgrade", string.Empty, false);
		localSys.LocalizingText (selected, 	  "HeroMenu_Button_Selected", string.Empty, false);
		localSys.LocalizingText (buy, 		  "HeroMenu_Button_Buy", string.Empty, false);
	}
}
