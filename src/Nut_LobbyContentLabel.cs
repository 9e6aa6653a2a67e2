/*
 * Sets the five map menu bar labels once in Start. Each goes through localSys.LocalizingText with
 * a GameMap_MenuBar key, an empty string and false.
 */
using UnityEngine;

public class Nut_LobbyContentLabel : Nut_SettingLabelParent
{
	public UILabel summon;
	public UILabel team;
	public UILabel hero;
	public UILabel shop;
	public UILabel play;
	
	void Start ()
	{
		localSys.LocalizingText (summon, "GameMap_MenuBar_Summon", string.Empty, false);
		localSys.LocalizingText (team, 	 "GameMap_MenuBar_Team", string.Empty, false);	
		localSys.LocalizingText (hero, 	 "GameMap_MenuBar_Hero", string.Empty, false);	
		localSys.LocalizingText (shop, 	 "GameMap_MenuBar_Shop", string.Empty, false);	
		localSys.LocalizingText (play, 	 "GameMap_MenuBar_Play", string.Empty, false);	
	}
}
