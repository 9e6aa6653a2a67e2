/*
 * Sets the shop header and the section labels to localized text at start.
 */
using UnityEngine;

public class Nut_ShopContentLabel : Nut_SettingLabelParent 
{
	public UILabel header;
	public UILabel[] sectionLabels;
	
	void Start () 
	{
		localSys.LocalizingText(header, "Shop_Header", string.Empty, false);
		// sectionLabels needs at least four entries, in the order charm, coin, gem, heart.
		localSys.LocalizingText(sectionLabels[0], "Shop_Section_Charm", string.Empty, false);
		localSys.LocalizingText(sectionLabels[1], "Shop_Section_Coin", string.Empty, false);
		localSys.LocalizingText(sectionLabels[2], "Shop_Section_Gem", string.Empty, false);
		localSys.LocalizingText(sectionLabels[3], "Shop_Section_Heart", string.Empty, false);
	}
}
