/*
 * Fills the settings popup's six labels with localized text when it starts, using the localSys
 * inherited from Nut_SettingLabelParent and one localization key for each label.
 */
using UnityEngine;

public class SettingPopupLabel : Nut_SettingLabelParent
{
    public UILabel header;
    public UILabel optionsLow;
    public UILabel optionsMid;
    public UILabel optionsHigh;
	public UILabel language;
    public UILabel title;
	/// <summary>
	/// Every call passes an empty string and false for the last two arguments.
	/// </summary>
	void Start () 
	{		
        localSys.LocalizingText(header, "Settings_PopUp_Control_Header", string.Empty, false);
        localSys.LocalizingText(optionsLow, "Settings_PopUp_Control_Options_Low",string.Empty, false);
        localSys.LocalizingText(optionsMid, "Settings_PopUp_Control_Options_Mid",string.Empty, false);
        localSys.LocalizingText(optionsHigh, "Settings_PopUp_Control_Options_High",string.Empty, false);
        localSys.LocalizingText(language, "Settings_PopUp_Button_Language", string.Empty, false);
        localSys.LocalizingText(title, "Settings_PopUp_Control_Title", string.Empty, false);

	}
}
