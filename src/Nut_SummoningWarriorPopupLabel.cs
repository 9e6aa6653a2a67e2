/*
 * Localizes the summon popup's header, its two buttons and each summon label at start.
 */
using UnityEngine;

public class Nut_SummoningWarriorPopupLabel : Nut_SettingLabelParent 
{
	public UILabel headerLabel;
	public UILabel[] summonLabel;
	public UILabel btn_GoldSummon;
	public UILabel btn_GemSummon;
	
	void Start () 
	{
		for (int i = 0; i < summonLabel.Length; i++) 
		{
			// Each label shows SummonWarriorData.summonAmount[i] as its substitution value, so
			// summonAmount must have at least as many entries as summonLabel.
			localSys.LocalizingText(summonLabel[i], "SummonMenu_Button_Summon", SummonWarriorData.summonAmount[i].ToString(), false);
		}
		localSys.LocalizingText(headerLabel, "SummonMenu_Header", string.Empty, false);
		localSys.LocalizingText(btn_GoldSummon, "SummonMenu_GoldSummon_Button", string.Empty, false);
		localSys.LocalizingText(btn_GemSummon, "SummonMenu_GemSummon_Button", string.Empty, false);
	}
}
