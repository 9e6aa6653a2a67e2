/*
 * Drives the map-select screen's stage chests, star rows, progress dot line and stage entry. Awake
 * registers the static instance and clones the chest template once per locator, and Start then
 * reads each stage's chest status from PlayerData, corrects it and sets that chest's sprite, aura
 * and tap handler. Tapping an unlocked chest uploads the new chest status and reward warrior
 * through RestAPIController, and local state, sounds and the reward popup change only in the
 * upload's success callback. When warrior slots are full, the tap offers slot expansion or fusion
 * instead. Chest lists are indexed by stage, so InitStageButton must run before InitChest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Tutorial;
using RestAPI.Module;


/// <summary>
/// Start fetches this required component with GetComponent to lock the camera.
/// </summary>
[RequireComponent(typeof(MapSelectLockStage))]
public class MapSelectContent : UIContent {

    private const float STARGATE_ADJUST_DIMESION = 0.35f;
    /// <summary>
    /// Seconds between the unlock sound and the reward sound in TapOnChest.
    /// </summary>
    private const float DURATION_DELAY_NODE = 0.5f;
    private const string PARAM_CHEST_UNLOCK_SFX = "SFX-Chest Unlocking FX";
    private const string PARAM_CHEST_GET_MONKEY_SFX = "SFX-Level Up Short Music-02";

    /// <summary>
    /// Star counts passed to StarGatingPopup by TapOnStarGate: gate index 0 uses 15 (Desert), index
    /// 1 uses 30 (Tundra).
    /// </summary>
    private const int STAR_UNLOCK_DESERT	= 15;
    private const int STAR_UNLOCK_TUNDRA	= 30;
    private const int STAR_UNLOCK_NEWWORLD  = 50;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static MapSelectContent instance;

    public GameObject   mapSelectGO;
    /// <summary>
    /// Static, so the stage index chosen in GoToGameplayScene outlives this component.
    /// </summary>
    public static int 	cacaheStageSelect;
    public Transform 	locatorGroup;
    public Transform 	dnaPlaceStage;
    public Transform 	dnaTreasureChest;
    /// <summary>
    /// InitChest moves the i-th chest of treasureChestListEnable onto treasurePoint[i], so this
    /// needs at least as many entries as stages with chests.
    /// </summary>
    public Transform[] 	treasurePoint;

    public MapSelectMoveAction 	mapMoveAction;

    public Sprite mapSelect_closedChest;
    public Sprite mapSelect_opennedChest;
    public Sprite mapSelect_lockedChest;

    /// <summary>
    /// One locator per stage; the first child of each is where that stage's chest clone is placed.
    /// </summary>
    public Transform[]          allLocators;
    public MapSelectLockStage   lockStageController;
    /// <summary>
    /// While true, GoToGameplayScene ignores stage taps.
    /// </summary>
    public static bool          centering = false;

    private static UIHistoryStack.CallBackDelegate      onExpandingPopupHiden;
    private static NGUI_Button.ButtonClickedDelegate    onClickedExpandingYes;
    private static NGUI_Button.ButtonClickedDelegate    onClickedExpandingNo;
    private static NGUI_Button.ButtonClickedDelegate    onClickedExpandingFusion;
    private static BonUI_StandardPopup.CallBackDelegate onLeavingPopupShown;
    private static Action                               onLeavingPopupNo;
    private static UIHistoryStack.CallBackDelegate      onLeavingPopupHiden;

    /// <summary>
    /// One array of star nodes per stage, indexed by stage.
    /// </summary>
    public List<NGUI_Node[]>    starArrayList = new List<NGUI_Node[]>();
    private List<NGUI_Button> 	stageButtonList = new List<NGUI_Button>();
    private List<GameObject> 	stageTransformArrayList = new List<GameObject>();
    private List<NGUI_Node> 	stageImageList = new List<NGUI_Node>();
    private List<UILabel> 	    stageNumberLabel = new List<UILabel>();
    private List<UI2DSprite>    stageSpriteList = new List<UI2DSprite>();
    private List<NGUI_Node>     auraList = new List<NGUI_Node>();
    private List<UI2DSprite>	auraSpriteList = new List<UI2DSprite>();
    /// <summary>
    /// treasureChestList, treasureChestAdjList and treasureChestAuraList are filled together in
    /// CreateTreasureChest in locator order, so one index names the same chest in each.
    /// </summary>
    private List<NGUI_Node>     treasureChestList = new List<NGUI_Node>();
    /// <summary>
    /// Filled by SetChestStatus with the chests of stages listed in GlobalData.CHESTS_ON_MAP, in
    /// the order the calls are made.
    /// </summary>
    public List<NGUI_Node>      treasureChestListEnable = new List<NGUI_Node>();
    private List<GameObject>    treasureChestAuraList = new List<GameObject>();
    private List<NGUI_Node>     starGateList = new List<NGUI_Node>();
    private List<AdjustSpriteDimensionByScale> treasureChestAdjList = new List<AdjustSpriteDimensionByScale>();
    private bool isDisableNodeDelegate = true;
    /// <summary>
    /// -1 means no dot line has been drawn yet; otherwise the stage index that ShowDotLine last
    /// drew up to.
    /// </summary>
    public static int cacheLastReachStageIndex = -1;
    public static bool enableTreasureChestOnMap = true;
    /// <summary>
    /// When true, GetUnlockLabel returns fixed labels for indices 0..4.
    /// </summary>
    private static bool isNewLabelVersion = true;

    /// <summary>
    /// Gets the named content through the base class, activates it and returns it.
    /// </summary>
    public static MapSelectContent Show() {
        MapSelectContent mapSelectPopup = GetContent("MapSelect Content", 5) as MapSelectContent;
        mapSelectPopup.gameObject.SetActive(true);
        return mapSelectPopup;
    }
    public void MapSelectContentSetActive(bool isActive) {
        mapSelectGO.SetActive(isActive);
    }

    /// <summary>
    /// Indices 0..4 read the fixed table while the flag is set; for example index 2 returns "Lv 6".
    /// </summary>
    public static string GetUnlockLabel(int index) {
        // A copy of the static flag, so an index outside 0..4 switches only this call to the
        // formula below.
        bool isNewLabelVersion = MapSelectContent.isNewLabelVersion;
        if (index < 0 || index > 4) {
            isNewLabelVersion = false;
        }
        if (isNewLabelVersion) {
            if (index == 0) {
                return "Lv 2";
            }
            else if (index == 1) {
                return "Lv 4";
            }
            else if (index == 2) {
                return "Lv 6";
            }
            else if (index == 3) {
                return "Lv 15";
            }
            else if (index == 4) {
                return "Lv 10";
            }
        }
        // Any other case uses twice the one-based index: index 7 gives (7 + 1) * 2 = "Lv 16".
        return "Lv " + ((index + 1) * 2);
    }

    /// <summary>
    /// Draws the dot line to the last reached stage, animating from the cached stage when progress
    /// has moved. Example: cache 3 and current 5 draws to 3 now, and the cache becomes 5 after 1.5
    /// s, so the next call draws to 5. A cache of 0 is treated as fresh, so it takes the current
    /// level and falls into the equal case.
    /// </summary>
    public static void ShowDotLine() {
        int currentLevel = PlayerData.instance.GetLastReachStageIndex();
        if (cacheLastReachStageIndex == 0)
        {
            cacheLastReachStageIndex = currentLevel;
        }
        if (cacheLastReachStageIndex == -1)
        {
            cacheLastReachStageIndex = currentLevel;
            DotLineController.instance.SetDotbyLevel(currentLevel, true);
        }
        else if (cacheLastReachStageIndex == currentLevel) {
			DotLineController.instance.SetDotbyLevel(currentLevel, true);
		}
		else {
			DotLineController.instance.SetDotbyLevel(cacheLastReachStageIndex, true);
			// The cache is updated late, so a call within these 1.5 s still starts from the old
			// stage.
			TimerAlarm.LazyTimer(1.5f, delegate {
				cacheLastReachStageIndex = currentLevel;
			}, true);
		}
    }
    /// <summary>
    /// Acts only when nothing was drawn yet, animating from firstNode to lastNode and caching
    /// lastNode, or when the cache already equals lastNode; any other cached value leaves the line
    /// unchanged.
    /// </summary>
    public static void ShowDotLineFromStageToStage(int firstNode, int lastNode) {
		if (cacheLastReachStageIndex == -1) {
			cacheLastReachStageIndex = lastNode;
			DotLineController.instance.SetDotPerLevel(firstNode, lastNode, 0.5f, null);
		}
		else if (cacheLastReachStageIndex == lastNode) {
			DotLineController.instance.SetDotbyLevel(lastNode, true);
		}
	}
    public Vector3 GetStageNodePos(int index) {
        // An index outside stageButtonList throws ArgumentOutOfRangeException.
        return transform.GetOtherTransformLocalPosition(stageButtonList[index].transform);
    }
    public NGUI_Node GetStageNode(int index) {
        return stageImageList[index];
    }
    /// <summary>
    /// stageNumberLabel, starArrayList, starGateList and treasureChestAuraList are left as they
    /// are.
    /// </summary>
    public void ClearingList() {
        stageButtonList.Clear();
        stageTransformArrayList.Clear();
        stageImageList.Clear();
        stageSpriteList.Clear();
        auraList.Clear();
        auraSpriteList.Clear();
        treasureChestList.Clear();
        treasureChestListEnable.Clear();
        treasureChestAdjList.Clear();
    }

    /// <summary>
    /// Makes sure stage 0 is never Locked, then clones one chest per locator and hides the
    /// locators. Hiding a locator does not hide its chest, because CreateTreasureChest has already
    /// moved the chest to another parent.
    /// </summary>
    public void InitStageButton()
    {
        if (PlayerData.instance.GetStageStatus(0).Equals(Stage.EntityStatus.Locked))
        {
            PlayerData.instance.SetStageStatus(0, Stage.EntityStatus.Unlock);
        }
        for (int i = 0; i < allLocators.Length; i++)
        {
            CreateTreasureChest(allLocators[i].GetChild(0));
            allLocators[i].gameObject.SetActive(false);
        }
        // Once every clone is made, the template stays off the map.
        dnaTreasureChest.gameObject.SetActive(false);
    }

    private void CreateStarGating(Transform locator, Sprite _sprite)
    {
    }

    /// <summary>
    /// The clone is created under the locator so it starts at that spot. Reassigning
    /// transform.parent keeps its world position while moving it out from under the locator, which
    /// InitStageButton then hides. Child 0 is the aura, kept hidden until SetUnlockChest turns it
    /// on.
    /// </summary>
    private void CreateTreasureChest(Transform locator)
    {
        GameObject chest = locator.gameObject.AddChild(dnaTreasureChest.gameObject);
        chest.transform.parent = dnaPlaceStage.parent;
        treasureChestList.Add(chest.transform.GetOrAddComponent<NGUI_Node>());
        treasureChestAdjList.Add(chest.transform.GetOrAddComponent<AdjustSpriteDimensionByScale>());
        treasureChestAuraList.Add(chest.transform.GetChild(0).gameObject);
        chest.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs in TapOnChest's upload-success callback, after the server already has the warrior. It
    /// adds the warrior to the local list and offers a sell for the price computed here.
    /// </summary>
    private void AddRewardWarrior(SummonWarriorData.WarriorData warriorData, int stageIndex) {
        var companionUnit = new CombatDataCenter.CompanionUnit(warriorData.GetInternalLevel(), warriorData.type);
        int price = FusionManager.GetSellingCost(companionUnit.level, companionUnit.type);

        CombatDataCenter.instance.AddStoredCompanion(companionUnit);

        // storedIndex is the new companion's place at the end of the list. Both the popup and the
        // sell path below use this value.
        int storedIndex = CombatDataCenter.instance.storedCompanionList.Count - 1;

        NGUI_Button.ButtonClickedDelegate onSell = delegate {
            ConfirmSellPopup.Show(
                95, 
                delegate { // the "no" button
                    SetChestStatus(stageIndex, Stage.ChestStatus.Complete, true);
                    ConfirmSellPopup.Hide();
                }, 
                delegate { // the "sell" button
                    // Sell path: builds the new balance and a warrior list without this companion,
                    // uploads both, and changes local cash and list only on success. Example: 100
                    // SoftCash and price 30 uploads 130, then Topup(30) brings local cash to 130.
                    Dictionary<string, object> prefVirtualPurse = VirtualPurse.instance.GetPrefData();

                    // A copy, so the local list stays unchanged until the server accepts the
                    // change.
                    List<CombatDataCenter.CompanionUnit> storedCompanionList = new List<CombatDataCenter.CompanionUnit>(CombatDataCenter.instance.storedCompanionList);
                    storedCompanionList.Remove(companionUnit);
                    Dictionary<string, object> prefDataWarrior = CombatDataCenter.GetPrefWarriorDataWithReplace(storedCompanionList);

                    (prefVirtualPurse["VirtualPurse"] as Dictionary<string, object>)["SoftCash"] = VirtualPurse.instance.currencyDict["SoftCash"].cash + price;
                    RestAPIController.instance.UploadDataWithUI(delegate {
                        CombatDataCenter.instance.storedCompanionList.RemoveAt(storedIndex);
                        VirtualPurse.instance.currencyDict["SoftCash"].Topup(price, false);
                        DisplayWarriorPopup.Hide();
                        SetChestStatus(stageIndex, Stage.ChestStatus.Complete, true);
                        TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.CloseChestReward);
                    }, new Dictionary<string, object>[]{prefVirtualPurse, prefDataWarrior, CombatDataCenter.GetPrefWarriorNumber(-1)});
                }
            );
        };

        DisplayWarriorPopup.Show(
            storedIndex, 
            companionUnit, 
            onSell, 
            delegate { // the callback called upon finishing the popup
                // Closing the popup without selling ends the chest as Complete, as the sell popup's
                // "no" button does, matching the status saved when the chest was opened.
                SetChestStatus(stageIndex, Stage.ChestStatus.Complete, true);
                TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.CloseChestReward);
            },
            null,
            companionUnit.type,
            false
        );
    }

    /// <summary>
    /// Shows the star-gating popup only when the last reached stage is exactly 10 for gate 0 with
    /// Desert still locked, or exactly 20 for gate 1 with Tundra still locked. Any other index
    /// keeps Desert and 0 stars, but neither condition can match it.
    /// </summary>
    public void TapOnStarGate(int index) {
        int lastReachedLevel	= PlayerData.instance.GetLastReachStageIndex();
        int starAmount  		= PlayerData.instance.GetCurrentStarAmount(StarPerLevel.PerStageTerm, lastReachedLevel);
        int starUnlock  		= 0;
        UnlockAbleWorld world 	= UnlockAbleWorld.Desert;

        if (index == 0) {
            starUnlock = STAR_UNLOCK_DESERT;
        }
        else if (index == 1) {
            world = UnlockAbleWorld.Tundra;
            starUnlock = STAR_UNLOCK_TUNDRA;
        }
        System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(true);   

        PlayerData player = PlayerData.instance;
        // That will open the star-gating popup
        if (lastReachedLevel.Equals(10) && !player.GetWorldUnlock(UnlockAbleWorld.Desert) && index == 0) {
            StarGatingPopup.Show(starUnlock, UnlockAbleWorld.Desert);
        }
        if (lastReachedLevel.Equals(20) && !player.GetWorldUnlock(UnlockAbleWorld.Tundra) && index == 1) {
            StarGatingPopup.Show(starUnlock, UnlockAbleWorld.Tundra);
        }
    }

    public void SetStarGate(bool isPrecheck = false)
    {
    }

    /// <summary>
    /// The label reads like "12 / 15". The collider is off once the gate is open, so only a closed
    /// gate reacts to taps, and the delegate keeps its own index.
    /// </summary>
    private void InitializeStartGate(int index, Sprite _sprite, int starAmount, int starMax, bool isOpen) {
        NGUI_Node gateNode = starGateList[index];
        gateNode.transform.GetComponentInChildren<UILabel>().text = string.Format("{0} / {1}", starAmount, starMax);
        gateNode.GetComponent<UI2DSprite>().sprite2D = _sprite;
        gateNode.collider.enabled = !isOpen;
        gateNode.GetComponent<NGUI_Button>().buttonClickedDelegate = delegate {
            TapOnStarGate(index);
        };
    }

    /// <summary>
    /// Linear search of GlobalData.CHESTS_ON_MAP for this stage index.
    /// </summary>
    public bool CheckingChestOnStage(int index) {
        for (int i=0; i<GlobalData.CHESTS_ON_MAP.Length; i++) {
            if (index == GlobalData.CHESTS_ON_MAP[i]) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ignored while stages animate. With room for one warrior, the reward is picked first so that
    /// the same warrior is both uploaded and shown. The upload holds the chest set to Complete, the
    /// added warrior and a count of +1, and only its success callback plays sounds, shows the
    /// reward and changes the chest locally.
    /// </summary>
    public void TapOnChest(int index)
    {
        if (MapSceneController.animatingStages)
        {
            return;
        }

        if (CombatDataCenter.instance.IsAbleToAddWarriors(1))
        {
            PlayerData player = PlayerData.instance;
            SummonWarriorData.WarriorData warriorData = SummonWarriorData.GetWarriorFromTreasureRewardSummoning(index);

            Dictionary<string, object> prefDataStageChest = player.GetReceiveRewardPref(index, Stage.ChestStatus.Complete);
            Dictionary<string, object> prefDataWarriorData = CombatDataCenter.GetPrefWarriorDataWithAddition(new CombatDataCenter.CompanionUnit[] {
                new CombatDataCenter.CompanionUnit(warriorData.GetInternalLevel(), warriorData.type)
            });

            RestAPIController.instance.UploadDataWithUI(delegate 
            {
                MasterAudio.PlaySound(PARAM_CHEST_UNLOCK_SFX);
                // The reward sound follows the unlock sound after DURATION_DELAY_NODE seconds.
                TimerAlarm.LazyTimer(DURATION_DELAY_NODE, delegate {
                    MasterAudio.PlaySound(PARAM_CHEST_GET_MONKEY_SFX);
                }, false);
                AddRewardWarrior(warriorData, index);
                player.SetChestStatus(index, Stage.ChestStatus.Complete);
                SetOpenedChest(index);
                TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.OpenChestReward);
            }, new Dictionary<string, object>[]{prefDataStageChest, prefDataWarriorData, CombatDataCenter.GetPrefWarriorNumber(1)});
        }
        else {
            //add another history (the history of the popup for buy more spaces)
            BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate {
                // When this history entry is popped, the popup hides after 0.1 s.
                TimerAlarm.LazyTimer(0.1f, ExpandingSpacePopup.Hide, false);
            });

            // The first callback buys one slot, the second opens fusion, and the third pops the
            // history entry added above.
            ExpandingSpacePopup.Show(1, !CombatDataCenter.instance.IsWarriorSlotsExpandable(1), delegate {
                // One HardCash is required. If there is enough but slots cannot grow, the popup
                // just closes.
                if (VirtualPurse.instance.currencyDict["HardCash"].CheckIfEnough(1))
                {
                    if (CombatDataCenter.instance.IsWarriorSlotsExpandable(1))
                    {
                        Dictionary<string, object> prefVirtualPurse = VirtualPurse.instance.GetPrefData();
                        Dictionary<string, object> prefSlot = CombatDataCenter.GetPrefWarriorSlot(1);

                        (prefVirtualPurse["VirtualPurse"] as Dictionary<string, object>)["HardCash"] = VirtualPurse.instance.currencyDict["HardCash"].cash - 1;
                        RestAPIController.instance.UploadDataWithUI(delegate {
                            CombatDataCenter.instance.ExpandingMoreSlots(1);
                            VirtualPurse.instance.currencyDict["HardCash"].Topup(-1);
                        }, new Dictionary<string, object>[]{prefVirtualPurse, prefSlot});
                    }
                    else {
                        ExpandingSpacePopup.Hide();
                    }
                }
                else {
                    MapSceneController.ShowNotEnoughCashPopup(VirtualPurse.instance.currencyDict["HardCash"].keyID);
                }
            }, delegate {
                // Leaves for fusion and pushes a history entry that shows the map and lobby again
                // when popped.
                LobbyUIContent.Hide();
                FusionPopup.Show();
				Flurry.FlurryController.instance.LogEvent("EXPAND_CLICK_FUSION");
                BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate {
                    Show();
                    LobbyUIContent.Show();
                });
            }, delegate {
                BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
            });
        }
    }

    /// <summary>
    /// Shows the closed chest with its aura and makes it tappable, routing taps to TapOnChest with
    /// this stage index.
    /// </summary>
    public void SetUnlockChest(int index) {
        var node = treasureChestList[index];
        node.GetComponent<UI2DSprite>().sprite2D = mapSelect_closedChest;
        node.collider.enabled = true;
        treasureChestAuraList[index].SetActive(true);
        node.GetComponent<NGUI_Button>().buttonClickedDelegate = delegate {
            TapOnChest(index);
        };
    }
    /// <summary>
    /// Swaps only the sprite; the collider stays as it was until SetChestStatus turns it off.
    /// </summary>
    public void SetOpenedChest(int index)
    {
        var sprite = treasureChestList[index].transform.GetComponent<UI2DSprite>();
        sprite.sprite2D = mapSelect_opennedChest;
    }

    /// <summary>
    /// Turns the collider off first, so only the Unlock case turns it back on through
    /// SetUnlockChest. A stage listed in CHESTS_ON_MAP is appended to treasureChestListEnable on
    /// each call.
    /// </summary>
    public void SetChestStatus(int stageIndex, Stage.ChestStatus chestStatus, bool isFade) {
        UI2DSprite sprite = treasureChestList[stageIndex].transform.GetComponent<UI2DSprite>();
        sprite.collider.enabled = false;
        for (int i=0; i<GlobalData.CHESTS_ON_MAP.Length; i++) {
            if (stageIndex == GlobalData.CHESTS_ON_MAP[i]) {
                treasureChestListEnable.Add(treasureChestList[stageIndex]);
            }
        }
        switch (chestStatus) {
            case Stage.ChestStatus.None:
                treasureChestList[stageIndex].gameObject.SetActive(false);
                break;
            case Stage.ChestStatus.Complete:
                // TweenAlpha.Begin fades the chest and its aura to alpha 0 over 1 second.
                TweenAlpha.Begin(treasureChestList[stageIndex].gameObject, 1, 0);
                TweenAlpha.Begin(treasureChestAuraList[stageIndex].gameObject, 1, 0);
                break;
            case Stage.ChestStatus.Locked:
                sprite.gameObject.SetActive(true);
                treasureChestAuraList[stageIndex].SetActive(false);
                sprite.sprite2D = mapSelect_lockedChest;
                break;
            case Stage.ChestStatus.Unlock:
                SetUnlockChest(stageIndex);
                break;
        }
    }
    
    /// <summary>
    /// For each stage, a chest stage still at None is saved as Locked and a stage without a chest
    /// is saved as None, and then the chest is shown. This indexes treasureChestList up to
    /// stageAmount - 1, so there must be at least that many locators.
    /// </summary>
    public void InitChest() {
        PlayerData player = PlayerData.instance;
        int num = player.stageAmount;
        for (int i=0; i<num; i++) {
            bool isHasChest = CheckingChestOnStage(i);
            var chestStatus = player.GetChestStatus(i);
            if (isHasChest) {
                if (chestStatus.Equals(Stage.ChestStatus.None)) {
                    chestStatus = Stage.ChestStatus.Locked;
                    PlayerData.instance.SetChestStatus(i, chestStatus);
                }
            }
            else {
                chestStatus = Stage.ChestStatus.None;
                PlayerData.instance.SetChestStatus(i, chestStatus);
            }
            SetChestStatus(i, chestStatus, false);
        }
        // Example: three listed stages give three enabled chests in stage order, placed on
        // treasurePoint[0], [1] and [2].
        for (int i=0; i<treasureChestListEnable.Count; i++) {
            treasureChestListEnable[i].transform.position = treasurePoint[i].transform.position;
        }
    }

    /// <summary>
    /// Indices are zero-based, so every tenth stage matches: 9 and 19 give true, 10 gives false.
    /// </summary>
    public static bool isBossStage(int index) {
        return (index + 1) % 10 == 0;
    }

    /// <summary>
    /// Same rule as isBossStage: indices 9, 19, 29 and so on.
    /// </summary>
    public static bool IsWarriorUnlockRewardStage(int index) {
        return (index + 1) % 10 == 0;
    }

    public void SetStageButtonsFromProgressData() {
    }

    public int GetNumberOfNodes() {
        return stageButtonList.Count;
    }

    /// <summary>
    /// Ignored while centering. Otherwise records the level and current world in PlayerData before
    /// the team preview opens.
    /// </summary>
    public void GoToGameplayScene(int levelIndex) {
        if (centering) {
            return;
        }
        cacaheStageSelect = levelIndex;
        PlayerData.SetCurrentLevel(levelIndex);
        PlayerData.SetCurrentWorld((int)SwitchWorld.instance.worldStage);
        TeamPreviewPopup.Show(levelIndex, delegate {
            TeamPreviewPopup.instance.OnShowed();
        });
    }

    public void AnimateStarFallOnIndex(int index, int amount, float animateDuration) {
        if (index >= this.starArrayList.Count) {
            return;
        }
        // Stops every coroutine on this behaviour, including an earlier star fall, so one
        // animation runs at a time.
        StopAllCoroutines();
        StartCoroutine(StarFallOnIndex(index, amount, animateDuration));
    }

    /// <summary>
    /// Timeline: wait a quarter of the duration, hide all stars while storing their targets (the
    /// first _amount are 1), wait another quarter, then fade all in at (0, 64, 0). After that, each
    /// star in turn scales from 2 to 1 and drops to zero, with a full duration between stars. With
    /// duration 1 and three stars, the last drop starts at 2.5 s.
    /// </summary>
    private IEnumerator StarFallOnIndex(int _index, int _amount, float _duration) {
        yield return new WaitForSeconds(_duration / 4.0f);
 
        NGUI_Node[] stars = this.starArrayList[_index];

        float[] initAlpha = new float[stars.Length];
        for (int i = 0; i < stars.Length; i++) {
            initAlpha[i] = (i < _amount) ? 1.0f : 0.0f;
            stars[i].Alpha = 0.0f;
        }

        yield return new WaitForSeconds(_duration / 4.0f);

		Vector3 startPos = -Vector3.right * 64.0f * 0 + Vector3.up * 64.0f;

        for (int i = 0; i < stars.Length; i++) {
            stars[i].transform.localPosition = startPos;
            stars[i].alphaAction.Easing(0.0f, initAlpha[i], 0.1f, EasingType.LinearTween);
        }
        for (int i = 0; i < stars.Length; i++) {
            stars[i].scaleAction.Easing(Vector3.one * 2.0f, Vector3.one, 0.25f, EasingType.LinearTween);
            stars[i].moveAction.Easing(startPos, Vector3.zero, 0.5f, EasingType.EaseOutQuad);
            yield return new WaitForSeconds(_duration);
        }

        yield break;
    }

    /// <summary>
    /// A stage's row is shown only up to the last reached stage. An amount below 0 hides every
    /// star; otherwise the first amount stars are opaque. For example, 2 of 3 stars gives alphas 1,
    /// 1, 0 on both the node and the sprite.
    /// </summary>
    public void SetNumberOfStar(int index, int amount)
    {
        if (index >= this.starArrayList.Count)
        {
            return;
        }
        for (int i = 0; i < this.starArrayList[index].Length; i++) {
            var star = starArrayList[index][i];
            star.transform.parent.gameObject.SetActive(
                index <= PlayerData.instance.GetLastReachStageIndex()
            );
            star.gameObject.SetActive(amount >= 0);
            star.Alpha = (i < amount) ? 1.0f : 0.0f;
            star.GetComponent<UI2DSprite>().alpha = (i < amount)? 1.0f : 0.0f;
        }
    }

    /// <summary>
    /// Node alpha is 1 but sprite alpha is 0, so the stars are active yet invisible until something
    /// raises the sprite alpha.
    /// </summary>
    public void SetNumberOfStarForAnimate(int index)
    {
        if (index >= this.starArrayList.Count)
        {
            return;
        }
        for (int i = 0; i < starArrayList[index].Length; i++)
        {
            this.starArrayList[index][i].transform.parent.gameObject.SetActive(true);
            this.starArrayList[index][i].gameObject.SetActive(true);
            this.starArrayList[index][i].Alpha = 1.0f;
            this.starArrayList[index][i].GetComponent<UI2DSprite>().alpha = 0.0f;
        }
    }

    /// <summary>
    /// Like SetNumberOfStar, but the row's visibility comes from _active and the index is not
    /// range-checked.
    /// </summary>
    public void SetNumberOfStarTest(int index, int amount, bool _active = true) {
        for (int i = 0; i < this.starArrayList[index].Length; i++) {
            this.starArrayList[index][i].transform.parent.gameObject.SetActive(_active);
            this.starArrayList[index][i].gameObject.SetActive(amount >= 0);
            this.starArrayList[index][i].Alpha = (i < amount)? 1.0f : 0.0f;
            this.starArrayList[index][i].GetComponent<UI2DSprite>().alpha = (i < amount)? 1.0f : 0.0f;
        }
    }

    /// <summary>
    /// Returns null for an index at or past the end; a negative index still throws.
    /// </summary>
    public UILabel GetStageLabelFromIndex(int index)
    {
        if (index >= this.stageNumberLabel.Count)
        {
            return null;
        }
        return this.stageNumberLabel[index];
    }

    public UI2DSprite GetAuraOfNodes(int index)
    {
        if (index >= this.auraSpriteList.Count)
        {
            return null;
        }
        return this.auraSpriteList[index];
    }

	/// <summary>
	/// Returns null past the last locator; a negative index throws IndexOutOfRangeException.
	/// </summary>
	public Transform GetTransformOfStage(int index) {
		if (index >= allLocators.Length) {
			return null;
		}
		return allLocators[index].transform;
	}

    void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// Builds the chests here so they exist before Start runs InitChest.
    /// </summary>
    void Awake() {
        instance = this;
        InitStageButton();
    }

    /// <summary>
    /// mapSelectGO is replaced by this GameObject, whatever the inspector held. The tutorial
    /// trigger fires last, once the chests are set and the camera is locked.
    /// </summary>
    void Start() {
        mapSelectGO = gameObject;
        InitChest();
        GetComponent<MapSelectLockStage>().LockCamera();

        TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.MapSelectContentLoaded);
    }
}
