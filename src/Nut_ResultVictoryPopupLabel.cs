/*
 * Sets the victory result popup's five labels in Start through localSys.LocalizingText. It uses
 * the same four score keys as the defeat popup and differs only in its header key.
 */
using UnityEngine;

public class Nut_ResultVictoryPopupLabel : Nut_SettingLabelParent
{
	public UILabel totalScore;
	public UILabel stageScore;
	public UILabel comboScore;
	public UILabel newHighScore;
	public UILabel headerVictory;
	
	void Start ()
	{
		localSys.LocalizingText (totalScore, 	 "ResultScreen_TotalScore", string.Empty, false);
		localSys.LocalizingText (stageScore, 	 "ResultScreen_StageScore", string.Empty, false);
		localSys.LocalizingText (comboScore, 	 "ResultScreen_ComboScore", string.Empty, false);
		localSys.LocalizingText (newHighScore,   "ResultScreen_NewScore", string.Empty, false);
		localSys.LocalizingText (headerVictory, "ResultScreen_Victory_Header", string.Empty, false);
	}
}
