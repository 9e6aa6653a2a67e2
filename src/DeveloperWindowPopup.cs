/*
 * Builds a developer cheat popup whose buttons rewrite saved progress, currencies, team and level
 * data for testing. Awake runs Initialize, SetupButtons and SetLevelCheating in that order.
 * Initialize pairs each sorted child of main with a button and label and hides it. SetupButtons
 * then fills slots by a running index, so the arrays must exist first. Several cheats save and
 * then reload the current scene behind a fade.
 */
using UnityEngine;

public class DeveloperWindowPopup : BonUI_PopupContent {

	NGUI_Button[] buttons;
	UILabel[] labels;


	public NGUI_Button[] cheatLvButton;
	public Transform main;
	public NGUI_Button closeButton;

	public static DeveloperWindowPopup Show(){
		DeveloperWindowPopup content = BonUI_PopupContent.Show(70, 2, "Developer Window Popup", true, TransitionType.VerticalMove) as DeveloperWindowPopup;

		return content;
	}

	/// <summary>
	/// Each child must carry an NGUI_Button, with a UILabel on its first child. There must be at
	/// least seven children, one per SetSlot call in SetupButtons.
	/// </summary>
	void Initialize(){
		Transform[] trans = main.GetSortedChildsTransformArray();
		buttons = new NGUI_Button[trans.Length];
		labels = new UILabel[trans.Length];

		for(int i = 0; i < trans.Length; i++){
			buttons[i] = trans[i].GetComponent<NGUI_Button>();
			labels[i] = trans[i].GetChild(0).GetComponent<UILabel>();
			SetSlot(i, false);
		}
	}

	/// <summary>
	/// Inactive slots are only hidden; their delegate and text stay as they were.
	/// </summary>
	void SetSlot(int index, bool isActive, string text = "", NGUI_Button.ButtonClickedDelegate buttonDelegate = null){
		if(!isActive){
			buttons[index].gameObject.SetActive(false);
		}else{
			buttons[index].gameObject.SetActive(true);
			buttons[index].buttonClickedDelegate = buttonDelegate;
			labels[index].text = text;
		}
	}

	bool cheatStarForStarGatingTest = true;
	int chectLevelToUnlock = 10;
	void SetupButtons(){
		closeButton.buttonClickedDelegate = delegate(){
			BonUI_PopupContent.Hide(70, true, TransitionType.VerticalMove);
		};

		int index = 0;
		SetSlot(index++, true, "Borrow team time cheating", delegate{
		});

		// Marks stages 0 to 29 complete, sets level 29 current, unlocks two worlds, marks every
		// boss killed, saves, and reloads the scene after a half-second fade to black.
		SetSlot(index++, true, "Unlock All Levels", delegate{
			for(int i=0; i<30; i++){
				BonSinglatonTemplate<PlayerData>.instance.SetStageStatus(i, Stage.EntityStatus.Complete);
			}
			PlayerData.SetCurrentLevel(29);

			CloudOverLockWorld.instance.UnlockCloudWithGem(UnlockAbleWorld.Desert);
			CloudOverLockWorld.instance.UnlockCloudWithGem(UnlockAbleWorld.Tundra);
			for(int i = 0; i < BonSinglatonTemplate<PlayerData>.instance.stageAmount; i++){
				BonSinglatonTemplate<PlayerData>.instance.SetBossKilled(i, true);
			}
			BonSinglatonTemplate<PlayerData>.instance.SaveDataToPlayerPref();

			FadeScreenUIContent.Show(95).Fade(Color.black, 0f, 1f, 0.5f, delegate{
				Application.LoadLevel(Application.loadedLevel);
			});
		});

		// Sets the unlock flag, stores one level-29 companion of each of eight warrior types,
		// raises Rama's max level, then reloads.
		SetSlot(index++, true, "Unlock All Slot & Create Full Team", delegate{
			CombatDataCenter.isCheatUnlockTeamSlot = true;
			int fakeLevel = 29;
			CombatDataCenter.instance.AddStoredCompanion(new CombatDataCenter.CompanionUnit(fakeLevel, WarriorType.Bomb));
			CombatDataCenter.instance.AddStoredCompanion(new CombatDataCenter.CompanionUnit(fakeLevel, WarriorType.Healer));
			CombatDataCenter.instance.AddStoredCompanion(new CombatDataCenter.CompanionUnit(fakeLevel, WarriorType.Ice));
			CombatDataCenter.instance.AddStoredCompanion(new CombatDataCenter.CompanionUnit(fakeLevel, WarriorType.Lightning));
			CombatDataCenter.instance.AddStoredCompanion(new CombatDataCenter.CompanionUnit(fakeLevel, WarriorType.Poison));
			CombatDataCenter.instance.AddStoredCompanion(new CombatDataCenter.CompanionUnit(fakeLevel, WarriorType.Shaman));
			CombatDataCenter.instance.AddStoredCompanion(new CombatDataCenter.CompanionUnit(fakeLevel, WarriorType.Stone));
			CombatDataCenter.instance.AddStoredCompanion(new CombatDataCenter.CompanionUnit(fakeLevel, WarriorType.Wind));
			HeroData.instance.UpdateHeroMaxLevel(MainCharacterType.Rama);

			FadeScreenUIContent.Show(95).Fade(Color.black, 0f, 1f, 0.5f, delegate{
				Application.LoadLevel(Application.loadedLevel);
			});
		});

		// With chectLevelToUnlock at 10, stages 0 to 8 become Complete and stage 9 Current. Stages
		// 0 to 3 get three stars, since the star loop runs to 10 / 2 - 1 = 4.
		SetSlot(index++, true, "Unlock At cheat Levels", delegate{
			for(int i = 0; i < chectLevelToUnlock; i++){
				BonSinglatonTemplate<PlayerData>.instance.SetStageStatus(i, (i < chectLevelToUnlock-1)? Stage.EntityStatus.Complete:Stage.EntityStatus.Current);
			}

			if(cheatStarForStarGatingTest){
				for(int i = 0; i < chectLevelToUnlock/2-1; i++){
					BonSinglatonTemplate<PlayerData>.instance.SetStarAmount(i,3);
				}
				BonSinglatonTemplate<PlayerData>.instance.SaveDataToPlayerPref();
			}

			PlayerData.SetCurrentLevel(chectLevelToUnlock-1);

			FadeScreenUIContent.Show(95).Fade(Color.black, 0f, 1f, 0.5f, delegate{
				Application.LoadLevel(Application.loadedLevel);
			});
		});

		// Tops up both currency entries by 9999999 each, adds 15 hearts and redraws the heart bar.
		SetSlot(index++, true, "Show me the money", delegate{
			BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["HardCash"].Topup(9999999, false);
			BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].Topup(9999999, false);
			HeartController.instance.AddHeart(15);
			HeartController.instance.UpdateHeartBar();
		});

		// Zeroes every level length and sets boss HP to 1 in the loaded level data in memory;
		// bosshp must be at least as long as length for each world.
		SetSlot(index++, true, "Skip main gameplay", delegate{
			Bon_LevelDataCenter ld = BonSinglatonTemplate<Bon_LevelDataCenter>.instance;
			Debug.Log("WorldLevelDatas : " + ld.WorldLevelDatas.Length);
			for(int i = 0; i < ld.WorldLevelDatas.Length; i++){
				Debug.Log("WorldLevelDatas Length : " + ld.WorldLevelDatas[i].length.Length);
				for(int a = 0; a < ld.WorldLevelDatas[i].length.Length; a++){
					ld.WorldLevelDatas[i].length[a] = 0;
					ld.WorldLevelDatas[i].bosshp[a] = 1;
				}
			}
		});

		SetSlot(index++, true, "All boss HP = 1", delegate{
			Bon_LevelDataCenter ld = BonSinglatonTemplate<Bon_LevelDataCenter>.instance;
			Debug.Log("WorldLevelDatas : " + ld.WorldLevelDatas.Length);
			for(int i = 0; i < ld.WorldLevelDatas.Length; i++){
				Debug.Log("WorldLevelDatas Length : " + ld.WorldLevelDatas[i].length.Length);
				for(int a = 0; a < ld.WorldLevelDatas[i].length.Length; a++){
					ld.WorldLevelDatas[i].bosshp[a] = 1;
				}
			}
		});
	}
	public static bool isCheatingLevel;
	public static int levelSelect = 0;

	/// <summary>
	/// Copies i into indexs so each closure keeps its own button index rather than the loop's final
	/// value.
	/// </summary>
	void SetLevelCheating(){
		for(int i=0; i<cheatLvButton.Length; i++) {
			int indexs = i;
			cheatLvButton [indexs].buttonClickedDelegate = delegate{
				// The chosen index and flag are left in static fields, and the popup hides.
				levelSelect = indexs;
				isCheatingLevel = true;
				BonUI_PopupContent.Hide(70, true, TransitionType.VerticalMove);
			};
		}
	}

	void Awake(){
		Initialize();
		SetupButtons();
		SetLevelCheating();
	}

	void Start () {
	}
}
