/*
 * Lets two levels, each 1 to 10, be picked through numpad popups, then adds a Stone companion
 * built from them to the combat data's stored list. Both values live in cacheLevel and are copied
 * to the labels whenever they change.
 */
using UnityEngine;

public class SummonWarriorTestPopup : BonUI_PopupContent
{
	public NGUI_Button backButton;

	public NGUI_Button summonButton;

	public NGUI_Button[] plusButtons;

	public UILabel[] levelLabels;

	/// <summary>
	/// Index 0 and 1 pair with the matching label and plus button; both start at 1.
	/// </summary>
	private int[] cacheLevel = new int[]
	{
		1,
		1
	};

	public static SummonWarriorTestPopup Show()
	{
		SummonWarriorTestPopup result = (SummonWarriorTestPopup)BonUI_PopupContent.Show(20, 5, "SummonWarriorTest Popup", true, TransitionType.None, null);
		return result;
	}

	public void Hide()
	{
		// Closing always reopens the team setting popup, so both back and summon return there.
		BonUI_PopupContent.Hide(20, true, TransitionType.None, null);
		TeamSettingPopup.Show();
	}

	private void Awake()
	{
		this.backButton.buttonClickedDelegate = new NGUI_Button.ButtonClickedDelegate(this.Hide);
		this.levelLabels[0].text = this.cacheLevel[0].ToString();
		this.levelLabels[1].text = this.cacheLevel[1].ToString();
		this.plusButtons[0].buttonClickedDelegate = delegate
		{
			BonUI_NumpadPopup.Show(BonUI_StandardPopup.standPopupDict(30), (float)this.cacheLevel[0], delegate(float value)
			{
				// Clamps to 1..10 before the int cast truncates: 12.5 gives 10, 4.7 gives 4.
				this.cacheLevel[0] = (int)Mathf.Clamp(value, 1f, 10f);
				this.levelLabels[0].text = this.cacheLevel[0].ToString();
			});
		};
		this.plusButtons[1].buttonClickedDelegate = delegate
		{
			BonUI_NumpadPopup.Show(BonUI_StandardPopup.standPopupDict(30), (float)this.cacheLevel[1], delegate(float value)
			{
				this.cacheLevel[1] = (int)Mathf.Clamp(value, 1f, 10f);
				this.levelLabels[1].text = this.cacheLevel[1].ToString();
			});
		};
		this.summonButton.buttonClickedDelegate = delegate
		{
			FadeScreenUIContent.Show(95).Flash(Color.white, 0.25f, null, null);
			// Packs both levels into 0 to 99: levels 3 and 7 give (3-1)*10+7-1 = 26.
			CombatDataCenter.CompanionUnit companionUnit = new CombatDataCenter.CompanionUnit((this.cacheLevel[0] - 1) * 10 + this.cacheLevel[1] - 1, WarriorType.Stone);
			CombatDataCenter.instance.storedCompanionList.Add(companionUnit);
			ReceiveWarriorPopup.Show("Add Warrior", "warriorAvatar0", companionUnit.starLevel, companionUnit.displayLevel, companionUnit.type, 100, "Test generate warrior", null, delegate
			{
				this.Hide();
			});
		};
	}
}
