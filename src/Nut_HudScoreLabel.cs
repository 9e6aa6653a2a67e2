/*
 * Sets the in-game score label's text once in Start through localSys.
 */
using UnityEngine;

public class Nut_HudScoreLabel : Nut_SettingLabelParent
{
	public UILabel scoreLabel;
	
	void Start ()
	{
		localSys.LocalizingText (scoreLabel, "GamePlayScene_Score", string.Empty, false);
	}
}
