/*
 * Runs a paged team-setup popup. Stored warriors from companionList appear numberOfWarriorPerPage
 * to a page in a lower holder, and clicks or drags set or clear each unit's positionInTeamIndex,
 * which decides what the upper team slots show. Two holder controllers take turns: the hidden one
 * is filled with the neighbouring page, both ease sideways by OFFSET_RANGE, and when the slide
 * ends their references swap so warriorHolderController is the one in view again. Team edits,
 * sales and slot purchases end in UpdateAllUIs, which redraws counts, team slots, the page,
 * drop-slot locks, drag overlays and attack power. Awake builds the drag overlays and the second
 * holder, and Start then wires the buttons and draws everything for the first time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TeamSettingPopup : BonUI_PopupContent
{
    #region Static Member

    /// <summary>
    /// Set in Initialize and cleared in OnDestroy, so it points at a popup only while one exists.
    /// </summary>
    public static TeamSettingPopup controller;

    /// <summary>
    /// Depth of the popup itself. Show puts the holder panel one above it and the drag overlay
    /// panel two above it, for example 21 and 22, so dragged warriors draw over the slots.
    /// </summary>
    private const int DEPTH_POPUP = 20;

    /// <summary>
    /// Shows the warrior count against storage capacity, for example "9/8".
    /// </summary>
    private const string FORMAT_PAGE_AMOUNT = "{0}/{1}";

    /// <summary>
    /// Horizontal distance in local units between the holder in view and the parked holder. A page
    /// turn moves both holders by this amount.
    /// </summary>
    private const float OFFSET_RANGE = 360.0f;

    #endregion

    #region - Public Members -

    public UILabel teamAttackPowerLabel;
    public UILabel auraPercentLabel;
    /// <summary>
    /// Written by UpdateTeamAttackPowerLabel as the rounded aura bonus, with negative bonuses
    /// stored as 0.
    /// </summary>
    public static float shamanAuraPercent;
    public UILabel pageAmountLabel;

    /// <summary>
    /// Shown only while the rounded aura bonus is above zero.
    /// </summary>
    public GameObject upgradeBadge;

    public NGUI_Button summonButton;
    public NGUI_Button fusionButton;
    public NGUI_Button closeButton;

    /// <summary>
    /// Read from CombatDataCenter's stored list in Initialize. A warrior's position in this list
    /// fixes its page and slot: stored index = page * numberOfWarriorPerPage + slot.
    /// </summary>
    [HideInInspector]
    public List<CombatDataCenter.CompanionUnit> companionList;
    public UIPanel warriorHolderPanel;
    /// <summary>
    /// The holder currently on screen. SwapHolderController exchanges it with
    /// _subWarriorHolderController after every page slide.
    /// </summary>
    public TeamSettingWarriorHolderController warriorHolderController;
    public NGUI_Button leftButton;
    public NGUI_Button rightButton;
    public PageIndicatorUI pageIndicatorUI;
    /// <summary>
    /// Clone made in SetupWarriorHolders. Before a slide it is placed OFFSET_RANGE to one side and
    /// filled with the neighbouring page.
    /// </summary>
    private TeamSettingWarriorHolderController _subWarriorHolderController;

    /// <summary>
    /// Zero-based current page. The page-drawing methods wrap it into the range 0 to pageCount - 1.
    /// </summary>
    private int _mPage;

    public UIPanel dragableWarriorPanel;

    #endregion

    #region - Private Members -
    
    /// <summary>
    /// One flag per drop locator, rebuilt by SetNumberOfDropSlot. A flag is true when that team
    /// slot accepts drops.
    /// </summary>
    public List<bool> dragableBoolean;
    /// <summary>
    /// Indexed in step with the drop locators. A label is shown with its unlock text over each
    /// locked team slot.
    /// </summary>
    public List<UILabel> bgGroupLabel;
    private TeamSettingSlotController _teamSettingSlotController;
    private DragAndDropUIController _dragAndDropUIController;
    /// <summary>
    /// One overlay per team-slot locator. The drag delegates reach it with dragIndex -
    /// numberOfWarriorPerPage.
    /// </summary>
    private DragableWarriorUI[] _upperDragableWarriorUIs;
    /// <summary>
    /// One overlay per lower holder slot. The drag delegates reach it with dragIndex below
    /// numberOfWarriorPerPage.
    /// </summary>
    private DragableWarriorUI[] _dragableWarriorUIs;
    private int _mDragIndex = -1;
    /// <summary>
    /// Slots per page. It is also the split in drag and click indices: values below it are holder
    /// slots, and values from it upward are team slots offset by it.
    /// </summary>
    private int numberOfWarriorPerPage = 8;

    #endregion

    #region - Public Methods -

    /// <summary>
    /// Opens the popup through the base class, shows the warrior count, lifts the two inner panels
    /// above the popup depth and hides the preview popup's sprite warriors. The close button shows
    /// them again.
    /// </summary>
    public static void Show()
    {
        TeamSettingPopup teamSettingPopup = (TeamSettingPopup)BonUI_PopupContent.Show(DEPTH_POPUP, 6, "Team Setting Popup");
        teamSettingPopup.UpdateWarriorAmountText();

        teamSettingPopup.warriorHolderPanel.depth = DEPTH_POPUP + 1;
        teamSettingPopup.dragableWarriorPanel.depth = DEPTH_POPUP + 2;
        if (TeamPreviewPopup.instance != null) 

			TeamPreviewPopup.instance.HideSpriteWarriors();
    }

    #endregion

    #region - Private Methods -

    /// <summary>
    /// Clones the holder into a second one parked OFFSET_RANGE to the right, then gives both
    /// holders the slot-expander click handler and wires the arrows. Each arrow fills the parked
    /// holder with the neighbouring page, slides both, and swaps the references when the easing
    /// finishes.
    /// </summary>
    private void SetupWarriorHolders()
    {
        GameObject warriorHolderObj = Instantiate(warriorHolderController.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        if (warriorHolderObj != null)
        {
            // The same parent and scale keep the clone aligned with the original. The offset puts
            // it one page-width to the right.
            warriorHolderObj.transform.parent = warriorHolderController.transform.parent;
            warriorHolderObj.transform.localScale = Vector3.one;
            warriorHolderObj.transform.localPosition = warriorHolderController.transform.localPosition + Vector3.right * OFFSET_RANGE;

            _subWarriorHolderController = warriorHolderObj.GetComponent<TeamSettingWarriorHolderController>();
        }

        // The clone ends up under warriorHolderPanel, whose depth Show sets above the popup.
        _subWarriorHolderController.transform.parent = warriorHolderPanel.transform;

        // Both holders carry the expand-slot button shown on the last page.
        foreach (TeamSettingWarriorHolderController holder in new[] { warriorHolderController, _subWarriorHolderController })
        {
            if (holder.slotExpander != null && holder.slotExpander.slotExpanderButton != null)
            {
                holder.slotExpander.slotExpanderButton.onButtonclicked = OnSlotExpanderClicked;
            }
        }

        // Turns to the next page. It logs an analytics event, places the hidden holder on the
        // right, fills it with the page after _mPage, and slides both holders left.
        rightButton.buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("TEAM_CLICK_PREVIOUS");
            // switch page
            _subWarriorHolderController.transform.localPosition = warriorHolderController.transform.localPosition + Vector3.right * OFFSET_RANGE;
            // This call also sets _mPage to the new page, wrapping past the last page to 0, so the
            // count text, the expander check and the finish callback all see the incoming page.
            UpdateSubWarriorHolderPanelUI(_mPage + 1);
            UpdateWarriorAmountText();

            // hide 
            HideDragableWarriorUI();

			// The incoming holder shows its expander only when the new page is the last one and
			// one more slot can still be bought.
			if (_subWarriorHolderController.slotExpander != null) {
				_subWarriorHolderController.slotExpander.ToggleVisibility(_mPage == pageCount - 1 &&
					CombatDataCenter.instance.IsWarriorSlotsExpandable(1));
			}

            // Both holders move left by OFFSET_RANGE over 0.5 s: the visible one leaves, and the
            // parked one lands where the visible one was.
            warriorHolderController.moveAction.Easing(
                warriorHolderController.transform.localPosition + Vector3.right * -OFFSET_RANGE, 0.5f, EasingType.EaseOutQuad);
            _subWarriorHolderController.moveAction.Easing(
                _subWarriorHolderController.transform.localPosition + Vector3.right * -OFFSET_RANGE, 0.5f, EasingType.EaseOutQuad);

            // The arrows stay hidden during the slide so that no second page turn starts before
            // the swap. UpdateLeftRightButton restores them.
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);

            // The callback is replaced on every click. Swapping first makes the redraws that
            // follow target the holder now in view, and the drag overlays come back only after
            // they line up with its slots again.
            warriorHolderController.moveAction.finishEasingDelegate = delegate
            {
                SwapHolderController();
                UpdateLeftRightButton();
                UpdateDragableWarriorUI();
                UpdateFavoriteIcon(_mPage);
            };
        };

        // Turns to the previous page. This mirrors the right arrow: the hidden holder is placed on
        // the left, filled with _mPage - 1 (which wraps from 0 to the last page), and both holders
        // slide right.
        leftButton.buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("TEAM_CLICK_NEXT");
            _subWarriorHolderController.transform.localPosition = warriorHolderController.transform.localPosition + Vector3.right * -OFFSET_RANGE;
            UpdateSubWarriorHolderPanelUI(_mPage - 1);
            UpdateWarriorAmountText();

            HideDragableWarriorUI();

			if (_subWarriorHolderController.slotExpander != null) {
				_subWarriorHolderController.slotExpander.ToggleVisibility(_mPage == pageCount - 1 &&
					CombatDataCenter.instance.IsWarriorSlotsExpandable(1));
			}

            // Both holders move right by OFFSET_RANGE over 0.5 s, so the holder that was parked on
            // the left comes into view.
            warriorHolderController.moveAction.Easing(warriorHolderController.transform.localPosition + Vector3.right * OFFSET_RANGE, 0.5f, EasingType.EaseOutQuad);
            _subWarriorHolderController.moveAction.Easing(_subWarriorHolderController.transform.localPosition + Vector3.right * OFFSET_RANGE, 0.5f, EasingType.EaseOutQuad);

            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);

            warriorHolderController.moveAction.finishEasingDelegate = delegate
            {
                SwapHolderController();
                UpdateLeftRightButton();
                UpdateDragableWarriorUI();
                UpdateFavoriteIcon(_mPage);
            };
        };
    }

    /// <summary>
    /// Buys one more storage slot for one gem; slots and purse change once the server has them.
    /// </summary>
    private void OnSlotExpanderClicked(bool isExpandable)
    {
        // The confirmation callback runs the checks. Without enough gems it shows the
        // not-enough-cash popup and stops.
        ExpandingSpacePopup.Show(1, !isExpandable, delegate
        {
            VirtualPurse.Currency gems = VirtualPurse.instance.currencyDict["HardCash"];
            if (!gems.CheckIfEnough(1))
            {
                MapSceneController.ShowNotEnoughCashPopup(gems.keyID);
                return;
            }
            // Checked again at confirmation. If no slot can be added, nothing is charged or
            // uploaded.
            if (!CombatDataCenter.instance.IsWarriorSlotsExpandable(1))
            {
                return;
            }
            // Uploads a purse copy with one gem less (10 gems are uploaded as 9) together with the
            // new slot data. The local slot expansion, Spend and redraw happen only inside the
            // upload callback.
            Dictionary<string, object> purseData = VirtualPurse.instance.GetPrefData();
            (purseData["VirtualPurse"] as Dictionary<string, object>)["HardCash"] = gems.cash - 1;
            RestAPI.Module.RestAPIController.instance.UploadDataWithUI(delegate
            {
                CombatDataCenter.instance.ExpandingMoreSlots(1);
                gems.Spend(1);
                UpdateAllUIs();
            }, purseData, CombatDataCenter.GetPrefWarriorSlot(1));
        });
    }

    /// <summary>
    /// Text is count/capacity. It turns red only when there are more warriors than storage, for
    /// example 10/8 is red and 8/8 is white.
    /// </summary>
    private void UpdateWarriorAmountText()
    {
        pageAmountLabel.text = string.Format(FORMAT_PAGE_AMOUNT, companionList.Count, CombatDataCenter.instance.GetStorageAmount());
        pageAmountLabel.color = companionList.Count > CombatDataCenter.instance.GetStorageAmount() ? Color.red : Color.white;
    }

    /// <summary>
    /// Swaps the references only. The transforms stay where the slide left them, so the holder
    /// sitting in view becomes warriorHolderController.
    /// </summary>
    private void SwapHolderController()
    {
        var temp = warriorHolderController;

        warriorHolderController = _subWarriorHolderController;
        _subWarriorHolderController = temp;
    }

    /// <summary>
    /// Enough pages for every warrior (9 warriors at 8 per page give two pages); when slots can be
    /// expanded, one slot more is counted for the plus slot, so 8 warriors give two pages.
    /// </summary>
    private int pageCount
    {
        get
        {
            // Adding one less than the page size before integer division rounds up. With no
            // warriors and no room to expand the result is 0, and the page methods still settle on
            // page 0.
            return (companionList.Count + (CombatDataCenter.instance.IsWarriorSlotsExpandable(1) ? numberOfWarriorPerPage : numberOfWarriorPerPage - 1)) / numberOfWarriorPerPage;
        }
    }

    /// <summary>
    /// Wraps the page, stores it in _mPage, refreshes the indicator and arrows, then fills the
    /// visible holder. Example with storage 10, 7 warriors and not over-stacked: slots 0–6 show
    /// warriors, 7–9 are empty Normal slots, 10 is Plus, and the rest are Blank.
    /// </summary>
    public void UpdateWarriorHolderPanelUI(int page)
    {
        // Wrapping makes -1 the last page and pageCount page 0, so arrow steps cycle around.
        if (page < 0)
        {
            page = pageCount - 1;
        }
        else if (page >= pageCount)
        {
            page = 0;
        }
        _mPage = page;

        UpdatePageIndicator();
        UpdateLeftRightButton();

        for (int posIndex = 0; posIndex < warriorHolderController.warriorSlots.Length; posIndex++)
        {
            // Stored index for this slot, for example page 2, slot 3 → 19.
            var index = page * numberOfWarriorPerPage + posIndex;
            if (index < companionList.Count && index < CombatDataCenter.instance.GetStorageAmount())
            {
                CombatDataCenter.CompanionUnit unit = companionList[index];
                // The flag computed from positionInTeamIndex != -1 marks warriors already placed
                // in the team.
                warriorHolderController.warriorUISlot.SetSlot(posIndex, WarriorUISlotProperty.SlotType.Normal, true,
                    unit.starLevel, unit.displayLevel, unit.type,
                    unit.positionInTeamIndex != -1, true, false);
            }
            else if (index < companionList.Count && index >= CombatDataCenter.instance.GetStorageAmount())
            {
                CombatDataCenter.CompanionUnit unit = companionList[index];
                // Warriors stored past capacity, for example indices 8 and 9 with storage 8, are
                // drawn as Overflow.
                warriorHolderController.warriorUISlot.SetSlot(posIndex, WarriorUISlotProperty.SlotType.Overflow, true,
                    unit.starLevel, unit.displayLevel, unit.type,
                    unit.positionInTeamIndex != -1, true, false);
            }
            else
            {
                if (index < CombatDataCenter.instance.GetStorageAmount())
                {
                    warriorHolderController.warriorUISlot.SetSlot(posIndex, WarriorUISlotProperty.SlotType.Normal,
                        false, 1, 1, WarriorType.None, false, true, false);
                }
                else if (index == CombatDataCenter.instance.GetStorageAmount() && !CombatDataCenter.instance.IsOverStacked() ||
                    (index == companionList.Count && CombatDataCenter.instance.IsOverStacked()))
                {
                    // && binds before ||. The Plus slot sits right after capacity when not
                    // over-stacked, and right after the last warrior when over-stacked.
                    warriorHolderController.warriorUISlot.SetSlot(posIndex, WarriorUISlotProperty.SlotType.Plus, false,
                        1, 1, WarriorType.None, false, true, false);
                }
                else
                {
                    // Every other index past both the list and capacity is a Blank slot.
                    warriorHolderController.warriorUISlot.SetSlot(posIndex, WarriorUISlotProperty.SlotType.Blank,
                        false, 1, 1, WarriorType.None, false, true, false);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same page wrap and indicator and arrow refresh, then redraws the stored,
    /// in-capacity warriors of the page with their favourite flag. UpdateAllUIs runs it after
    /// UpdateWarriorHolderPanelUI, which passes false for that flag.
    /// </summary>
    public void UpdateFavoriteIcon(int page)
    {
        if (page < 0)
        {
            page = pageCount - 1;
        }
        else if (page >= pageCount)
        {
            page = 0;
        }
        _mPage = page;

        UpdatePageIndicator();
        UpdateLeftRightButton();

        for (int posIndex = 0; posIndex < _subWarriorHolderController.warriorSlots.Length; posIndex++)
        {
            var index = page * numberOfWarriorPerPage + posIndex;
            if (index < companionList.Count && index < CombatDataCenter.instance.GetStorageAmount())
            {
                CombatDataCenter.CompanionUnit unit = companionList[index];
                warriorHolderController.warriorUISlot.SetSlot(posIndex, WarriorUISlotProperty.SlotType.Normal, true,
                    unit.starLevel, unit.displayLevel, unit.type,
                    unit.positionInTeamIndex != -1, true, unit.isFavorite);
            }
        }
    }

    /// <summary>
    /// Applies the same slot rules as UpdateWarriorHolderPanelUI but draws into the parked holder
    /// before a slide. It also moves _mPage to the target page before the slide starts.
    /// </summary>
    public void UpdateSubWarriorHolderPanelUI(int page)
    {
        if (page < 0)
        {
            page = pageCount - 1;
        }
        else if (page >= pageCount)
        {
            page = 0;
        }
        _mPage = page;

        UpdatePageIndicator();
        UpdateLeftRightButton();

        for (int posIndex = 0; posIndex < _subWarriorHolderController.warriorSlots.Length; posIndex++)
        {
            var index = page * numberOfWarriorPerPage + posIndex;
            if (index < companionList.Count && index < CombatDataCenter.instance.GetStorageAmount())
            {
                CombatDataCenter.CompanionUnit unit = companionList[index];
                _subWarriorHolderController.warriorUISlot.SetSlot(posIndex, WarriorUISlotProperty.SlotType.Normal, true,
                    unit.starLevel, unit.displayLevel, unit.type,
                    unit.positionInTeamIndex != -1, true, false);
            }
            else if (index < companionList.Count && index >= CombatDataCenter.instance.GetStorageAmount())
            {
                CombatDataCenter.CompanionUnit unit = companionList[index];
                _subWarriorHolderController.warriorUISlot.SetSlot(posIndex, WarriorUISlotProperty.SlotType.Overflow, true,
                    unit.starLevel, unit.displayLevel, unit.type,
                    unit.positionInTeamIndex != -1, true, false);
            }
            else
            {
                if (index < CombatDataCenter.instance.GetStorageAmount())
                {
					_subWarriorHolderController.warriorUISlot.SetSlot(posIndex,
						WarriorUISlotProperty.SlotType.Normal, false, 1, 1, WarriorType.None, false, true, false);
                }
                else if (index == CombatDataCenter.instance.GetStorageAmount() && !CombatDataCenter.instance.IsOverStacked() ||
                    (index == companionList.Count && CombatDataCenter.instance.IsOverStacked()))
                {
					_subWarriorHolderController.warriorUISlot.SetSlot(posIndex,
						WarriorUISlotProperty.SlotType.Plus, false, 1, 1, WarriorType.None, false, true, false);
                }
                else
                {
                    _subWarriorHolderController.warriorUISlot.SetSlot(posIndex,
                        WarriorUISlotProperty.SlotType.Blank, false, 1, 1, WarriorType.None, false, true, false);
                }
            }
        }
    }

    /// <summary>
    /// A single page or none shows Display(0, 0). Otherwise, for example, page 1 of 3 shows
    /// Display(1, 3).
    /// </summary>
    public void UpdatePageIndicator()
    {
        if (pageCount <= 1)
        {
            pageIndicatorUI.Display(0, 0);
        }
        else
        {
            pageIndicatorUI.Display(_mPage, pageCount);
        }
    }

    /// <summary>
    /// The left arrow is hidden on the first page and the right arrow on the last, so the arrows
    /// themselves never trigger page wrapping.
    /// </summary>
    public void UpdateLeftRightButton()
    {
        leftButton.gameObject.SetActive(_mPage != 0);
        rightButton.gameObject.SetActive(_mPage != (pageCount - 1));
    }

    /// <summary>
    /// Opens the first amount team slots. For example, amount 3 with 5 locators gives true, true,
    /// true, false, false.
    /// </summary>
    public void SetNumberOfDropSlot(int amount)
    {
        dragableBoolean = new List<bool>();
        for (int i = 0; i < _dragAndDropUIController.dropLocators.Count; i++)
        {
            _dragAndDropUIController.dropLocators[i].gameObject.SetActive(i < amount);
            dragableBoolean.Add(i < amount);
        }
    }

    /// <summary>
    /// Reads one character per team slot, and "0" locks that slot: its locator is hidden and its
    /// label shows the unlock text. The loop stops at whichever of the code and the locators is
    /// shorter, so "110" opens slots 0 and 1 and locks slot 2.
    /// </summary>
    public void SetNumberOfDropSlot(string code)
    {
        dragableBoolean = new List<bool>();
        for (int i = 0; i < _dragAndDropUIController.dropLocators.Count && i < code.Length; i++)
        {
            _dragAndDropUIController.dropLocators[i].gameObject.SetActive(code.Substring(i, 1) != "0");
            bgGroupLabel[i].gameObject.SetActive(code.Substring(i, 1) == "0");
            bgGroupLabel[i].text = MapSelectContent.GetUnlockLabel(i);
            dragableBoolean.Add(code.Substring(i, 1) != "0");
        }
    }

    /// <summary>
    /// Gets the team-slot controller, adds the drag controller and wires the click, drag-start and
    /// drop delegates. It then creates one overlay per holder slot, registering those first,
    /// followed by one per team slot.
    /// </summary>
    private void InstantiateDragableWarriors()
    {
        _teamSettingSlotController = transform.GetComponent<TeamSettingSlotController>();

        _dragAndDropUIController = transform.GetOrAddComponent<DragAndDropUIController>();
        // A click below numberOfWarriorPerPage opens the warrior details popup for that stored
        // warrior. A click from that index upward takes a warrior out of the team.
        _dragAndDropUIController.onClickDelegate = delegate(int clickIndex)
        {
            // clicked in below slot
            if (clickIndex < numberOfWarriorPerPage)
            {
                // Clicks on holder slots are ignored until the tutorial has ended.
                if (!Tutorial.TutorialModuleManager.isEndTutorial) return;

                // Maps the slot on the current page to a stored index, for example page 1, slot 2
                // → 10. Empty slots at or past the count do nothing.
                int storedIndex = GetStoredIndex(_mPage, clickIndex);
                if (storedIndex < companionList.Count)
                {
                    // confirm sell button clicked delegate
                    CombatDataCenter.CompanionUnit unit = companionList[storedIndex];
                    DisplayWarriorPopup.Show(storedIndex, unit, () =>
                        {
                            ConfirmSellPopup.Show(95, delegate
                            {
                                ConfirmSellPopup.Hide();
                            }, delegate
                            {
                                // local replace virtual purse
                                List<CombatDataCenter.CompanionUnit> tempList = new List<CombatDataCenter.CompanionUnit>(companionList);
                                // The upload uses a copy without the sold unit, so companionList
                                // changes only when SellWarrior runs in the upload callback.
                                tempList.Remove(unit);

                                var purse_Data = BonSinglatonTemplate<VirtualPurse>.instance.GetPrefData();
                                // The soft cash uploaded is the current amount plus the selling
                                // cost, for example 500 + 120 → 620.
                                int sellingCost = FusionManager.GetSellingCost(unit.level, unit.type);
                                (purse_Data["VirtualPurse"] as Dictionary<string, object>)["SoftCash"] =
                                    BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].cash + sellingCost;

                                var companionUnitData = CombatDataCenter.GetPrefWarriorDataWithReplace(tempList);
                                var summonSoulCount = CombatDataCenter.GetPrefWarriorNumber(-1);

                                RestAPI.Module.RestAPIController.instance.UploadDataWithUI(delegate
                                {
                                    SummonWarriorData.SellWarrior(storedIndex, unit.type);
                                    UpdateAllUIs();
                                }, purse_Data, companionUnitData, summonSoulCount);
                            });
                        }, delegate
						{
							// After the favourite toggle is used, the stored list is re-sorted
							// with SortByName and everything is redrawn, so each page follows the
							// new order.
							if (DisplayWarriorPopup.isClickFavorite){
								CombatDataCenter.instance.storedCompanionList.Sort(CombatDataCenter.SortByName);
								UpdateAllUIs();
							}
						},
						delegate
						{
							DisplayWarriorPopup.Instance.SetFavoriteWarriors(storedIndex, false);
						}, unit.type, true);
                }
            }
            // clicked in upper slot 
            else
            {
                // Team slot = click index minus the page size, for example click 10 → team slot 2.
                // Setting that unit's position to -1 takes it out of the team.
                int realTeamIndex = clickIndex - numberOfWarriorPerPage;
                int storedIndex = GetStoredIndexFromTeamSetupIndex(realTeamIndex);
                if (storedIndex >= companionList.Count)
                {
                    return;
                }

                companionList[storedIndex].positionInTeamIndex = -1;
                UpdateAllUIs();
            }
        };
        // Sets the dragged overlay's sprite from the unit's type and star level and blanks its
        // labels. Indices outside the list leave the overlay as it is.
        _dragAndDropUIController.onDragStartDelegate = delegate(int dragIndex)
        {
            _mDragIndex = dragIndex;

            if (dragIndex < numberOfWarriorPerPage)
            {
                int index = GetStoredIndex(_mPage, dragIndex);
                if (index < 0 || index >= companionList.Count) return;

                CombatDataCenter.CompanionUnit unit = companionList[index];
                _dragableWarriorUIs[dragIndex].node.SpriteName = WarriorUISlotProperty.GetWarriorSpriteNameFromElement(unit.type, unit.starLevel);
                _dragableWarriorUIs[dragIndex].levelLabel.text = string.Empty;
                _dragableWarriorUIs[dragIndex].elementLabel.text = string.Empty;
            }
            else
            {
                int realTeamIndex = dragIndex - numberOfWarriorPerPage;
                int index = GetStoredIndexFromTeamSetupIndex(realTeamIndex);
                if (index < 0 || index >= companionList.Count) return;

                CombatDataCenter.CompanionUnit unit = companionList[index];
                _upperDragableWarriorUIs[realTeamIndex].node.SpriteName = WarriorUISlotProperty.GetWarriorSpriteNameFromElement(unit.type, unit.starLevel);
                _upperDragableWarriorUIs[realTeamIndex].levelLabel.text = string.Empty;
                _upperDragableWarriorUIs[realTeamIndex].elementLabel.text = string.Empty;
            }
        };
        // Resolves the dragged warrior the same way clicks do. A drop snaps back without changes
        // onto the warrior's own slot, for an empty index, or for a Soulforce type dropped on a
        // team slot. Otherwise the team assignments are exchanged and everything is redrawn.
        _dragAndDropUIController.onDropFinishDelegate = delegate(int dragIndex, int dropIndex, JalratraUI_DragableItem obj, GameObject locator)
        {
            int realStoreIndex = -1;

            if (dragIndex < numberOfWarriorPerPage)
            {
                realStoreIndex = GetStoredIndex(_mPage, dragIndex);
            }
            else
            {
                int realTeamIndex = dragIndex - numberOfWarriorPerPage;
                realStoreIndex = GetStoredIndexFromTeamSetupIndex(realTeamIndex);
            }

            if (companionList[realStoreIndex].positionInTeamIndex == dropIndex)
            {
                obj.SnapBack();
                return;
            }

            if (realStoreIndex >= companionList.Count)
            {
                obj.SnapBack();
                return;
            }

            CombatDataCenter.CompanionUnit unitDrag = companionList[realStoreIndex];

            // Types whose name contains "Soulforce" may only take a negative dropIndex, which is
            // never a team slot.
            if (unitDrag.type.ToString().Contains("Soulforce") && dropIndex >= 0)
			{
                obj.SnapBack();
                return;
            }

            // Whoever holds the target team slot takes the dragged warrior's old position. If A in
            // slot 2 is dropped on B in slot 4, B moves to 2 and A to 4. If A came from the holder
            // (-1), B leaves the team.
            for (int i = 0; i < companionList.Count; i++)
            {
                if (dropIndex >= 0 && companionList[i].positionInTeamIndex == dropIndex)
                {
                    companionList[i].positionInTeamIndex = unitDrag.positionInTeamIndex;
                }
            }

            unitDrag.positionInTeamIndex = dropIndex;

            if (TeamPreviewPopup.instance != null)
            {
                TeamPreviewPopup.instance.SetSlotColor(dropIndex, Color.white, false);
            }

            // Redrawing before the tutorial check lets the trigger see the new team.
            UpdateAllUIs();

            //tutorial
            Tutorial.TutorialModuleManager.instance.CheckTutorialTrigger(Tutorial.TutorialModuleManager.TutorialTrigger.DragWarriorToSlot);

            // The overlay snaps back even after a successful drop. UpdateAllUIs has already
            // redrawn the slots with the new assignment.
            obj.SnapBack();
        };

        // Overlay positions come from the visible holder's slots at Awake. The overlays live in
        // their own panel and do not slide with the holders, which is why page turns hide them.
        Transform[] containerTrasforms = new Transform[warriorHolderController.warriorSlots.Length];
        for (int i = 0; i < warriorHolderController.warriorSlots.Length; ++i)
        {
            containerTrasforms[i] = warriorHolderController.warriorSlots[i].transform;
        }

        _dragableWarriorUIs = new DragableWarriorUI[containerTrasforms.Length];
        _upperDragableWarriorUIs = new DragableWarriorUI[_teamSettingSlotController.locators.Length];

        // One prefab, loaded from Resources, serves both the holder overlays and the team
        // overlays.
        var resource = Resources.Load("UI/Misc/DragableWarrior") as GameObject;

        for (int i = 0; i < containerTrasforms.Length; i++)
        {
            var dragableObj = Instantiate(resource, containerTrasforms[i].position, Quaternion.identity) as GameObject;
            dragableObj.transform.parent = dragableWarriorPanel.transform;
            dragableObj.transform.localScale = Vector3.one;

            DragableWarriorUI dragableWarriorUI = dragableObj.GetComponent<DragableWarriorUI>();
            _dragAndDropUIController.AddDragableObject(dragableWarriorUI);
            dragableWarriorUI.slotPos = dragableWarriorUI.transform.localPosition;
            // Overlays start inactive. UpdateDragableWarriorUI turns on the ones over filled
            // slots.
            dragableWarriorUI.gameObject.SetActive(false);
            _dragableWarriorUIs[i] = dragableWarriorUI;
        }

        for (int i = 0; i < _teamSettingSlotController.locators.Length; i++)
        {
            var dragableObj = Instantiate(resource,
                _teamSettingSlotController.locators[i].transform.position, Quaternion.identity) as GameObject;
            dragableObj.transform.parent = dragableWarriorPanel.transform;
            dragableObj.transform.localScale = Vector3.one;

            DragableWarriorUI dragableWarriorUI = dragableObj.GetComponent<DragableWarriorUI>();
            _dragAndDropUIController.AddDragableObject(dragableWarriorUI);
            dragableWarriorUI.slotPos = dragableWarriorUI.transform.localPosition;
            dragableWarriorUI.gameObject.SetActive(false);
            _upperDragableWarriorUIs[i] = dragableWarriorUI;
        }
    }

    /// <summary>
    /// For each team slot, draws the warrior placed there or an empty Normal slot. Any empty team
    /// slot also sets CompanionManager.firstShaman to null.
    /// </summary>
    public void UpdateTeamSettingSlotUI()
    {
        var uppperPanelIndices = GetUpperPanelIndex();

        for (int i = 0; i < uppperPanelIndices.Length; ++i)
        {
            if (uppperPanelIndices[i] == -1)
            {
                _teamSettingSlotController.warriorUISlot.SetSlot(i, WarriorUISlotProperty.SlotType.Normal, false,
                    1, 1, WarriorType.None, false, true, false);

                CompanionManager.firstShaman = null;
            }
            else
            {
                CombatDataCenter.CompanionUnit unit = companionList[uppperPanelIndices[i]];
                // positionInTeamIndex equals i here, because GetUpperPanelIndex fills each entry
                // from that same position.
                _teamSettingSlotController.warriorUISlot.SetSlot(unit.positionInTeamIndex,
                    WarriorUISlotProperty.SlotType.Normal, true,
                    unit.starLevel, unit.displayLevel, unit.type,
                    false, true, false);
            }
        }
    }

    /// <summary>
    /// Hides only the holder overlays. The team-slot overlays stay, since the team slots do not
    /// slide.
    /// </summary>
    public void HideDragableWarriorUI()
    {
        for (int i = 0; i < _dragableWarriorUIs.Length; i++)
        {
            _dragableWarriorUIs[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on holder overlays for the filled slots of the current page. With 11 warriors, page 0
    /// enables all 8 and page 1 enables slots 0–2. Team overlays are on only where a warrior is
    /// placed.
    /// </summary>
    public void UpdateDragableWarriorUI()
    {
        for (int i = 0; i < _dragableWarriorUIs.Length; i++)
        {
            _dragableWarriorUIs[i].gameObject.SetActive(i < GetMaxSubIndex(_mPage));
        }

        var uppperPanelIndices = GetUpperPanelIndex();
        for (int i = 0; i < _upperDragableWarriorUIs.Length; i++)
        {
            _upperDragableWarriorUIs[i].gameObject.SetActive(uppperPanelIndices[i] != -1);
        }
    }

    /// <summary>
    /// isUsingMasterTeam is switched off for the calculation and restored afterwards if it was on.
    /// The label shows team power plus hero power.
    /// </summary>
    private void UpdateTeamAttackPowerLabel()
    {
        bool tempBool = false;
        if (CombatDataCenter.instance.isUsingMasterTeam)
        {
            tempBool = true;
            CombatDataCenter.instance.isUsingMasterTeam = false;
        }

        float bonusMultiplier;
        float teamAttackPower = CompanionManager.GetBackTeamAttackPower(out bonusMultiplier);
        float heroAttackPower = CompanionManager.GetHeroAttackPower();
        teamAttackPowerLabel.text = (teamAttackPower + heroAttackPower).ToString();

        // A multiplier of 1.15 gives 15%. A multiplier of 0.9 gives -10%, stores 0 in
        // shamanAuraPercent and hides the badge, while the label still reads "-10%".
        int finalBonusPercent = Mathf.RoundToInt((bonusMultiplier - 1) * 100);
        shamanAuraPercent = finalBonusPercent > 0 ? finalBonusPercent : 0;
        upgradeBadge.SetActive(finalBonusPercent > 0);
        auraPercentLabel.text = string.Format("{0}%", finalBonusPercent);

        if (tempBool)
        {
            CombatDataCenter.instance.isUsingMasterTeam = true;
        }
    }

    public static void Hide()
    {
        Hide(DEPTH_POPUP);
    }

    /// <summary>
    /// Summon and fusion open their popups and push Show onto the history stack so the player can
    /// come back to this popup. Close hides it, reactivates map select, refreshes the preview
    /// warriors and shows their sprites again, then pops the history. Each team-slot button removes
    /// the warrior placed there.
    /// </summary>
    private void SetupButtonDelegate()
    {
        summonButton.buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("TEAM_CLICK_SUMMON");
            SummonWarriorPopup.Show();
            BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(Show);
        };
        fusionButton.buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("TEAM_CLICK_FUSION");
            FusionPopup.Show();
            BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(Show);
        };
        closeButton.buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("TEAM_CLICK_BACK");
            Hide();

            MapSelectContent.instance.MapSelectContentSetActive(true);
            if (TeamPreviewPopup.instance != null)
            {
                TeamPreviewPopup.instance.SetWarriors();
            }
            if (TeamPreviewPopup.instance != null)
            {
                TeamPreviewPopup.instance.ShowSpriteWarriors();
            }

            BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
        };

        for (int i = 0; i < _teamSettingSlotController.locators.Length; i++)
        {
            // Copied on each iteration so every button's delegate keeps its own slot index instead
            // of sharing the loop variable.
            int index = i;
            _teamSettingSlotController.warriorUISlot.slotButtons[i].buttonClickedDelegate = delegate
            {
                int storedIndex = GetStoredIndexFromTeamSetupIndex(index);
                // An empty team slot has no warrior to remove.
                if (storedIndex == -1)
                {
                    return;
                }
                companionList[storedIndex].positionInTeamIndex = -1;
                UpdateAllUIs();
            };
        }
    }

    /// <summary>
    /// Counts and team slots are drawn before the page. The favourite pass must follow
    /// UpdateWarriorHolderPanelUI, which resets those flags, and the expander on the visible holder
    /// appears only on the last page while another slot can be bought.
    /// </summary>
    public void UpdateAllUIs()
    {
        UpdateWarriorAmountText();
        UpdateTeamSettingSlotUI();
        UpdateWarriorHolderPanelUI(_mPage);
        SetNumberOfDropSlot(CombatDataCenter.CodeOfTeamSlotAvailable);
        UpdateDragableWarriorUI();
        UpdateFavoriteIcon(_mPage);
        UpdateTeamAttackPowerLabel();

		if (warriorHolderController.slotExpander != null) {
			warriorHolderController.slotExpander.ToggleVisibility(_mPage == pageCount - 1 &&
				CombatDataCenter.instance.IsWarriorSlotsExpandable(1));
		}
    }

    /// <summary>
    /// Scales the slot images of both holders to 0.85. The count comes from the visible holder's
    /// locators, and the second holder must already exist, which Awake ensures.
    /// </summary>
    private void SetupWarriorHolderImageScale()
    {
        for (int i = 0; i < warriorHolderController.warriorUISlot.locators.Length; i++)
        {
            warriorHolderController.warriorUISlot.imageViews[i].transform.localScale = Vector3.one * 0.85f;
            _subWarriorHolderController.warriorUISlot.imageViews[i].transform.localScale = Vector3.one * 0.85f;
        }
    }
    #endregion

    #region - MonoBehaviour Events -

    /// <summary>
    /// Leaves no static reference to a destroyed popup.
    /// </summary>
    void OnDestroy()
    {
        controller = null;
    }

    /// <summary>
    /// The overlays are built before the holder is cloned, so they take their positions from the
    /// original holder's slots. Running this in Awake lets Start wire buttons and draw against a
    /// complete setup.
    /// </summary>
    private void Initialize()
    {
        controller = this;
        companionList = CombatDataCenter.instance.storedCompanionList;

        InstantiateDragableWarriors();
        SetupWarriorHolders();
    }

    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Button wiring comes before the first full redraw, and image scaling comes after it.
    /// </summary>
    void Start()
    {
        SetupButtonDelegate();
        UpdateAllUIs();
        SetupWarriorHolderImageScale();
    }
    #endregion

    #region - Override Methods -

    /// <summary>
    /// Redraws everything whenever the popup content is reset.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        UpdateAllUIs();
    }
    #endregion

    #region - Inherited Event Methods -

    /// <summary>
    /// On hide, LimitWarriorTypeForPrototype runs first and then the data center state, including
    /// the team positions edited here, is saved.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();

        CombatDataCenter.instance.LimitWarriorTypeForPrototype();
        CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
    }
    #endregion

    #region - Private Methods -

    /// <summary>
    /// Number of warriors on a page and later pages, never below 0. For example, 11 warriors on
    /// page 1 → 3, and on page 2 → 0.
    /// </summary>
    private int GetMaxSubIndex(int page)
    {
        int result = companionList.Count - (page * numberOfWarriorPerPage);
        if (result < 0) result = 0;
        return result;
    }

    /// <summary>
    /// Linear scan that returns the first stored index placed in that team slot, or -1 if the slot
    /// is empty.
    /// </summary>
    public int GetStoredIndexFromTeamSetupIndex(int posIndex)
    {
        for (int i = 0; i < companionList.Count; i++)
        {
            if (companionList[i].positionInTeamIndex == posIndex)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Takes every warrior out of the team by setting all positions to -1.
    /// </summary>
    private void ResetTeamSetupIndex()
    {
        for (int i = 0; i < companionList.Count; i++)
        {
            companionList[i].positionInTeamIndex = -1;
        }
    }

    /// <summary>
    /// One entry per team locator: -1 when the slot is empty, otherwise the stored index of the
    /// warrior there. If unit 4 sits in team slot 1, entry 1 is 4. When two units claim one slot,
    /// the later one wins.
    /// </summary>
    private int[] GetUpperPanelIndex()
    {
        int[] indices = new int[_teamSettingSlotController.locators.Length];

        for (int i = 0; i < indices.Length; i++)
        {
            indices[i] = -1;
        }

        for (int i = 0; i < companionList.Count; ++i)
        {
            if (companionList[i].positionInTeamIndex != -1)
            {
                indices[companionList[i].positionInTeamIndex] = i;
            }
        }

        return indices;
    }

    /// <summary>
    /// Page of a stored index, for example 19 → page 2.
    /// </summary>
    private int GetPageFromIndex(int index)
    {
        return index / numberOfWarriorPerPage;
    }

    /// <summary>
    /// Slot of a stored index within its page, for example 19 → 3.
    /// </summary>
    private int GetSubIndex(int index)
    {
        return index % numberOfWarriorPerPage;
    }

    /// <summary>
    /// Inverse of the two helpers above, for example (2, 3) → 19.
    /// </summary>
    private int GetStoredIndex(int page, int subIndex)
    {
        return page * numberOfWarriorPerPage + subIndex;
    }
    #endregion
}
