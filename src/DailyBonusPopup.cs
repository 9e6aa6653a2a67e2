/*
 * Shows the daily-bonus popup: a countdown to the next reward, the days left in the cycle, and one
 * slot per day. Each slot shows either a currency icon and amount or a warrior portrait with its
 * element and stars. Rewards come from DailyBonusData.dailyRewards, and slots at or below
 * PlayerData.dailyBonusCurrentDay count as collected. AddRewardWithFx grants a day's reward to the
 * purse, hearts or companion store. After the last day (index 11), it starts a fresh cycle by
 * rerolling and saving the rewards.
 */
using UnityEngine;
using System;

public class DailyBonusPopup : BonUI_PopupContent {
	private const string PARAM_SPRITE_NAME_COIN = "Shop_win0_7";
	private const string PARAM_SPRITE_NAME_GEM = "Shop_win0_4";
	private const string PARAM_SPRITE_NAME_FEATHER = "Wing_item128";
	private const string PARAM_SPRITE_NAME_HEART = "Shop_win0_5";
	
	private const string PARAM_ICON_ELEMENT_FIRE = "ico_fire";
	private const string PARAM_ICON_ELEMENT_WATER = "ico_water";
	private const string PARAM_ICON_ELEMENT_WIND = "ico_lightning";
	private const string PARAM_ICON_ELEMENT_EARTH = "ico_stone";
	
	/// <summary>
	/// Passed as the depth to both Show and BonUI_PopupContent.Hide so that they act on the same
	/// popup.
	/// </summary>
	private const int PARAM_DEPTH = 90;
	
	public static DailyBonusPopup instance;
	public DailyBonusUISlot[] slots;
	public NGUI_Button closeButton;
	public UILabel labelTimer, labelDaysLeft;
	
	private TimerObj timerObj;
	private TimeSpan remainingTime;
	private TimeSpan oneSecondTimespan = new TimeSpan(0, 0, 0, 1);
	private TimeSpan targetTimespan = new TimeSpan(0, 0, 0, 0);
	
	/// <summary>
	/// The close button's delegate is reassigned rather than appended, so each call drops earlier
	/// handlers. On click, Hide runs first and then the caller's onbackButtonClickedDelegate.
	/// </summary>
	public static void Show(NGUI_Button.ButtonClickedDelegate onbackButtonClickedDelegate)
	{
		instance = Show(PARAM_DEPTH, 5, "Widget - DailyBonus Popup", true, TransitionType.VerticalMove) as DailyBonusPopup;
		// The remaining time is measured against server time, not the device clock.
		instance.remainingTime = BonSinglatonTemplate<PlayerData>.instance.GetNextDailyTime() - RestAPI.Module.RestAPIController.instance.GetCurrentServerTime();
		instance.UpdateDayCounter();
		instance.SetupRewardSlots();
		instance.SimulateTimeLabel();
		instance.closeButton.buttonClickedDelegate = delegate() {
			instance.Hide();
		};
		instance.closeButton.buttonClickedDelegate += onbackButtonClickedDelegate;
		
		if(TeamPreviewPopup.instance != null) TeamPreviewPopup.instance.HideSpriteWarriors();
	}
	
	/// <summary>
	/// Any running timer is stopped first so that only one countdown ticks. Each timer callback
	/// takes one second off remainingTime. When it reaches zero, the map controller is notified,
	/// the time is recomputed from the server, the day counter is refreshed and the countdown
	/// restarts.
	/// </summary>
	public void SimulateTimeLabel()
	{
		StopSimulateTimeLabel();
		labelTimer.text = GetTimeTicking();
		timerObj = TimerAlarm.LazyScheduleTimer(1f,
		                                        () => {
			remainingTime = remainingTime.Subtract(oneSecondTimespan);
			if(remainingTime <= targetTimespan){
				StopSimulateTimeLabel();
				MapSceneController.instance.CheckDailyBonusTime(false);
				remainingTime = BonSinglatonTemplate<PlayerData>.instance.GetNextDailyTime() - RestAPI.Module.RestAPIController.instance.GetCurrentServerTime();
				instance.UpdateDayCounter();
				instance.SimulateTimeLabel();
			}else{
				labelTimer.text = GetTimeTicking();
			}
		},
		false);
	}
	
	/// <summary>
	/// Uses the Hours component, so whole days are dropped: 1 day 2 h 3 min 4 s shows as 02:03:04.
	/// </summary>
	private string GetTimeTicking()
	{
		return BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("DAILY_BONUS_POPUP_NEXT_REWARD") + ": " + string.Format("{0:00}:{1:00}:{2:00}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
	}
	
	/// <summary>
	/// dailyBonusCurrentDay is the index of the last collected day, or -1 when none is collected.
	/// Days left is 11 minus it: -1 gives 12, 4 gives 7 and 11 gives 0.
	/// </summary>
	private void UpdateDayCounter()
	{
		labelDaysLeft.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("DAILY_BONUS_POPUP_DAYS_LEFT") + ": " + (11 - BonSinglatonTemplate<PlayerData>.instance.dailyBonusCurrentDay).ToString();
	}
	
	private void StopSimulateTimeLabel()
	{
		if(timerObj != null){
			timerObj.StopTimer();
		}
	}
	
	public void Hide()
	{
		// Show starts the countdown again.
		StopSimulateTimeLabel();
		if(TeamPreviewPopup.instance != null) TeamPreviewPopup.instance.ShowSpriteWarriors();
		Flurry.FlurryController.instance.LogEvent("DAILYLOGIN_CLICK_CLOSE");
		BonUI_PopupContent.Hide(PARAM_DEPTH, true, TransitionType.VerticalMove);
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Does nothing when DailyBonusData has no instance. Every slot reads dailyRewards[i], so there
	/// must not be more slots than the twelve rewards.
	/// </summary>
	public void SetupRewardSlots()
	{
		if(DailyBonusData.instance == null)
			return;

		for(int i = 0; i < slots.Length; i++)
		{
			DailyBonusItem dailyRewards = DailyBonusData.instance.dailyRewards[i];
			if(dailyRewards.type != DailyBonusItemType.Soulforce && dailyRewards.type != DailyBonusItemType.Warrior){
				// Coins, Gems, Heart and Feather each get their own sprite; any other type keeps
				// an empty sprite name.
				string rewardIconText = string.Empty;
				
				if(dailyRewards.type == DailyBonusItemType.Coins)
				{
					rewardIconText = PARAM_SPRITE_NAME_COIN;
				}
				
				if(dailyRewards.type == DailyBonusItemType.Gems)
				{
					rewardIconText = PARAM_SPRITE_NAME_GEM;
				}

				if(dailyRewards.type == DailyBonusItemType.Heart)
				{
					rewardIconText = PARAM_SPRITE_NAME_HEART;
				}
				
				if(dailyRewards.type == DailyBonusItemType.Feather)
				{
					rewardIconText = PARAM_SPRITE_NAME_FEATHER;
				}

				slots[i].amount.text = dailyRewards.value.ToString();
				slots[i].RewardIconGO.SetActive(true);
				slots[i].WarriorNodeGO.SetActive(false);
				slots[i].rewardIcon.spriteName = rewardIconText;
			}
			else 
			{
				slots[i].RewardIconGO.SetActive(false);
				slots[i].WarriorNodeGO.SetActive(true);

				string elementIconString = GetElementIconName(dailyRewards.element);

				slots[i].warriorUINode.element.SpriteName = elementIconString;
				
				int warriorStarLv = 1;
				
				if(dailyRewards.type == DailyBonusItemType.Soulforce)
				{
					slots[i].amount.text = dailyRewards.value.ToString();
					slots[i].warriorUINode.levelLab.text = string.Empty;

					// Soulforce stars use integer division, so level 23 gives 2 stars.
					warriorStarLv = dailyRewards.level/10;
					slots[i].warriorUINode.gameObject.GetComponent<UISprite>().spriteName = GetWarriorSpriteNameFromElement(convertJsonToWarriorType(dailyRewards.element), warriorStarLv);
					slots[i].warriorUINode.StatParent.gameObject.GetComponent<WarriorNodeStarHolder>().RepositionStars(warriorStarLv);
				}
				else if(dailyRewards.type == DailyBonusItemType.Warrior)
				{
					slots[i].amount.text = string.Empty;

					// For a warrior at level 23, the label shows "LV 3" and the stars are 23/10
					// floored plus one, which is 3.
					slots[i].warriorUINode.levelLab.text = "LV " + (dailyRewards.level%10).ToString();
	
					warriorStarLv = Mathf.FloorToInt(dailyRewards.level/10.0f) + 1;
					slots[i].warriorUINode.gameObject.GetComponent<UISprite>().spriteName = GetWarriorSpriteNameFromElement(convertJsonToWarriorType(dailyRewards.element), warriorStarLv);
					slots[i].warriorUINode.StatParent.gameObject.GetComponent<WarriorNodeStarHolder>().RepositionStars(warriorStarLv);
				}
			}

			slots[i].dayNumber.text = (i + 1).ToString();
			
			// A slot is still to come when its index is above the last collected day.
			if(BonSinglatonTemplate<PlayerData>.instance.dailyBonusCurrentDay < i)
			{
				// Days 6 and 12 carry the special highlight.
				if(i == 5 || i == 11)
				{
					slots[i].specialSlotEffect.SetActive(true);
				}

				slots[i].collectedShade.SetActive(false);
				slots[i].collectedShadeDayFrame.SetActive(false);
				slots[i].iconCollected.SetActive(false);
				slots[i].AmountGO.SetActive(true);
			}else
			{
				slots[i].specialSlotEffect.SetActive(false);

				slots[i].collectedShade.SetActive(true);
				slots[i].collectedShadeDayFrame.SetActive(true);
				slots[i].iconCollected.SetActive(true);
				slots[i].AmountGO.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The slot effect, the reward grant and the player-data save happen at once, while the cycle
	/// check and the upload wait on timers.
	/// </summary>
	public void AddRewardWithFx(int _day)
	{
		slots[_day].EnableRewardFx();
		AddPlayerRewardFromDailyBonus(_day);
		BonSinglatonTemplate<PlayerData>.instance.SaveDataToPlayerPref();

		TimerAlarm.LazyTimer(1f, ()=>
		                     {
			// Index 11 is the last day. Setting the day to -1 marks nothing collected, and new
			// rewards are rolled and both stores saved before the slots are redrawn.
			if(BonSinglatonTemplate<PlayerData>.instance.dailyBonusCurrentDay == 11){
				BonSinglatonTemplate<PlayerData>.instance.dailyBonusCurrentDay = -1;
				DailyBonusData.instance.SelectDataForDailyBonus();
				DailyBonusData.instance.SaveDataToPlayerPref();
				BonSinglatonTemplate<PlayerData>.instance.SaveDataToPlayerPref();
				SetupRewardSlots();
				instance.UpdateDayCounter();
			}
			
			// The upload runs half a second after the cycle check, which is 1.5 s after the call.
			TimerAlarm.LazyTimer(0.5f, ()=>
			                     {
				RestAPI.Module.RestAPIController.instance.UploadDataWithUI(true, () => {});
			});
		});
	}
	
	/// <summary>
	/// Coins go to SoftCash, Gems to HardCash, Feather to Revive Feathers and Heart to
	/// HeartController. A Warrior adds one stored companion and Soulforce adds value companions,
	/// all built at level minus one.
	/// </summary>
	public void AddPlayerRewardFromDailyBonus(int _day)
	{
		DailyBonusItem dailyBonus = DailyBonusData.instance.dailyRewards[_day];
		if(dailyBonus == null) return;

		if(dailyBonus.type == DailyBonusItemType.Coins){
			BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].Topup(dailyBonus.value);
		}else{
			if(dailyBonus.type == DailyBonusItemType.Gems){
				BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["HardCash"].Topup(dailyBonus.value);
			}else{

				if(dailyBonus.type == DailyBonusItemType.Feather){

					BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["Revive Feathers"].Topup(dailyBonus.value);

				}else{
				
					if(dailyBonus.type == DailyBonusItemType.Heart){
						HeartController.instance.AddHeart(dailyBonus.value);
					}else{

						if(dailyBonus.type == DailyBonusItemType.Warrior){
							CombatDataCenter.CompanionUnit unit = new CombatDataCenter.CompanionUnit(dailyBonus.level - 1, convertJsonToWarriorType(dailyBonus.element));
							CombatDataCenter.instance.AddStoredCompanion(unit);
						} else if(dailyBonus.type == DailyBonusItemType.Soulforce){
							for (int i = 0; i < dailyBonus.value; i++) {
								CombatDataCenter.CompanionUnit unit = new CombatDataCenter.CompanionUnit(dailyBonus.level - 1, convertJsonToWarriorType(dailyBonus.element));
								CombatDataCenter.instance.AddStoredCompanion(unit);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each group of three elements shares one icon, and an element outside the four groups falls
	/// back to the fire icon.
	/// </summary>
	private string GetElementIconName(DailyBonusItemElement type)
	{
		string spriteName = PARAM_ICON_ELEMENT_FIRE;
		
		if(type == DailyBonusItemElement.Fire || type == DailyBonusItemElement.Bomber || type == DailyBonusItemElement.Blaze)
		{
			spriteName = PARAM_ICON_ELEMENT_FIRE;
		}
		else if(type == DailyBonusItemElement.Water || type == DailyBonusItemElement.Aqua || type == DailyBonusItemElement.Frost)
		{
			spriteName = PARAM_ICON_ELEMENT_WATER;
		}
		else if(type == DailyBonusItemElement.Earth || type == DailyBonusItemElement.Rocky || type == DailyBonusItemElement.Sting)
		{
			spriteName = PARAM_ICON_ELEMENT_EARTH;
		}
		else if(type == DailyBonusItemElement.Wind || type == DailyBonusItemElement.Spark || type == DailyBonusItemElement.Whirlwind)
		{
			spriteName = PARAM_ICON_ELEMENT_WIND;
		}
		
		return (spriteName);
	}
	
	/// <summary>
	/// The four base elements map to the Soulforce warrior types and the rest to ordinary warrior
	/// types; an unmatched value gives WarriorType.None.
	/// </summary>
	private WarriorType convertJsonToWarriorType(DailyBonusItemElement _type)
	{
		WarriorType _companion = WarriorType.None;
		
		if(_type == DailyBonusItemElement.Earth) { _companion = WarriorType.SoulforceEarth; } else
			if(_type == DailyBonusItemElement.Fire) { _companion = WarriorType.SoulforceFire; } else
				if(_type == DailyBonusItemElement.Water) { _companion = WarriorType.SoulforceWater; } else
					if(_type == DailyBonusItemElement.Wind) { _companion = WarriorType.SoulforceAir; } else
						if(_type == DailyBonusItemElement.Sting) { _companion = WarriorType.Poison; } else
							if(_type == DailyBonusItemElement.Bomber) { _companion = WarriorType.Bomb; } else
								if(_type == DailyBonusItemElement.Frost) { _companion = WarriorType.Ice; } else
									if(_type == DailyBonusItemElement.Spark) { _companion = WarriorType.Lightning; } else
										if(_type == DailyBonusItemElement.Rocky) { _companion = WarriorType.Stone; } else
											if(_type == DailyBonusItemElement.Blaze) { _companion = WarriorType.Fire; } else
												if(_type == DailyBonusItemElement.Aqua) { _companion = WarriorType.Water; } else
													if(_type == DailyBonusItemElement.Whirlwind) { _companion = WarriorType.Wind; }
		
		return _companion;
	}
	
	/// <summary>
	/// Builds the name from the enum's numeric value and the star level, e.g. value 7 at 2 stars
	/// gives Hero7_LV2.
	/// </summary>
	public static string GetWarriorSpriteNameFromElement(WarriorType type, int starLevel) {
		return string.Format("Hero{0}_LV{1}", (int)type, starLevel);
	}
}
