/*
 * Fills the revive popup's description and owned-amount labels with localized text when it starts.
 */
using UnityEngine;

public class Nut_RevivePopupLabel : Nut_SettingLabelParent 
{
	public UILabel description;
	public UILabel amountOwned;
	
	void Start () 
	{
		localSys.LocalizingText(description, "Revive_PopUp_Description", string.Empty, false);
		localSys.LocalizingText(amountOwned, "Revive_PopUp_Current_Amount", string.Empty, false);

	}
}
