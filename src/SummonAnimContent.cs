/*
 * Records summoned warriors in the stored companion list and plays their reveal in a six-slot
 * layout. Each Show overload resets the content, stores the units and saves, prepares slots hidden
 * at zero scale, turns particles on and eases the warriors in. The prepare and animate passes walk
 * the slots the same way, so warrior N lands in slot N+1. Clicking a revealed warrior opens its
 * detail content and registers a history entry that brings this content back.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonAnimContent : UIContent
{
	public delegate void CallBackDelegate();
	public CallBackDelegate finishSummonAnimDelegate = null;

	private List<CombatDataCenter.CompanionUnit> summonedWarriorList = new List<CombatDataCenter.CompanionUnit>();
	
	public Transform locatorGroup;
	private Transform[] locators;
	
	public NGUI_Node bg;
	public NGUI_Button closeButton;
	public GameObject particleObject;

	public WarriorUISlotPropertyTexture warriorUISlotProperty;
	
	public static SummonAnimContent Show(int amount)
	{
		var content = UIContent.GetContent("Summon Anim Content", 85) as SummonAnimContent;
		content.Reset();
		content.gameObject.SetActive(true);

		content.DoSummonWarriors(amount);
		content.PrepareAnimation();
		
		content.particleObject.SetActive(true);

		content.AnimateWarriors();

		return content;
	}

	public static SummonAnimContent Show(CombatDataCenter.CompanionUnit[] units)
	{
		var content = UIContent.GetContent("Summon Anim Content", 85) as SummonAnimContent;
		content.Reset();
		content.gameObject.SetActive(true);
		
		content.DoSummonWarriors(units);
		content.PrepareAnimation();
		
		content.particleObject.SetActive(true);

		content.AnimateWarriors();

		return content;
	}

	/// <summary>
	/// Deactivates after 0.03 seconds, looking the content up again when the timer fires.
	/// </summary>
	public static void Hide()
	{
		TimerAlarm.LazyTimer(0.03f, () => {
			var content = UIContent.GetContent("Summon Anim Content", 85) as SummonAnimContent;
			content.gameObject.SetActive(false);
		}, false);
	}

	/// <summary>
	/// The warrior comes from a gold or gem roll, as SummonWarriorPopup reports. The first unit
	/// argument packs star and sub level: star 2, sub level 3 gives (2-1)*10+3-1 = 12. Data is
	/// saved once, after all units are added.
	/// </summary>
	public void DoSummonWarriors(int amount)
	{
		summonedWarriorList.Clear();
		
		for (int i = 0; i < amount; i++)
		{
			var warriorData = SummonWarriorPopup.GetIsSummonByGold() ? SummonWarriorData.GetWarriorFromSummoningByGold() : SummonWarriorData.GetWarriorFromSummoningByGem();

			var unit = new CombatDataCenter.CompanionUnit((warriorData.starLevel - 1) * 10 + warriorData.subLevel - 1, warriorData.type);
			var units = CombatDataCenter.instance.storedCompanionList;
			units.Add(unit);
			
			summonedWarriorList.Add(unit);			
		}
		
		CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
	}

	public void DoSummonWarriors(CombatDataCenter.CompanionUnit[] units)
	{
		summonedWarriorList.Clear();
		
		for (int i = 0; i < units.Length; i++)
		{
			var _units = CombatDataCenter.instance.storedCompanionList;
			_units.Add(units[i]);
			
			summonedWarriorList.Add(units[i]);			
		}
		
		CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
	}

	/// <summary>
	/// Rolls units with the same formula as DoSummonWarriors but only returns them; nothing is
	/// added to the stored list or saved.
	/// </summary>
	public static CombatDataCenter.CompanionUnit[] GetSummonedWarriors(bool isSummonedByGold, int amount)
	{
		CombatDataCenter.CompanionUnit[] unit = new CombatDataCenter.CompanionUnit[amount];

		for (int i = 0; i < amount; i++)
		{
			var warriorData = isSummonedByGold ? SummonWarriorData.GetWarriorFromSummoningByGold() : SummonWarriorData.GetWarriorFromSummoningByGem();
			
			var _unit = new CombatDataCenter.CompanionUnit((warriorData.starLevel - 1) * 10 + warriorData.subLevel - 1, warriorData.type);
			var units = CombatDataCenter.instance.storedCompanionList;
			
			unit[i] = _unit;			
		}

		return unit;
	}

	/// <summary>
	/// Slot 0 always stays empty and slots 1 to 5 take warriors in list order, so at most five are
	/// shown and the remaining slots are set empty. Old click handlers are cleared first, so a slot
	/// cannot open a unit from an earlier summon.
	/// </summary>
	public void PrepareAnimation()
	{
		int warriorListCount = summonedWarriorList.Count;
		int activeWarriorIndex = 0;

		for (int i=0; i<6; i++)
		{
			if(warriorUISlotProperty.slotButtons[i].buttonClickedDelegate != null)
				warriorUISlotProperty.slotButtons[i].buttonClickedDelegate = null;

			if (i == 0 || activeWarriorIndex >= warriorListCount)
			{
				warriorUISlotProperty.SetSlot(i, false, 1, 1, WarriorType.None);
			}
			else
			{
				var unit = summonedWarriorList [activeWarriorIndex];
				
				warriorUISlotProperty.SetSlot(i, true, unit.starLevel, unit.displayLevel, unit.type);
				
				// Zero scale hides the warrior until AnimateWarriors eases it to full size.
				warriorUISlotProperty.imageViews[i].transform.localScale = Vector3.zero;
				warriorUISlotProperty.imageViews[i].scaleAction.StopEasing();

				SetFrontQueueRenderer(warriorUISlotProperty.imageViews[i].uiTexture);
				
				activeWarriorIndex++;				
			}		
		}
	}

	public void AnimateWarriors()
	{
		int warriorListCount = summonedWarriorList.Count;
		int activeWarriorIndex = 0;

		for (int i=0; i<6; i++)
		{
			if(i == 0 || activeWarriorIndex >= warriorListCount)
			continue;

			// Declared inside the loop, so each click handler captures its own unit.
			var unit = summonedWarriorList [activeWarriorIndex];

			warriorUISlotProperty.imageViews[i].scaleAction.Easing(Vector3.one, 0.5f, EasingType.EaseOutQuad);

			warriorUISlotProperty.slotButtons[i].buttonClickedDelegate = () => {
				
				// The history entry restores this content with particles off; this content itself
				// hides 0.1 seconds after WarriorContent opens.
				BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(()=>{ 
					gameObject.SetActive(true);
					particleObject.SetActive(false);
				});
				
				WarriorContent.Show(unit);

				TimerAlarm.LazyTimer(0.1f, () => {
					gameObject.SetActive(false);
				}, false);
			};

			activeWarriorIndex++;
		}
	}
	
	private void Reset()
	{
		particleObject.SetActive(false);
	}

	public void SetFrontQueueRenderer(UITexture _uiTexture)
	{
		var _frontQueue = NGUITools.AddMissingComponent<Nut_FrontQueueRenderer>(_uiTexture.gameObject);
		_frontQueue.SetRenderQueue(5000);
	}
	
	/// <summary>
	/// Slot positions come from locatorGroup's children in sorted order; the close button pops the
	/// UI history.
	/// </summary>
	private void Initialize()
	{
		locators = locatorGroup.GetSortedChildsTransformArray();
		warriorUISlotProperty = new WarriorUISlotPropertyTexture(locators, 0);
		
		closeButton.buttonClickedDelegate = () => {
			BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
		};
	}
	
	/// <summary>
	/// Particles start off until a Show call turns them on.
	/// </summary>
	private void Awake()
	{
		Initialize();
		Reset();
	}
	
	private void Start()
	{
		
	}
}
