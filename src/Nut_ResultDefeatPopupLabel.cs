/*
 * Sets the defeat result popup's five labels in Start through localSys.LocalizingText. Four of the
 * keys are the same as the victory popup's, and only the header key differs.
 */
using UnityEngine;

public class Nut_ResultDefeatPopupLabel : Nut_SettingLabelParent
{
	public UILabel totalScore;
	public UILabel stageScore;
	public UILabel comboScore;
	public UILabel newHighScore;
	public UILabel headerDefeat;
	
	void Start ()
	{
		localSys.LocalizingText (totalScore, 	 "ResultScreen_TotalScore", string.Empty, false);
		localSys.LocalizingText (stageScore, 	 "ResultScreen_StageScore", string.Empty, false);
		localSys.LocalizingText (comboScore, 	 "ResultScreen_ComboScore", string.Empty, false);
		localSys.LocalizingText (newHighScore,   "ResultScreen_NewScore", string.Empty, false);
		localSys.LocalizingText (headerDefeat,   "ResultScreen_Defeat_Header", string.Empty, false);
	}
}
