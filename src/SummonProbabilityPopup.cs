/*
 * Shows summon odds as text. Show opens the popup and fills three labels from row index of
 * SummonWarriorData's element, star and sub-level tables. The close button hides it at the same
 * depth 30.
 */
using UnityEngine;

public class SummonProbabilityPopup : BonUI_PopupContent
{
    public UILabel[] labels;

		public NGUI_Button closeButton;

		public static void Show(int index = 0)
    {
		var popup = (SummonProbabilityPopup)BonUI_PopupContent.Show(30, (int)BonUI_PopupContent.ZoneIndex.LEVEL_2, "Summon Probability Popup", true, TransitionType.VerticalMove);
				popup.labels[0].text = "Element Probability\n";
		// The eight element columns are named by casting 0 to 7 to WarriorType.
		for(int i=0; i<8; i++) popup.labels[0].text += ((WarriorType)i).ToString() + "      " + SummonWarriorData.elementProbability[index, i] + "%\n";
		popup.labels[1].text = "Star Level\n";
		for(int i=0; i<5; i++) popup.labels[1].text += "" + (i+1) + "      " + SummonWarriorData.starProbability[index, i] + "%\n";
		popup.labels[2].text = "Level\n";
		for(int i=0; i<10; i++) popup.labels[2].text += "" + (i+1) + "      " + SummonWarriorData.subLevelProbability[index, i] + "%\n";
    }
		
    void Start()
    {
		closeButton.buttonClickedDelegate = () => {
			BonUI_PopupContent.Hide(30, true, TransitionType.VerticalMove);
		};
			}
}
