/*
 * Sets the title screen's tap-to-play label to localized text at start.
 */
using UnityEngine;

public class Nut_TapToPlayLabel : Nut_SettingLabelParent 
{
	public UILabel tapToPlay;
	
	void Start () 
	{
		localSys.LocalizingText(tapToPlay, "TitleScene_TabToPlay_Label", string.Empty, false);
	}
}
