/*
 * Localizes the team menu's header, attack power, description, summon and fusion labels at start,
 * each with an empty substitution value and a false flag.
 */
using UnityEngine;

public class Nut_TeamSettingPopupLabel : Nut_SettingLabelParent 
{
	public UILabel header;
	public UILabel attackPower;
	public UILabel description;
	public UILabel warriorSummon;
	public UILabel warriorFusion;
	
	void Start () 
	{
		localSys.LocalizingText(header, "TeamMenu_Header", string.Empty, false);
		localSys.LocalizingText(attackPower, "TeamMenu_AttackPower", string.Empty, false);
		localSys.LocalizingText(description, "TeamMenu_Description", string.Empty, false);
		localSys.LocalizingText(warriorSummon, "TeamMenu_Warrior_Summon", string.Empty, false);
		localSys.LocalizingText(warriorFusion, "TeamMenu_Warrior_Fusion", string.Empty, false);
	}
}
