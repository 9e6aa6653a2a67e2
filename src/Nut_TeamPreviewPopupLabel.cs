/*
 * Localizes the team preview popup's team-power, start button, player and my-team labels at start,
 * with no substitution values.
 */
using UnityEngine;

public class Nut_TeamPreviewPopupLabel : Nut_SettingLabelParent 
{
	public UILabel attackPower;
	public UILabel startBTN;
	public UILabel player;
	public UILabel myTeam;
	
	void Start () 
	{
		localSys.LocalizingText(attackPower, "BANNER_POPUP_TEAMPOWER", string.Empty, false);
		localSys.LocalizingText(startBTN, "TeamPreview_PopUp_Button_Start", string.Empty, false);
		localSys.LocalizingText(player, "TeamPreview_PopUp_Player", string.Empty, false);
		localSys.LocalizingText(myTeam, "TeamPreview_PopUp_MyTeam", string.Empty, false);
	}
}
