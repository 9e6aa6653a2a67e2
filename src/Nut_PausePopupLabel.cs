/*
 * Fills the pause popup's nine labels in Start by passing each UILabel and its key to
 * localSys.LocalizingText, with an empty string and false. Every key except the title's starts
 * with Settings_PopUp; only the title uses a Pause key.
 */
using UnityEngine;

public class Nut_PausePopupLabel : Nut_SettingLabelParent
{
	public UILabel header;
	public UILabel optionsLow;
	public UILabel optionsMid;
	public UILabel optionsHigh;
	public UILabel resume;
	public UILabel restart;
	public UILabel backToMap;
	public UILabel language;
	public UILabel title;
	
	void Start ()
	{
		localSys.LocalizingText (header, "Settings_PopUp_Control_Header", string.Empty, false);
		localSys.LocalizingText (optionsLow, "Settings_PopUp_Control_Options_Low", string.Empty, false);
		localSys.LocalizingText (optionsMid, "Settings_PopUp_Control_Options_Mid", string.Empty, false);
		localSys.LocalizingText (optionsHigh, "Settings_PopUp_Control_Options_High", string.Empty, false);
		localSys.LocalizingText (resume, "Settings_PopUp_Button_Resume", string.Empty, false);
		localSys.LocalizingText (restart, "Settings_PopUp_Button_Restart", string.Empty, false);
		localSys.LocalizingText (backToMap, "Settings_PopUp_Button_BackToMap", string.Empty, false);
		localSys.LocalizingText (language, "Settings_PopUp_Button_Language", string.Empty, false);	
		localSys.LocalizingText (title, "Pause_PopUp_Title", string.Empty, false);	
	}
}
