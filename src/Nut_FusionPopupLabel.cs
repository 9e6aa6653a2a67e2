/*
 * Sets four fusion-menu labels in Start, each through localSys.LocalizingText with its own key, an
 * empty string and false. The labels are public fields assigned in the Inspector.
 */
using UnityEngine;

public class Nut_FusionPopupLabel : Nut_SettingLabelParent
{
	public UILabel dropWarriorHere;
	public UILabel material;
	public UILabel fusionType;
	public UILabel exp;
	
	void Start ()
	{
		localSys.LocalizingText (dropWarriorHere, "FusionMenu_DropSlot", string.Empty, false);
		localSys.LocalizingText (material, 		"FusionMenu_Meterial", string.Empty, false);
		localSys.LocalizingText (fusionType, 	"FusionMenu_FusionType", string.Empty, false);
		localSys.LocalizingText (exp, 			"FusionMenu_Exp", string.Empty, false);
	}
}
