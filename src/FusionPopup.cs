/*
 * A popup that lets the player fuse or evolve warriors. The player drags a base warrior and
 * material warriors from a paged storage list into upper slots, sees a preview of the result and
 * its cost, and then uploads it. All selection state lives in the shared companionList: each
 * unit's positionInFusionIndex is -1 when it is unslotted, BASE_WARRIOR when it is the base, or an
 * upper-slot index when it is a material. Handlers change that field and then call UpdateAllUIs,
 * which recomputes everything from it. The fusion button reads the prediction that UpdateFusionUI
 * cached, and it changes the live list only inside the upload's success callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Tutorial;
using Tutorial.UI;
using Flurry;

public class FusionPopup : BonUI_PopupContent
{
	/// <summary>
	/// The bottom panel shows this many slots per page. Drag and click indices below it refer to
	/// bottom slots, and indices at or above it are upper slots offset by this count. The holder
	/// loops use a literal 8 that must stay equal to this value.
	/// </summary>
	private const int NUMBER_OF_WARRIOR_PER_PAGE = 8;
    private const int DEPTH_POPUP = 20;
	private const string STRING_KEY = "Fusion Popup";
	/// <summary>
	/// Material XP multipliers used in UpdateFusionUI. A material of the same type as the base
	/// counts double (bonusXpName), and one of the same element counts ×1.5.
	/// </summary>
	private const float bonusXpElement = 1.5f;
	private const float bonusXpName = 2.0f;
	/// <summary>
	/// Font sizes for expText that SetExpFontSize picks: thaiSize when the current language is
	/// Thai, otherwise engSize.
	/// </summary>
	private const int thaiSize = 70;
	private const int engSize = 130;

	/// <summary>
	/// Set in Initialize and cleared in OnDestroy, so it refers to the live instance only while one
	/// exists.
	/// </summary>
	public static FusionPopup controller;
	
	public NGUI_Button closeButton;
	public UILabel headerLabel;
	public NGUI_Button summonWarriorPopupButton;
	public UILabel expText;

	/// <summary>
	/// Holds the same list object as CombatDataCenter.instance.storedCompanionList, not a copy, so
	/// slot changes made here are visible to the data center and are saved by it.
	/// </summary>
	private static List<CombatDataCenter.CompanionUnit> companionList;
	/// <summary>
	/// The unit most recently dropped onto the base slot. After a fusion, its isFavorite flag is
	/// copied onto the resulting unit.
	/// </summary>
	private CombatDataCenter.CompanionUnit unitFavorite;

	public UIPanel warriorHolderPanel;
	public TeamSettingWarriorHolderController warriorHolderController;
	public NGUI_Button leftButton;
	public NGUI_Button rightButton;
	public PageIndicatorUI pageIndicatorUI;
	/// <summary>
	/// Off-screen twin of warriorHolderController. The two alternate roles each time the page
	/// slides.
	/// </summary>
	private TeamSettingWarriorHolderController subWarriorHolderController; // using for transition
	/// <summary>
	/// Current page index. Every Update*PanelUI call wraps it into range before storing it.
	/// </summary>
	private int _mPage = 0;

	public UIPanel dragableWarriorPanel;
	private TeamSettingSlotController teamSettingSlotController;
	private DragAndDropUIController dragAndDropUIController;
	private DragableWarriorUI[] upperDragableWarriorUIs;
	private DragableWarriorUI[] dragableWarriorUIs;
	public GameObject _dragOBJ;
	/// <summary>
	/// Index of the draggable being dragged, or -1 when no drag is in progress.
	/// </summary>
	[SerializePrivateVariables] private int mDragIndex = -1;

	public FusionDataDisplayWindow fusionDataDisplayWindow;
	public NGUI_Button fusionButton;
	public UILabel fusionButtonLabel, costLabel;
	public UILabel evolutionLabel;

	// prediction parameters
	private float cacheSumXpOut = 0, cacheSumCost = 0;
	private CombatDataCenter.CompanionUnit cachePredictUnit = null;

	/// <summary>
	/// True while the base can evolve. In that mode materials give no XP, the cost comes from
	/// GetEvolutionCost, and the number of material slots comes from the fusion data table.
	/// </summary>
	private bool isEvolution = false;
	/// <summary>
	/// True when the last drop onto the base slot brought in a unit that differs from the current
	/// base. ChangeToEvolutionMode reads it to resize the material slots.
	/// </summary>
	private bool isBaseUnitUpdate = false;

	/// <summary>
	/// When testUpdateAllUI is set, UpdateAllUIs dumps each unit's type and slot to DebuggerContent
	/// before and after it redraws.
	/// </summary>
	private bool testUpdateAllUI = false;
	private bool testUpperUI = true;
	
	/// <summary>
	/// Opens the popup at depth 20 and hides the team preview sprites. It then sets the holder and
	/// draggable panels to depths 21 and 22 so the draggable icons draw above the slots beneath
	/// them.
	/// </summary>
	public static void Show()
	{
		FusionPopup controller = (FusionPopup)BonUI_PopupContent.Show(DEPTH_POPUP, 7, STRING_KEY, true, TransitionType.None, null);

        if (TeamPreviewPopup.instance != null)
        {
            TeamPreviewPopup.instance.HideSpriteWarriors();
        }

		controller.warriorHolderPanel.depth = 21;
		controller.dragableWarriorPanel.depth = 22;

		controller.SetExpFontSize();
	}

	/// <summary>
	/// Clearing the statics makes the next popup instance rebind them in Initialize.
	/// </summary>
	void OnDestroy()
	{
		companionList = null;
		controller = null;
	}

	public static void Hide()
	{
        if (TeamPreviewPopup.instance != null)
        {
            TeamPreviewPopup.instance.ShowSpriteWarriors();
        }
 
		BonUI_PopupContent.Hide(DEPTH_POPUP, true, TransitionType.None, null);
	}

	#region Warrior Holder
	private float offsetrange = 360.0f;
	/// <summary>
	/// Clones the holder into a second holder placed offsetrange to the right, then wires the arrow
	/// buttons. Each press fills the twin with the next or previous page, slides both holders by
	/// offsetrange over 0.5 seconds, and swaps their roles when the slide ends.
	/// </summary>
	private void SetupWarriorHolders()
	{
		GameObject tmp = Instantiate(warriorHolderController.gameObject, Vector3.zero, Quaternion.identity) as GameObject;

		tmp.transform.parent = warriorHolderController.transform.parent;
		tmp.transform.localScale = Vector3.one;
		tmp.transform.localPosition = warriorHolderController.transform.localPosition + Vector3.right * offsetrange;

		subWarriorHolderController = tmp.GetComponent<TeamSettingWarriorHolderController>();
		subWarriorHolderController.transform.parent = warriorHolderPanel.transform;

		#region Right Press
		// Right arrow: place the twin just right of the visible holder and fill it with the next
		// page. Filling it also sets _mPage, wrapping past the last page to 0.
		rightButton.buttonClickedDelegate = () =>
			{                      
				subWarriorHolderController.transform.localPosition = warriorHolderController.transform.localPosition + Vector3.right * offsetrange;
				UpdateSubWarriorHolderPanelUI(_mPage + 1);

				// The draggable icons sit at fixed slot positions, so they are hidden while the
				// slots slide under them.
				HideDragableWarriorUI();

				warriorHolderController.moveAction.Easing(
					warriorHolderController.transform.localPosition + Vector3.right * (-offsetrange), 
					0.5f, 
					EasingType.EaseOutQuad);

				subWarriorHolderController.moveAction.Easing(
					subWarriorHolderController.transform.localPosition + Vector3.right * (-offsetrange), 
					0.5f, 
					EasingType.EaseOutQuad);

				// Both arrows are hidden during the slide so that a second press cannot start
				// another slide partway through.
				leftButton.gameObject.SetActive(false);
				rightButton.gameObject.SetActive(false);

                // The finish callback is attached only to the main holder's move, because both
                // moves share the same 0.5 second duration. After the swap,
                // warriorHolderController again refers to the holder on screen.
                warriorHolderController.moveAction.finishEasingDelegate = () =>
                {
                    SwapHolderController();
                    UpdateLeftRightButton();
                    UpdateDragableWarriorUI();
                    UpdateFavoriteIcon(_mPage);
                };

			};
		#endregion Right Press

		#region Left Press
		// Left arrow: the mirror of the right arrow. The twin starts on the left, shows the
		// previous page (wrapping from 0 to the last page), and both holders slide right.
		leftButton.buttonClickedDelegate = () =>
			{
				subWarriorHolderController.transform.localPosition = warriorHolderController.transform.localPosition + Vector3.right * -offsetrange;
				UpdateSubWarriorHolderPanelUI(_mPage - 1);

				HideDragableWarriorUI();

				warriorHolderController.moveAction.Easing(
					warriorHolderController.transform.localPosition + Vector3.right * offsetrange, 
					0.5f, 
					EasingType.EaseOutQuad);

				subWarriorHolderController.moveAction.Easing(
					subWarriorHolderController.transform.localPosition + Vector3.right * offsetrange, 
					0.5f, 
					EasingType.EaseOutQuad);

                rightButton.gameObject.SetActive(false);
                leftButton.gameObject.SetActive(false);

                warriorHolderController.moveAction.finishEasingDelegate = () =>
                {
					SwapHolderController();
					UpdateLeftRightButton();
					UpdateDragableWarriorUI();
					UpdateFavoriteIcon(_mPage);
                };

			};
		#endregion Left Press
	}

	private void SwapHolderController()
	{
		TeamSettingWarriorHolderController temp = warriorHolderController;

		warriorHolderController = subWarriorHolderController;
		subWarriorHolderController = temp;
	}

	/// <summary>
	/// Number of pages, rounded up. For example, 17 units give ceil(17/8) = 3 pages, and an empty
	/// list gives 0.
	/// </summary>
	private int pageCount
	{
		get
		{
			return Mathf.CeilToInt(companionList.Count/((float)NUMBER_OF_WARRIOR_PER_PAGE));
		}
	}
	/// <summary>
	/// Wraps page into range (-1 becomes the last page, pageCount becomes 0), stores it, and
	/// redraws each visible slot. A slot holding a unit becomes a Fusion slot whose lock flag is
	/// set when the unit is in an upper slot. An index beyond storage capacity becomes Blank, and
	/// an index within capacity but without a unit becomes an empty Normal slot.
	/// </summary>
	public void UpdateWarriorHolderPanelUI(int page)
	{
		if (page < 0)
			page = pageCount - 1;
		else if (page >= pageCount)
			page = 0;
		
		_mPage = page;

		UpdatePageIndicator();
		UpdateLeftRightButton();

		for (int i = 0; i < warriorHolderController.warriorSlots.Length; i++)
		{
			// For example, page 2, slot 3 maps to list index 19.
			int companionIndex = page * 8 + i;

			if (companionIndex < companionList.Count)
			{
				CombatDataCenter.CompanionUnit companion = companionList[companionIndex];
				warriorHolderController.warriorUISlot.SetSlot(
					i,
					WarriorUISlotProperty.SlotType.Fusion,
					true,
					companion.starLevel,
					companion.displayLevel,
					companion.type,
					companion.positionInFusionIndex != -1,
					false,
					companion.isFavorite
				);
			}
			else if (companionIndex < companionList.Count && CombatDataCenter.instance.IsOverStacked())
			{
				CombatDataCenter.CompanionUnit companion = companionList[companionIndex];
				warriorHolderController.warriorUISlot.SetSlot(
					i,
					WarriorUISlotProperty.SlotType.Fusion,
					true,
					companion.starLevel,
					companion.displayLevel,
					companion.type,
					companion.positionInFusionIndex != -1,
					false,
					companion.isFavorite
				);
			}
			else if (companionIndex > CombatDataCenter.instance.GetStorageAmount()-1)
			{
				warriorHolderController.warriorUISlot.SetSlot(
					i,
					WarriorUISlotProperty.SlotType.Blank,
					false,
					1, 1, WarriorType.None,
					false,
					true
				);
			}
			else
			{
				warriorHolderController.warriorUISlot.SetSlot(
					i,
					WarriorUISlotProperty.SlotType.Normal,
					true,
					1, 1, WarriorType.None,
					false,
					true
				);
			}
		}
	}

    /// <summary>
    /// Called when a slide ends, after the holders are swapped. It redraws the units on the
    /// on-screen holder and includes the isFavorite flag, which the twin's fill leaves out. The
    /// loop bound is taken from the twin, but both holders are clones of one object, so their slot
    /// counts match.
    /// </summary>
    public void UpdateFavoriteIcon(int page)
    {
        if (page < 0)
            page = pageCount - 1;
        else if (page >= pageCount)
            page = 0;

        _mPage = page;

        UpdatePageIndicator();
        UpdateLeftRightButton();

        for (int i = 0; i < subWarriorHolderController.warriorSlots.Length; i++)
        {
            int companionIndex = page * 8 + i;

            if (companionIndex < companionList.Count)
            {
                CombatDataCenter.CompanionUnit companion = companionList[companionIndex];
                warriorHolderController.warriorUISlot.SetSlot(
                    i,
                    WarriorUISlotProperty.SlotType.Fusion,
                    true,
                    companion.starLevel,
                    companion.displayLevel,
                    companion.type,
                    companion.positionInFusionIndex != -1,
                    false,
                    companion.isFavorite
                );
            }
        }
    }

	/// <summary>
	/// Does the same as UpdateWarriorHolderPanelUI but fills the off-screen twin before a slide. It
	/// also updates _mPage, the page indicator and the arrows.
	/// </summary>
	public void UpdateSubWarriorHolderPanelUI(int page)
	{
		if (page < 0)
			page = pageCount - 1;
		else if (page >= pageCount)
			page = 0;

		_mPage = page;

		UpdatePageIndicator();
		UpdateLeftRightButton();

		for (int i = 0; i < subWarriorHolderController.warriorSlots.Length; i++)
		{
			int companionIndex = page * 8 + i;

			if (companionIndex < companionList.Count)
			{
				CombatDataCenter.CompanionUnit companion = companionList[companionIndex];
				subWarriorHolderController.warriorUISlot.SetSlot(
					i,
					WarriorUISlotProperty.SlotType.Fusion,
					true,
					companion.starLevel,
					companion.displayLevel,
					companion.type,
					companion.positionInFusionIndex != -1,
					true
				);
			}
			else if (companionIndex > CombatDataCenter.instance.GetStorageAmount()-1)
			{
				subWarriorHolderController.warriorUISlot.SetSlot(
					i,
					WarriorUISlotProperty.SlotType.Blank,
					false,
					1, 1, WarriorType.None,
					false,
					true
				);
			}
			else
			{
				subWarriorHolderController.warriorUISlot.SetSlot(
					i,
					WarriorUISlotProperty.SlotType.Normal,
					false,
					1, 1, WarriorType.None,
					false,
					true
				);
			}
		}
	}

	/// <summary>
	/// With zero or one page, the indicator is drawn as (0, 0). Otherwise it shows the current page
	/// out of pageCount.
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
	/// Shows the left arrow except on page 0 and the right arrow except on the last page. For
	/// example, with 3 pages, page 2 shows only the left arrow.
	/// </summary>
	public void UpdateLeftRightButton()
	{
		leftButton.gameObject.SetActive(_mPage != 0);
		rightButton.gameObject.SetActive(_mPage != pageCount-1);
	}
	#endregion Warrior Holder

	#region Dragable Warrior
	/// <summary>
	/// Sets image views 0 to 4 of the upper slot controller to unit scale.
	/// </summary>
	private void SetMaterialSlotScale()
	{
		for (int i = 0; i < 5; i++)
		{
			teamSettingSlotController.warriorUISlot.imageViews[i].transform.localScale = Vector3.one * 1f;
		}
	}

	private void SetExpFontSize()
	{
		if (Language.CurrentLanguage() == LanguageCode.TH)
		{
			expText.fontSize = thaiSize;
		}
		else
		{
			expText.fontSize = engSize;
		}
	}

	/// <summary>
	/// Snaps every bottom draggable back except the one at resetIndex.
	/// </summary>
	private void ResetDraggingObject(int resetIndex)
	{
		for (int i = 0; i < dragableWarriorUIs.Length; i++)
		{
			int j = i;
			if (j == resetIndex) continue;

			dragableWarriorUIs[j].SnapBack();
		}
	}

	/// <summary>
	/// Finds the upper slot controller, ensures a DragAndDropUIController exists, and wires its
	/// click, drag and drop callbacks. It then creates one draggable per bottom slot and then one
	/// per upper locator. Registering them in that order makes indices 0–7 the bottom slots and the
	/// following indices the upper slots.
	/// </summary>
	private void InstantiateDragableWarriors()
	{
		teamSettingSlotController = transform.GetComponent<TeamSettingSlotController>();
		dragAndDropUIController = transform.GetOrAddComponent<DragAndDropUIController>();

		#region AddDelegate

		#region OnClickDelegate
		// A click on a bottom slot opens the warrior detail popup, but only after the tutorial has
		// ended. A click on an upper slot unslots whatever unit sits there.
		dragAndDropUIController.onClickDelegate = (clickIndex) =>
		{
			if (clickIndex < NUMBER_OF_WARRIOR_PER_PAGE)
			{
                if (!Tutorial.TutorialModuleManager.isEndTutorial)
                {
                    return;
                } 

				int storedIndex = GetStoredIndex(_mPage, clickIndex);
				// Clicks on empty bottom slots, past the end of the list, are ignored.
				if (storedIndex >= companionList.Count) return;

				CombatDataCenter.CompanionUnit unit = companionList[storedIndex];

				DisplayWarriorPopup.Show(
					storedIndex,
					unit,
					new NGUI_Button.ButtonClickedDelegate(() =>
                {
                // event when click sell warrior
                	ConfirmSellPopup.Show(
                            95,
                            new NGUI_Button.ButtonClickedDelegate(ConfirmSellPopup.Hide),
                            new NGUI_Button.ButtonClickedDelegate(() =>
                    {
                        // Selling: build a copy of the list without the unit and a purse entry
                        // that adds the selling price, then upload both. The live list and purse
                        // change only in the success callback, through SellWarrior.
                        List<CombatDataCenter.CompanionUnit> cacheList = new List<CombatDataCenter.CompanionUnit>(companionList);
                        cacheList.Remove(unit);

                        var virtualPurseDict = VirtualPurse.instance.GetPrefData();
                        var warriorListDict = CombatDataCenter.GetPrefWarriorDataWithReplace(cacheList);

                        int sellingCost = FusionManager.GetSellingCost(unit.level, unit.type);

                        (virtualPurseDict ["VirtualPurse"] as Dictionary<string, object>)["SoftCash"] = VirtualPurse.instance.currencyDict["SoftCash"].cash + sellingCost;

                        RestAPI.Module.RestAPIController.instance.UploadDataWithUI(() =>
                        {
                            SummonWarriorData.SellWarrior(storedIndex, unit.type);
                            UpdateAllUIs();
                        },
                            virtualPurseDict,
                            warriorListDict,
                            CombatDataCenter.GetPrefWarriorNumber(-1)
                        );
                    })
                            );
                }),
					new NGUI_Button.ButtonClickedDelegate(() =>
                {
                    // If the favourite toggle was used, the storage list is re-sorted by name.
                    // Every favourite unit is then unslotted, including a favourite base, because
                    // sorting changes the list indices.
                    if (DisplayWarriorPopup.isClickFavorite)
                    {
                        CombatDataCenter.instance.storedCompanionList.Sort(CombatDataCenter.SortByName);
                        ResetFavoriteInSlot();
                        UpdateAllUIs();
                    }
                }),
					new NGUI_Button.ButtonClickedDelegate(() =>
                {
                    DisplayWarriorPopup.Instance.SetFavoriteWarriors(storedIndex, false);

                }),
				unit.type,
				true
				);
			}
			else
			{
				// Upper slot click. For example, clickIndex 9 gives upper slot 1, and the unit
				// whose positionInFusionIndex is 1 is unslotted.
				int index = clickIndex - NUMBER_OF_WARRIOR_PER_PAGE;
				int storedIndex = GetStoredIndexFromFusionIndex(index);
				if (storedIndex >= companionList.Count) return;

				companionList[storedIndex].positionInFusionIndex = -1;
				UpdateAllUIs();
			}

		};
		#endregion OnClickDelegate

		#region OnDragDelegate
		// Every drag ends by clearing mDragIndex and returning the icon to its slotPos. Accepted
		// drops show up through the redraw, not through the icon's position.
		dragAndDropUIController.onDragEndDelegate = (endIndex, obj) =>
		{
			mDragIndex = -1;
			obj.SnapBack();
		};
		#endregion OnDragDelegate

		#region OnDropDelegate
		// At drag start, the dragged icon takes the sprite for the unit's type and star level, and
		// its labels are blanked. Indices that map to no unit leave the icon unchanged.
		dragAndDropUIController.onDragStartDelegate = (dragIndex) =>
		{
			mDragIndex = dragIndex;

			if (dragIndex < NUMBER_OF_WARRIOR_PER_PAGE)
			{
				int storedIndex = GetStoredIndex(_mPage, dragIndex);
				if (storedIndex < 0 || storedIndex >= companionList.Count) return;

				var companion = companionList[storedIndex];
				dragableWarriorUIs[dragIndex].node.SpriteName = 
					WarriorUISlotProperty.GetWarriorSpriteNameFromElement(companion.type, companion.starLevel);

				dragableWarriorUIs[dragIndex].levelLabel.text = string.Empty;
				dragableWarriorUIs[dragIndex].elementLabel.text = string.Empty;
			}
			else
			{
				int index = dragIndex - NUMBER_OF_WARRIOR_PER_PAGE;
				int storedIndex = GetStoredIndexFromFusionIndex(index);
				if (storedIndex < 0 || storedIndex >= companionList.Count) return;

				var companion = companionList[storedIndex];
				upperDragableWarriorUIs[index].node.SpriteName = 
					WarriorUISlotProperty.GetWarriorSpriteNameFromElement(companion.type, companion.starLevel);

				upperDragableWarriorUIs[index].levelLabel.text = string.Empty;
				upperDragableWarriorUIs[index].elementLabel.text = string.Empty;
			}

		};

		// Each guard below rejects the drop by snapping the icon back. A drop that passes them all
		// swaps the dragged unit with whatever occupies the target slot and then redraws.
		dragAndDropUIController.onDropFinishDelegate = (dragIndex, dropIndex, obj, locator) =>
		{
			// dragIndex 0-7 = index on the bottom panel; 8-13 = index on the upper panel;
			int storedIndex = -1;

			if (dragIndex < NUMBER_OF_WARRIOR_PER_PAGE)
				storedIndex = GetStoredIndex(_mPage, dragIndex);
			else
            {
				if(isEvolution)
                {
                    // drag and drop prevent for Evolution materials locked.
                    obj.SnapBack();
                    return;
                }

				int index = dragIndex - NUMBER_OF_WARRIOR_PER_PAGE;
				storedIndex = GetStoredIndexFromFusionIndex(index);
			}

            // This is recorded before the guards run, so unitFavorite follows every drop aimed at
            // the base slot.
            if (dropIndex == TeamSettingSlotController.BASE_WARRIOR)
                unitFavorite = companionList[storedIndex];

            CombatDataCenter.CompanionUnit _mUnit = companionList[storedIndex];
			// Soulforce units may be materials but never the base.
			if (CombatDataCenter.IsSoulforce(_mUnit.type) && 
				dropIndex == TeamSettingSlotController.BASE_WARRIOR)
			{
				obj.SnapBack();
				return;
			}

            // Favourite units may only be placed in the base slot.
            if (companionList[storedIndex].isFavorite && dropIndex != TeamSettingSlotController.BASE_WARRIOR)
            {
                obj.SnapBack();
                return;
            }
			// Dropping a unit back onto its own slot does nothing.
			if (companionList[storedIndex].positionInFusionIndex == dropIndex)
			{
				obj.SnapBack();
				return;
			}
			if (storedIndex >= companionList.Count)
			{
				obj.SnapBack();
				return;
			}
            else if (!TutorialFusionModule.isAbleToDragToBase && dropIndex == TeamSettingSlotController.BASE_WARRIOR)
            {
                obj.SnapBack();
                return;
            }
            else if (!TutorialFusionModule.isAbleToDragToMaterial && dropIndex != TeamSettingSlotController.BASE_WARRIOR )
            {
                obj.SnapBack();
                return;
            }

			// CompareUnit returns true when the fields differ. A differing unit dropped onto an
			// occupied base sets isBaseUnitUpdate, which lets ChangeToEvolutionMode recompute the
			// slot count for the new base.
			if(CheckIfHasBaseUnit() && dropIndex == TeamSettingSlotController.BASE_WARRIOR)
			{
				isBaseUnitUpdate = CompareUnit(baseUnit,_mUnit);
			}
			else
			{
				isBaseUnitUpdate = false;
			}

			// A soulforce unit in the target slot cannot be swapped into the base slot.
			int occupantIndex = GetStoredIndexFromFusionIndex(dropIndex);
			// occupantIndex is -1 when the target slot is empty.
			if (occupantIndex != -1 && _mUnit.positionInFusionIndex == TeamSettingSlotController.BASE_WARRIOR &&
				CombatDataCenter.IsSoulforce(companionList[occupantIndex].type))
			{
				obj.SnapBack();
				return;
			}

			// Swap: the current occupant takes the dragged unit's old position. For example, if
			// base A is in place and material B is dragged from slot 3 to the base, A moves to
			// slot 3. A unit dragged from the bottom has position -1, so the occupant is
			// unslotted.
			for (int i = 0; i < companionList.Count; i++)
				if (companionList[i].positionInFusionIndex == dropIndex)
					companionList[i].positionInFusionIndex = _mUnit.positionInFusionIndex;

			// evolution warrior
			if (isEvolution && dropIndex != TeamSettingSlotController.BASE_WARRIOR)
			{
				int matterialStarLevel = FusionDataLoader.GetInstance().dataFusion[baseUnit.starLevel].matterialStarLevel[0];
				if (_mUnit.type != baseUnit.type || _mUnit.starLevel != matterialStarLevel)
				{
					obj.SnapBack();
					return;
				}
			}

			_mUnit.positionInFusionIndex = dropIndex;

			obj.SnapBack();
			UpdateAllUIs();

			// Reports whichever kind of slot received the unit to the tutorial system.
			if (dropIndex.Equals(TeamSettingSlotController.BASE_WARRIOR))
					TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.DragWarriorToBaseSlot);
			else
					TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.DragWarriorToMaterialSlot);
		};
		#endregion OnDropDelegate

		#endregion AddDelegate

		// Each draggable is created at its slot's world position and then reparented to the
		// draggable panel. slotPos keeps the resulting local position so SnapBack can return the
		// icon there.
		GameObject dragableWarrior = Resources.Load("UI/Misc/DragableWarrior") as GameObject;
		Transform[] ts = new Transform[warriorHolderController.warriorSlots.Length];

		for (int i = 0; i < warriorHolderController.warriorSlots.Length; i++)
			ts[i] = warriorHolderController.warriorSlots[i].transform;

		dragableWarriorUIs = new DragableWarriorUI[ts.Length];
		upperDragableWarriorUIs = new DragableWarriorUI[teamSettingSlotController.locators.Length];

		for (int i = 0; i < ts.Length; i++)
		{
			var tmp = Instantiate(dragableWarrior, ts[i].position, Quaternion.identity) as GameObject;
			tmp.transform.parent = dragableWarriorPanel.transform;
			tmp.transform.localScale = Vector3.one;

			var dragable = tmp.GetComponent<DragableWarriorUI>();

			dragAndDropUIController.AddDragableObject(dragable);

			dragable.slotPos = dragable.transform.localPosition;

			dragable.gameObject.SetActive(false); // hide it for a while
			dragableWarriorUIs[i] = dragable;
		}

		for (int i = 0; i < teamSettingSlotController.locators.Length; i++)
		{
			var tmp = Instantiate(dragableWarrior, teamSettingSlotController.locators[i].transform.position, Quaternion.identity) as GameObject;
			tmp.transform.parent = dragableWarriorPanel.transform;
			tmp.transform.localScale = Vector3.one;

			var dragable = tmp.GetComponent<DragableWarriorUI>();

			dragAndDropUIController.AddDragableObject(dragable);

			dragable.slotPos = dragable.transform.localPosition;

			dragable.gameObject.SetActive(false); // hide it for a while
			upperDragableWarriorUIs[i] = dragable;
		}
	}

	/// <summary>
	/// Returns true as soon as any of star level, element, display level, type or stored XP percent
	/// differs, and false only when all five match.
	/// </summary>
	private bool CompareUnit(CombatDataCenter.CompanionUnit _mUnit, CombatDataCenter.CompanionUnit _cUnit)
	{
		if (_mUnit.starLevel != _cUnit.starLevel) return true;
		if (_mUnit.element != _cUnit.element) return true;
		if (_mUnit.displayLevel != _cUnit.displayLevel) return true;
		if (_mUnit.type != _cUnit.type) return true;
		if (_mUnit.storedXPPercent != _cUnit.storedXPPercent) return true;

		return false;
	}

	/// <summary>
	/// Redraws each upper slot from the slot-to-unit map. An empty slot becomes an empty Normal
	/// slot. An occupied slot is drawn at the unit's positionInFusionIndex, which equals i by
	/// construction of the map. The last argument is true for every slot except the base.
	/// </summary>
	public void UpdateTeamSettingSlotUI()
	{
		int[] upperPanelIndex = GetUpperPanelIndex();

		for (int i = 0; i < upperPanelIndex.Length; i++)
		{
			if (upperPanelIndex[i] == -1)
			{
				teamSettingSlotController.warriorUISlot.SetSlot(
					i,
					WarriorUISlotProperty.SlotType.Normal,
					false,
					1, 1, WarriorType.None,
					false,
					true
				);
			}
			else
			{
				CombatDataCenter.CompanionUnit companion = companionList[upperPanelIndex[i]];
				teamSettingSlotController.warriorUISlot.SetSlot(
					companion.positionInFusionIndex,
					WarriorUISlotProperty.SlotType.Fusion,
					true,
					companion.starLevel,
					companion.displayLevel,
					companion.type,
					false,
					i != TeamSettingSlotController.BASE_WARRIOR
				);
			}
		}
	}

	public void HideDragableWarriorUI()
	{
		for (int i = 0; i < dragableWarriorUIs.Length; i++)
			dragableWarriorUIs[i].gameObject.SetActive(false);
	}

	/// <summary>
	/// Bottom icons are active only for slots that hold a unit on the current page. For example, 19
	/// units on page 2 give GetMaxSubIndex = 3, so slots 0–2 are active. Upper icons are active
	/// where a unit sits.
	/// </summary>
	public void UpdateDragableWarriorUI()
	{
		for (int i = 0; i < dragableWarriorUIs.Length; i++)
			dragableWarriorUIs[i].gameObject.SetActive(i < GetMaxSubIndex(_mPage));

		int[] upperPanelIndex = GetUpperPanelIndex();

		for (int i = 0; i < upperDragableWarriorUIs.Length; i++)
		{
			upperDragableWarriorUIs[i].gameObject.SetActive(upperPanelIndex[i] != -1);
		}
	}

	/// <summary>
	/// Enables the first amount upper locators. The loop stops one short of the drop locator count,
	/// so the highest index is not touched. All materials are then unslotted, because the slot
	/// layout has changed.
	/// </summary>
	public void SetNumberOfDropLocator(int amount)
	{
		for (int i = 0; i < dragAndDropUIController.dropLocators.Count - 1; i++)
		{
			int j = i;
			teamSettingSlotController.locators[j].gameObject.SetActive(j < amount);
		}
		ClearDropLocator();
	}

	/// <summary>
	/// Unslots every material and keeps the base.
	/// </summary>
	public void ClearDropLocator()
	{
		for (int i = 0; i < companionList.Count; i++)
		{
			if (companionList[i].positionInFusionIndex != TeamSettingSlotController.BASE_WARRIOR)
			{
				companionList[i].positionInFusionIndex = -1;
			}
		}
	}
	#endregion Dragable Warrior

	#region FusionUI
	/// <summary>
	/// Draws the preview panel in one of three cases: no base, so dashes are shown; a base at the
	/// top (star above max, or max star with display level above 9), so it is shown without a
	/// prediction and the material slots are closed; or a normal prediction of the fused or evolved
	/// unit, whose totals and result are cached for the fusion button.
	/// </summary>
	void UpdateFusionUI()
	{
		if (!CheckIfHasBaseUnit())
		{
			fusionDataDisplayWindow.SetImageViewActive(false);
			fusionDataDisplayWindow.SetExpPercent(0f);	
			fusionDataDisplayWindow.SetStatText(WarriorType.None, "-", "-");

			costLabel.text = "-";

			return;
		}

		if (baseUnit.starLevel > FusionManager.GetMaxStarLevel() ||
		    (baseUnit.starLevel == FusionManager.GetMaxStarLevel() &&
			baseUnit.displayLevel > 9))
		{
			fusionDataDisplayWindow.SetImageViewActive(true);
			fusionDataDisplayWindow.SetStatText(baseUnit.type, "-", "-");
			fusionDataDisplayWindow.SetImageView(baseUnit.type, baseUnit.starLevel);
			fusionDataDisplayWindow.SetStar(baseUnit.starLevel);
			fusionDataDisplayWindow.SetExpPercent(0f);

			costLabel.text = "-";

			cachePredictUnit = null;

			SetNumberOfDropLocator(0);
			ClearDropLocator();

			evolutionLabel.text = string.Empty;

			return;
		}

		fusionDataDisplayWindow.SetImageViewActive(true);
		fusionDataDisplayWindow.SetImageView(baseUnit.type, baseUnit.starLevel);

		CombatDataCenter.CompanionUnit _bUnit = baseUnit;
		// The prediction starts from a fresh unit built from the base's level and type, so changes
		// made for the preview never reach the stored base.
		CombatDataCenter.CompanionUnit predictUnit = new CombatDataCenter.CompanionUnit(_bUnit.level, _bUnit.type);

		float sumXpOut = 0;
		int sumCost = 0;

		// evolution do not use xp, so it's optimize.
		if (isEvolution)
		{
			sumCost = FusionManager.GetEvolutionCost(baseUnit.level);
		}
		else
		{
			// Sums material XP with the type or element bonus, plus each material's fusion cost.
			// For example, with a Shaman base, a Shaman material with 50 XP out gives 100, a
			// same-element material with 40 gives 60, and any other with 30 gives 30, for a total
			// of 190.
			for (int i = 0; i < companionList.Count; i++)
			{
                if (companionList[i].positionInFusionIndex == -1 || companionList[i].positionInFusionIndex == TeamSettingSlotController.BASE_WARRIOR)
                    continue;

				CombatDataCenter.CompanionUnit _cUin = 
					new CombatDataCenter.CompanionUnit(companionList[i].level, companionList[i].type);

				float bonusXp = 0;

				if (predictUnit.type.Equals(_cUin.type))
				{
					bonusXp = FusionManager.GetXpOut(companionList[i]) * bonusXpName;
				}
				else if (predictUnit.element.Equals(_cUin.element))
				{
					bonusXp = FusionManager.GetXpOut(companionList[i]) * bonusXpElement;
				}
				else
				{
					bonusXp = FusionManager.GetXpOut(companionList[i]);
				}

				sumXpOut += bonusXp;
                sumCost += FusionManager.GetFusionCost(companionList[i]);
			}
		}

		cacheSumXpOut = sumXpOut;
		cacheSumCost = sumCost;
	
		// Carries the base's stored XP and slot positions onto the prediction, so the added XP
		// builds on the base's current progress.
		predictUnit.storedXP = _bUnit.storedXP;
		predictUnit.positionInTeamIndex = _bUnit.positionInTeamIndex;
		predictUnit.positionInFusionIndex = _bUnit.positionInFusionIndex;


		if (isEvolution)
			FusionManager.EvolutionCompanion(predictUnit);
		else
			FusionManager.AddXpAndCheckIfLevelUp(sumXpOut, predictUnit);

		cachePredictUnit = predictUnit;

		// Level -1 is passed when the predicted level is one from which the unit can evolve.
		fusionDataDisplayWindow.SetLevel(FusionManager.CheckIfCompanionCanEvolve(predictUnit.level) ? -1 : predictUnit.displayLevel);
		fusionDataDisplayWindow.SetStar(predictUnit.starLevel);
		fusionDataDisplayWindow.SetExpPercent(predictUnit.storedXPPercent);

		// Shamans and Healers show their buff multiplier as a percentage, and other types show
		// attack power. For example, a Shaman multiplier of 1.25 is shown as 25, while a Healer
		// multiplier of 1.25 is shown as 125.
		if (baseUnit.type == WarriorType.Shaman)
		{
			fusionDataDisplayWindow.SetStatText(
				predictUnit.type,
				((GameStats.GetWarriorData(predictUnit.type, baseUnit.level).GetBuffMultiplier() - 1) * 100).ToString(),
				((GameStats.GetWarriorData(predictUnit.type, predictUnit.level).GetBuffMultiplier() - 1) * 100).ToString());
		}
		else if (baseUnit.type == WarriorType.Healer)
		{
			fusionDataDisplayWindow.SetStatText(
				predictUnit.type,
				(GameStats.GetWarriorData(predictUnit.type, baseUnit.level).GetBuffMultiplier() * 100).ToString(),
				(GameStats.GetWarriorData(predictUnit.type, predictUnit.level).GetBuffMultiplier() * 100).ToString());
		}
		else
		{
			fusionDataDisplayWindow.SetStatText(
				predictUnit.type,
				GameStats.GetWarriorData(predictUnit.type, baseUnit.level).attackPower.ToString(),
				GameStats.GetWarriorData(predictUnit.type, predictUnit.level).attackPower.ToString());
		}

		fusionDataDisplayWindow.SetImageView(predictUnit.type, predictUnit.starLevel);
		costLabel.text = sumCost.ToString();
    }

    /// <summary>
    /// When a base that can evolve is present, the evolution slot count is read from the fusion
    /// table for its star level. At max star, when the level also passes
    /// CheckIfCompanionMaxLvEvolve, the label is hidden and zero material slots are used. Otherwise
    /// the popup falls back to fusion mode.
    /// </summary>
    public void UpdateEvolutionUI()
    {
		if (CheckIfHasBaseUnit() && FusionManager.CheckIfCompanionCanEvolve(baseUnit))
        {
            int starLv = baseUnit.starLevel;

            int materialAmount = FusionDataLoader.GetInstance().dataFusion[starLv].evoMatterialAmount[0];
            evolutionLabel.gameObject.SetActive(true);

			if (starLv == FusionManager.GetMaxStarLevel() && FusionManager.CheckIfCompanionMaxLvEvolve(baseUnit.level ))
            {
                evolutionLabel.gameObject.SetActive(false);
                materialAmount = 0;
            }
            
            ChangeToEvolutionMode(true, materialAmount);
        }
        else
        {
            ChangeToEvolutionMode(false, 1);
        }
    }
    /// <summary>
    /// Hides the fusion button for a base at max star with display level 9 or more. With no base,
    /// the button keeps its current state.
    /// </summary>
    public void UpdateFusionButtonUI()
    {
        if (baseUnit != null && FusionManager.GetInstance() != null)
        {
            if (baseUnit.starLevel >= FusionManager.GetMaxStarLevel() && baseUnit.displayLevel >= 9)
            {
                fusionButton.gameObject.SetActive(false);
            }
            else
            {
                fusionButton.gameObject.SetActive(true);
            }
        }
    }

	/// <summary>
	/// If the mode stays evolution but the base changed, the slot count and description are
	/// refreshed. If the mode is unchanged, only the display type is refreshed. When the mode
	/// flips, the header, button text and slot count change: evolution uses numberOfSlot slots and
	/// fusion uses 7. Each of these also unslots the materials through SetNumberOfDropLocator.
	/// </summary>
	private void ChangeToEvolutionMode(bool _evoleMode = true, int numberOfSlot = 1)
	{
		// for difference base warrior in evolution mode
		if (_evoleMode && isBaseUnitUpdate)
		{
			SetNumberOfDropLocator(numberOfSlot);
			evolutionLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Evolution_Description", numberOfSlot.ToString(), true, evolutionLabel);
		}

		if (_evoleMode == isEvolution)
		{
			fusionDataDisplayWindow.SetFusionType(!isEvolution);
			return;
		}

		if (_evoleMode)
		{
			SetNumberOfDropLocator(numberOfSlot);
			headerLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Header_Evolution", string.Empty, false, headerLabel);
			fusionButtonLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Button_Evolution", string.Empty, false, fusionButtonLabel);
			evolutionLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Evolution_Description", numberOfSlot.ToString(), true, evolutionLabel);
		}
		else
		{
			SetNumberOfDropLocator(7);
			headerLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Header_Fusion", string.Empty, false, headerLabel);
			fusionButtonLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Button_Fusion", string.Empty, false, fusionButtonLabel);
			evolutionLabel.text = string.Empty;
		}

		isEvolution = _evoleMode;
		fusionDataDisplayWindow.SetFusionType(!isEvolution);

	}

	/// <summary>
	/// Builds the description with a plural suffix. For example, 2 gives "Use 2 warriors …" and 1
	/// gives "Use 1 warrior …".
	/// </summary>
	private string GetEvolutionDescText(int starLevel)
	{
		return string.Format("Use {0} warrior{1} with the same type and star rank for evolution",
		starLevel,
		(starLevel > 1) ? "s" : string.Empty);
	}
	#endregion FusionUI

	#region Logic
	/// <summary>
	/// Runs from Awake. The draggables are created before the holder is cloned, so they take their
	/// positions from the original holder's slots. This also sets teamSettingSlotController, which
	/// SetupButtonDelegate uses in Start.
	/// </summary>
	private void Initialize()
	{
		// static
		controller = this;
		companionList = CombatDataCenter.instance.storedCompanionList;

		InstantiateDragableWarriors();
		SetupWarriorHolders();
	}

	private void SetupButtonDelegate()
	{
		// close button
		closeButton.buttonClickedDelegate = () =>
		{
			Flurry.FlurryController.instance.LogEvent("FUSION_CLICK_BACK");
			Hide();
			UIHistoryStack.instance.PopHistory();
		};

		// summon button
		summonWarriorPopupButton.buttonClickedDelegate = () =>
		{
			Flurry.FlurryController.instance.LogEvent("FUSION_CLICK_SUMMON");

			Hide();
			UIHistoryStack.instance.AddHistory(Show);

			SummonWarriorPopup.Show();
		};

		// bottom level for unslot unit from drop slots
		for (int i = 0; i < teamSettingSlotController.locators.Length; i++)
		{
			// The index is copied per iteration so that each slot's callback captures its own slot
			// number.
			int index = i;
			teamSettingSlotController.warriorUISlot.slotButtons[index].buttonClickedDelegate = () =>
			{
				int storedIndex = GetStoredIndexFromFusionIndex(index);
				if (storedIndex == -1) return;

				companionList[storedIndex].positionInFusionIndex = -1;
				UpdateAllUIs();
			};
		}

		// Checks the preconditions. Evolution needs every visible locator, base included, to hold
		// a unit. Fusion needs a base, positive predicted XP and a cached prediction. Both need
		// enough soft cash for the cached cost. The button then uploads the resulting list and
		// applies it locally only on success.
		fusionButton.buttonClickedDelegate = () =>
		{
			#region check data
			if (isEvolution)
			{
				// if drop locator is not visible, it is considered null
				for (int i = 0; i < dragAndDropUIController.dropLocators.Count; i++)
				{
					if (!dragAndDropUIController.dropLocators[i].gameObject.activeSelf) continue;

					if (GetStoredIndexFromFusionIndex(i) == -1)
					{
						return;
					}
				}

			}
			else
			{
				if (!CheckIfHasBaseUnit()) return;
				if (cacheSumXpOut <= 0) return;
				if (cachePredictUnit == null) return;
			}

			if (!CheckIfCashEnough("SoftCash", Mathf.RoundToInt(cacheSumCost)))
				return;

			#endregion check data

			
			List<CombatDataCenter.CompanionUnit> cacheList = new List<CombatDataCenter.CompanionUnit>(companionList);

			List<CombatDataCenter.CompanionUnit> unitToRemoveList = new List<CombatDataCenter.CompanionUnit>();

			for (int i = 0; i < companionList.Count; i++)
			{
				if (companionList[i].positionInFusionIndex != TeamSettingSlotController.BASE_WARRIOR &&
					companionList[i].positionInFusionIndex != -1)
				{
					unitToRemoveList.Add(companionList[i]);
				}
			}

			// The base is replaced before the materials are removed, because baseUnitIndex is an
			// index into the unshifted list. The copy shares the live list's order until the
			// removals.
			cacheList[baseUnitIndex] = cachePredictUnit;

			for (int i = 0; i < unitToRemoveList.Count; i++)
				cacheList.Remove(unitToRemoveList[i]);

			Flurry.FlurryController.instance.LogEvent( "FUSION_CLICK_FUSION", 
	                                          new Dictionary<string, string>() {
					{ "number_of_warriors", unitToRemoveList.Count.ToString() },
					{ "fusion_cost", Mathf.RoundToInt(cacheSumCost).ToString() }
	        });

			// The success callback spends the cash, writes the prediction over the base, plays the
			// animation, removes the materials, and saves.
			RestAPI.Module.RestAPIController.instance.UploadDataWithUI(() =>
			{
				VirtualPurse.instance.currencyDict["SoftCash"].Spend(Mathf.RoundToInt(cacheSumCost));

				if (cachePredictUnit != null)
					companionList[baseUnitIndex] = cachePredictUnit;
                
                TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickTutorialFusionButton);
				// The animation reads material slot positions from companionList, so it must run
				// before the materials are removed below.
				ShowFusionAnimation();

                if (unitFavorite.isFavorite)
                {
                    companionList[baseUnitIndex].isFavorite = true;
                }
                else
                {
                    companionList[baseUnitIndex].isFavorite = false;
                }

                for (int i = 0; i < unitToRemoveList.Count; i++)
					companionList.Remove(unitToRemoveList[i]);

				CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
				// Stays disabled until the back entry pushed by ShowFusionResultScreen re-enables
				// it.
				fusionButton.collider.enabled = false;

				// Reports level + 1 to the quest system. After an evolution it also reports level
				// / 10 + 1; for example, level 25 gives 3.
				QuestManager.instance.UpdatingProgress(EntityType.Warrior, Quest.QAction.Reach, EntityType.Level, new ReachingValueQuest.ReachingValueAttribute(cachePredictUnit.level + 1));
                if(isEvolution) {
					QuestManager.instance.UpdatingProgress(EntityType.Warrior, Quest.QAction.Evolve, EntityType.Stars, new ReachingValueQuest.ReachingValueAttribute(cachePredictUnit.level / 10 + 1));
                }
				
			},
				CombatDataCenter.GetPrefWarriorDataWithReplace(cacheList),
				CombatDataCenter.GetPrefWarriorNumberWithRelaceAmount(cacheList.Count));

		};
	}

	/// <summary>
	/// Only checks the balance. When it falls short, it shows the not-enough-cash popup for that
	/// currency and returns false.
	/// </summary>
	private bool CheckIfCashEnough(string cashType, int priceAmount)
	{
		if (VirtualPurse.instance.currencyDict[cashType].CheckIfEnough(priceAmount)) return true;

		MapSceneController.ShowNotEnoughCashPopup(VirtualPurse.instance.currencyDict[cashType].keyID);
		return false;
	}

	/// <summary>
	/// Spends the amount if the balance allows. Otherwise it shows the not-enough-cash popup and
	/// returns false.
	/// </summary>
	private bool CheckIfCashEnoughAndSpend(string cashType, int priceAmount)
	{
		if(VirtualPurse.instance.currencyDict[cashType].Spend(priceAmount))
			return true;

		MapSceneController.ShowNotEnoughCashPopup(VirtualPurse.instance.currencyDict[cashType].keyID);

		return false;
	}

	/// <summary>
	/// Flashes the screen, shows the resulting unit and hides this popup. It then pushes a back
	/// entry that reopens the popup, fires the tutorial trigger, re-enables the fusion button and
	/// redraws.
	/// </summary>
	private void ShowFusionResultScreen()
	{
		FadeScreenUIContent.Show(95).Flash(Color.white, .25f, null, null);
		WarriorContent.Show(cachePredictUnit, null, null, null, true);
		BonUI_PopupContent.Hide(FusionPopup.DEPTH_POPUP, true, TransitionType.None, null);

		UIHistoryStack.instance.AddHistory(() =>
			{
				Show();
				TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.ClickBackAfterFusionAnimation);

				fusionButton.collider.enabled = true;
				UpdateAllUIs();
			}
		);
	}

	/// <summary>
	/// Android back input stays disabled from the start of the animation until its finish callback.
	/// The base is animated from the base locator and each material from its own locator before the
	/// result screen opens.
	/// </summary>
	private void ShowFusionAnimation()
	{
        if(cachePredictUnit == null)
        {
            return;
        }
		NG_InputAndroidBackButton.isInputAvailable = false;

		FusionAnimContent fac = FusionAnimContent.Show();

		fac.AddBaseWarrior(cachePredictUnit.type, cachePredictUnit.starLevel, teamSettingSlotController.locators[TeamSettingSlotController.BASE_WARRIOR].transform.position);

		for (int i = 0; i < companionList.Count; i++)
		{
			if (companionList[i].positionInFusionIndex != TeamSettingSlotController.BASE_WARRIOR &&
				companionList[i].positionInFusionIndex != -1)
			{
				int fusionPosIndex = companionList[i].positionInFusionIndex;

				fac.AddIngredientWarrior(
					companionList[i].type, 
					companionList[i].starLevel,
					teamSettingSlotController.locators[fusionPosIndex].transform.position);
			} 
		}

		fac.MoveWarriorToSacrificeSlots();

		fac.finishFusionAnimDelegate = () =>
		{
			NG_InputAndroidBackButton.isInputAvailable = true;

			ShowFusionResultScreen();
		};
	}

	/// <summary>
	/// Order matters here. UpdateEvolutionUI runs first because it can switch isEvolution and
	/// change the slot count, which unslots materials, and the slot, holder, preview and button
	/// updates all read that state.
	/// </summary>
	public void UpdateAllUIs()
	{
		if (testUpdateAllUI)
		{
			string str = "";

			for (int i = 0; i < companionList.Count; i++)
				str += "[" + i + "] : " + 
					companionList[i].type.ToString() + " " + 
					companionList[i].positionInFusionIndex + "\n";

			DebuggerContent.Show(str);
		}

		#region UpdateAllUI
		UpdateEvolutionUI();
		UpdateTeamSettingSlotUI();
		UpdateWarriorHolderPanelUI(_mPage);
		UpdateFusionUI();
		UpdateDragableWarriorUI();
		UpdateFusionButtonUI();
		#endregion

		if (testUpdateAllUI)
		{
			string str = "";

			for (int i = 0; i < companionList.Count; i++)
				str += "[" + i + "] : " + 
					companionList[i].type.ToString() + " " + 
					companionList[i].positionInFusionIndex + "\n";

			DebuggerContent.Show(str);
		}
	}
	#endregion

	#region Unity
	void Awake()
	{
		Initialize();
	}

	void Start()
	{
		SetupButtonDelegate();
		SetMaterialSlotScale();

		UpdateAllUIs();
	}
	#endregion

	#region wrapper
	
	/// <summary>
	/// Unslots every unit and redraws, so a reset popup starts with empty fusion slots.
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		ResetFusionIndex();
	    UpdateAllUIs();
	}

	/// <summary>
	/// Unslots every unit on hide, so no selection survives into the next opening.
	/// </summary>
	public override void OnHide()
	{
		base.OnHide();
		ResetFusionIndex();

		CombatDataCenter.instance.LimitWarriorTypeForPrototype();
	}
	#endregion wrapper

	private bool CheckIfHasBaseUnit()
	{
		if (baseUnit == null) return false;

		return true;
	}
	/// <summary>
	/// Scans the list on every access and returns the first unit in the base slot, or null when
	/// there is none.
	/// </summary>
	private CombatDataCenter.CompanionUnit baseUnit
	{
		get
		{
			for (int i = 0; i < companionList.Count; i++)
			{
				if (companionList[i].positionInFusionIndex == TeamSettingSlotController.BASE_WARRIOR)
				{
					return companionList[i];
				}
			}
			return null;
		}
	}
	/// <summary>
	/// List index of the base unit, or -1 when there is none. It uses the same scan as baseUnit.
	/// </summary>
	private int baseUnitIndex
	{
		get
		{
			for (int i = 0; i < companionList.Count; i++)
				if (companionList[i].positionInFusionIndex == TeamSettingSlotController.BASE_WARRIOR)
					return i;

			return -1;
		}
	}

	/// <summary>
	/// Number of units from the start of the page to the end of the list, clamped at 0. It can
	/// exceed 8, and callers compare it with slot indices rather than looping up to it.
	/// </summary>
	private int GetMaxSubIndex(int page)
	{
		int tmp = companionList.Count - page * NUMBER_OF_WARRIOR_PER_PAGE;

		if (tmp < 0) tmp = 0;

		return tmp;
	}

	/// <summary>
	/// Returns the list index of the first unit in the given upper slot, or -1 when the slot is
	/// empty.
	/// </summary>
	private int GetStoredIndexFromFusionIndex(int fusionPosIndex)
	{
		for (int i = 0; i < companionList.Count; i++)
		{
			if (companionList[i].positionInFusionIndex == fusionPosIndex)
				return i;
		}

		return -1;
	}

	private void ResetFusionIndex()
	{
		for (int i = 0; i < companionList.Count; i++)
			companionList[i].positionInFusionIndex = -1;
	}

    /// <summary>
    /// Unslots every favourite unit, whichever slot it was in.
    /// </summary>
    private void ResetFavoriteInSlot()
    {
        for (int i = 0; i < companionList.Count; i++)
        {
            if (companionList[i].isFavorite)
                companionList[i].positionInFusionIndex = -1;
        }                
    }
	/// <summary>
	/// Maps each upper slot to the list index of the unit in it, or -1 for an empty slot. If two
	/// units share a position, the later one wins.
	/// </summary>
	private int[] GetUpperPanelIndex()
	{
		int[] _returnArray = new int[teamSettingSlotController.locators.Length];

		for (int i = 0; i < _returnArray.Length; i++)
			_returnArray[i] = -1;

		for (int i = 0; i < companionList.Count; i++)
		{
			if (companionList[i].positionInFusionIndex != -1)
			{
				_returnArray[companionList[i].positionInFusionIndex] = i;
			}
		}

		return _returnArray;
	}

	/// <summary>
	/// Divides by the page size and rounds up. For example, index 16 gives 2 and index 17 gives 3.
	/// </summary>
	private int GetPageFromIndex(int index)
	{
		return Mathf.CeilToInt(index / (float) NUMBER_OF_WARRIOR_PER_PAGE);
	}
	private int GetSubIndex(int index)
	{
		return index % NUMBER_OF_WARRIOR_PER_PAGE;
	}
	/// <summary>
	/// Inverse of the holder mapping. For example, page 2, slot 3 gives index 19.
	/// </summary>
	private int GetStoredIndex(int page, int subIndex)
	{
		return page * NUMBER_OF_WARRIOR_PER_PAGE + subIndex;
	}
}
