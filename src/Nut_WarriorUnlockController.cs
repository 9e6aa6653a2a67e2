/*
 * Maps stage progress to warrior unlocks, with healers unlocking at stage 10 and shamans at stage
 * 20, checked against the player's last reached stage index.
 */
using UnityEngine;

public class Nut_WarriorUnlockController
{
	public delegate void NotUnlockDelegate ();

	public static int healerUnlockStage = 10;
	public static int shamanUnlockStage = 20;

	/// <summary>
	/// True once the last reached index is at least shamanUnlockStage. With the default of 20,
	/// index 19 gives false and 20 gives true.
	/// </summary>
	public static bool isShamanUnlock {
		get {
			return BonSinglatonTemplate<PlayerData>.instance.GetLastReachStageIndex () >= shamanUnlockStage ? true : false;
		}
	}

	public static bool isHealerUnlock {
		get {
			return BonSinglatonTemplate<PlayerData>.instance.GetLastReachStageIndex () >= healerUnlockStage ? true : false;
		}
	}

	/// <summary>
	/// Matches exact indices only, so stage 10 gives Healer and stage 11 gives None.
	/// </summary>
	public static UnlockType isStageUnlockNewWarrior (int stageIndex)
	{
		if (stageIndex == healerUnlockStage) {
			return UnlockType.Healer;
		} else if (stageIndex == shamanUnlockStage) {
			return UnlockType.Shaman;
		} else {
			return UnlockType.None;
		}
	}

	/// <summary>
	/// Healer and Shaman open WarriorUnlockPopup with their own description key. Any other type
	/// skips the popup and calls the delegate at once, if one was given.
	/// </summary>
	public static void UnlockingNewWarrior (UnlockType _type, NGUI_Button.ButtonClickedDelegate _unlockDelegate = null)
	{
		string _posterDescKey = string.Empty;
		WarriorType _warriorType = WarriorType.None;

		if (_type == UnlockType.Healer) {
			_posterDescKey = "WarriorUnlock_Popup_Desc_Healer";
			_warriorType = WarriorType.Healer;
		} else if (_type == UnlockType.Shaman) {
			_posterDescKey = "WarriorUnlock_Popup_Desc_Shaman";
			_warriorType = WarriorType.Shaman;
		} else { //EXCEPTION
			if (_unlockDelegate != null) {
				_unlockDelegate ();
			}
			return;
		}
		WarriorUnlockPopup.Show (_warriorType, _posterDescKey, _unlockDelegate);
	}
}
