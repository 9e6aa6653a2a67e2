/*
 * Sets the language popup header once in Start through localSys.LocalizingText.
 */
using UnityEngine;

public class Nut_LanguagePopupLabel : Nut_SettingLabelParent
{
	public UILabel header;
	
	void Start ()
	{
		localSys.LocalizingText (header, "LanguageSelection_Popup_Header", string.Empty, false);
	}
}
