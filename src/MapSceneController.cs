/*
 * Runs the world-map scene. On start it loads saved daily-bonus, sound and player data, builds the
 * lobby UI, and draws stage progress and chests. It also preloads companion and hero prefabs at x
 * = 1000. When gameplay left a result, the result popup comes first; otherwise chests are unlocked
 * and input is enabled right away. The public CheckWorldUnlocking animates the path from the
 * played stage, uploads data, then either moves to the next world or returns to the current one,
 * ending in rate-app or ad logic. Stage indices are global: 0–9 first world, 10–19 second, 20 and
 * up third.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Stage;

public class MapSceneController : GarnoviaMonoBehaviour
{	
	#region Parameters
		
	#region NodeProgress Events
	public delegate void NodeProgress();
	public delegate void NodeProgressFinishDelegate();

	public NodeProgress nodeProgress;
	public List<NodeProgress> nodeProgressDelegateList = new List<NodeProgress>();
	#endregion

	/// <summary>
	/// Assigned in Awake, so whichever controller woke last is the one other code reaches.
	/// </summary>
	public static MapSceneController instance;

	public const int PARAM_TUTORIAL_REWARD_STAGE_INDEX = 0;
	public const int PARAM_REWARD_STAGE_INDEX = 4;
	private const float PROGRESS_DELEGATE_DELAY = 0.2f;

	// Private Variables
	private MapSelectContent mapSelect;
	private int StageToPreview = -1;

	/// <summary>
	/// Raised in CheckWorldUnlocking and cleared after the flag animation or after the upload
	/// callback, marking the window while map input is off.
	/// </summary>
	public static bool victoryCentering;
	public static bool defeatCentering;
	public static bool animatingStages = false;

	private bool cacheIsVictory = false;

	private TimeSpan oneSecondTimespan = new TimeSpan(0,0,0,1);
	/// <summary>
	/// Zero span used by CheckDailyBonusTime as the "bonus is due" threshold.
	/// </summary>
	private TimeSpan targetTimespan = new TimeSpan(0,0,0,0);

	#region Warrior Prefabs Table
	private const string PARAM_PATH_WARRIORS = "_Prefabs/Warriors/";
	private const string PARAM_PATH_RAMA = "_Prefabs/Warriors/Rama";

	private bool tempUnlock = false;
	private bool isPlayFanfareSound = false;


	public TimeSpan remainingTime;


	public static bool isReceiveCoinsReward;
	#endregion
	#endregion

	void Awake()
	{
		instance = this;
		// Releases assets no longer referenced by anything loaded.
		Resources.UnloadUnusedAssets();
	}

	// Use this for initialization
	void Start ()
	{

		// When no saved daily-bonus data loads, a fresh selection is made; either way the data is
		// saved straight after.
		if(!DailyBonusData.instance.LoadDataFromPlayerPref())
		{
			DailyBonusData.instance.SelectDataForDailyBonus();
		}

		DailyBonusData.instance.SaveDataToPlayerPref();

		
	

		
		MapSceneInitialize();

		// The map loading time is reported only if it has not already been reported for this
		// phase.
		if(!Flurry.TimerEvent.IsAlreadyReportTime(Flurry.TimerEvent.LoadingPhase.Map))
		{
			Flurry.FlurryController.instance.LogEvent("MAP_LOADING",Flurry.TimerEvent.GetParameterDictionary());
		}

		Flurry.FlurryController.instance.LogEvent("CONVERSION_MAP_FIRSTDISPLAY");

		Tutorial.TutorialModuleManager.instance.CheckTutorialTrigger(Tutorial.TutorialModuleManager.TutorialTrigger.MapSceneControllerLoaded);
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	#region WorldMap
	/// <summary>
	/// Order matters: OpenningPoupOnMapScene assigns mapSelect, which ToggleMapCollider and
	/// UpdateStageProgression both dereference.
	/// </summary>
	void MapSceneInitialize()
	{
		HintOnLoadLevel.instance.Hide();
		
		MasterAudio.FadePlaylistToVolume(1.0f,1.0f);

		SettingPopup.LoadControlSensitivity();
		SoundData.LoadSoundData();

		PlayerData.instance.LoadDataFromPlayerPref();
		OpenningPoupOnMapScene();
		ToggleMapCollider(false);



		UpdateStageProgression();
		InitialWarriorDataLoading();
		LoadRamaPrefab(false);

		// Picks the map for the current run, e.g. stage 14 switches to map 1 and stage 25 to map
		// 2; with no run (-1) the map is left as is.
		if(PlayerData.GetCurrentRunStage() > -1)
		{
			if(PlayerData.GetCurrentRunStage() > -1 && PlayerData.GetCurrentRunStage()<10)
			{
				MapSwitch.instance.MapSwitchToCurrent(0);
			}
			else if(PlayerData.GetCurrentRunStage() >= 10 && PlayerData.GetCurrentRunStage() <20)
			{
				MapSwitch.instance.MapSwitchToCurrent(1);
			}
			else
			{
				MapSwitch.instance.MapSwitchToCurrent(2);
			}
		}


	}

	/// <summary>
	/// Splits on whether a gameplay result exists: with a result it restores saved chests and
	/// defers to the result popup; without one it evaluates chest criteria and enables input.
	/// </summary>
	void UpdateStageProgression()
	{
	 
		CloudOverLockWorld.instance.CheckHidingCloudOverLockWorld();


		if(ResultChecking())
		{
			// Draws the path only up to the cached previous best, leaving the newest progress for
			// the later path animation.
			MapSelectContent.ShowDotLineFromStageToStage(0,MapSelectContent.cacheLastReachStageIndex);

			// GetStageIndexFromUnlockedWorld gives an exclusive bound of 10, 20 or 30, so only
			// stages of unlocked worlds are visited.
			for(int i = 0; i<GetStageIndexFromUnlockedWorld(); i++)
			{
				int index = i;
				if(PlayerData.instance.GetChestStatus(index).Equals(ChestStatus.Unlock))
				{
					mapSelect.SetUnlockChest(index);
				}
				
			}

			// Invoked by method name after 0.1 s, so renaming ShowingResultScreenOnMap breaks this
			// call silently.
			Invoke("ShowingResultScreenOnMap", 0.1f);
		}
		else
		{
			MapSelectContent.ShowDotLine();

			for(int i = 0; i<GetStageIndexFromUnlockedWorld(); i++)
			{
				int index = i;
				// The boss flag is true when index+1 equals the first world's length, the second's
				// plus 10, or the third's plus 20, i.e. the last stage of a world that starts at
				// 0, 10 or 20.
				if(CheckingChestCriteria(index,(index+1 == GlobalData.WORLD_LENGTH[0]||index+1 == GlobalData.WORLD_LENGTH[1]+10||index+1 == GlobalData.WORLD_LENGTH[2]+20)))
				{
					mapSelect.SetUnlockChest(index);
					PlayerData.instance.SetChestStatus(index,ChestStatus.Unlock);

				}
			}

			// Input is only enabled on this branch; on the result branch it stays off from
			// MapSceneInitialize.
			ToggleMapCollider(true);

			if(Tutorial.TutorialModuleManager.isEndTutorial)
			{
				// Daily bonus is checked 2 s later, and only once the tutorial has ended.
				TimerAlarm.LazyTimer(2.0f, () => {
					CheckDailyBonusTime(true);
				});
			}
		}
	}
	/// <summary>
	/// Re-marks on the map every chest whose saved status is Unlock, over stages of unlocked
	/// worlds.
	/// </summary>
	void UpdateChectInfotmationOnMap()
	{
		for(int i = 0; i<GetStageIndexFromUnlockedWorld(); i++)
		{
			int index = i;
			if(PlayerData.instance.GetChestStatus(index).Equals(ChestStatus.Unlock))
			{
				mapSelect.SetUnlockChest(index);
			}
			
		}
	}

	void ShowingResultScreenOnMap()
	{

		FadeScreenUIContent.Show(95).Fade(Color.black, 1.0f, 0.0f, 0.5f);



		// Read before the delay, so the popup shows the result that existed when this method ran.
		GamePlayResultData playerData = GamePlayPlayerData.gameplayResultData;

		LobbyUIContent.instance.ToggleBackButtonFunctionality(true);


		// After 0.25 s the result popup opens; its close callback hides the level-up popup,
		// restores the XP shield, refreshes the bar and then schedules the daily bonus check.
		TimerAlarm.LazyTimer(.25f, () => {
			ResultPopup.resultEndingChoice = EndingChoice.None;
				ResultPopup.ShowResult(playerData.coins, playerData.totalScore, playerData.stageScore,
					playerData.minionScore, playerData.bossScore, GamePlayPlayerData.instance.numberEnemiesKilled,
					playerData.numberBossesKilled, playerData.maximumCombo,
					playerData.currentWorld, playerData.loots, false, delegate() {

						LevelUpPopup.Hide();
						XPBarManager.instance.shield.gameObject.SetActive(true);
						XPBarManager.instance.Refresh();

						if(Tutorial.TutorialModuleManager.isEndTutorial)
						{
							TimerAlarm.LazyTimer(2.0f, () => {
								CheckDailyBonusTime(true);
							});
						}
				});
		});

	}


	public bool ResultChecking()
	{
		return (GamePlayPlayerData.gameplayResultData != null);
	}


	// Check World 
	int GetNodeIndexForRecentlyWorld(int worldIndex)
	{
		// Maps a world index to its first stage: 2 gives 20, 1 gives 10, anything else 0.
		int index = 0;

		if(worldIndex == 2)
		{
			index = 20;
		}
		else if(worldIndex == 1)
		{
			index = 10;
		}

		return index;
	}

	/// <summary>
	/// Returns the first stage of the highest unlocked world; Tundra is tested first, so it wins
	/// over Desert.
	/// </summary>
	int GetNodeIndexForUnlockedWorld()
	{
		PlayerData playerData = PlayerData.instance;
		
		int index = 0;
		
		if( playerData.GetWorldUnlock(UnlockAbleWorld.Tundra) )
		{
			index = 20;
		}
		else if(playerData.GetWorldUnlock(UnlockAbleWorld.Desert))
		{
			index = 10;
		}
		
		
		return index;
	}

	/// <summary>
	/// Returns {0,23} for world 2, {0,13} for world 1 and {-1,-1} otherwise.
	/// </summary>
	int[] GetNodeIndexForUpdateNode(int _worldIndex)
	{
		int[] index = new int[2] {-1,-1};
		
		if(_worldIndex == 2)
		{
			index = new int[2] {0,23};
		}
		else if(_worldIndex == 1)
		{
			index = new int[2] {0,13};
		}
		
		return index;
	}
	

	//Progress Indexnya aja
	int  GetStageIndexProgressionFromUnlockWorld( int index )
	{
		// Same mapping as GetNodeIndexForRecentlyWorld: 2 gives 20, 1 gives 10, other values 0.
		int stageIndex = 0;
		if(index == 2)
		{
			stageIndex = 20;
		}
		else if(index == 1)
		{
			//Start of Desert
			stageIndex = 10;
		}
		return stageIndex;


	}


	/// <summary>
	/// If a level-up popup is open it is updated first; then input is locked and the path animation
	/// starts from the saved best, the cached previous best and the current run.
	/// </summary>
	public void CheckWorldUnlocking()
	{
		if(LevelUpPopup.Instance != null)
		{
			LevelUpPopup.Instance.ScaleDownShield();
			XPBarManager.instance.Refresh();

			LevelUpPopup.Instance.SetLevel();
		}


		int index = PlayerData.instance.GetLastReachStageIndex();

		// Still holds the previous best here; SetPathProgress overwrites it only after its
		// animation, which is what makes the comparison work.
		int lastReachedStageIndex =  MapSelectContent.cacheLastReachStageIndex;

		int currentPlayedStage = PlayerData.GetCurrentRunStage();

		ToggleMapCollider(false);
		animatingStages = true;
		SetPathProgress(currentPlayedStage, index, lastReachedStageIndex);
	}

	void SetPathProgress(int currentRun, int currentBest, int previousBest)
	{
		MapSwitch.instance.ShowButtons(false);

		// When the run did not beat the previous best, the flag is placed at once. If the best
		// lies in a later world, it sits at that world's last stage, e.g. run 5 with best 14 gives
		// 9. Otherwise the flag is hidden until the animation places it.
		if  (currentRun <= previousBest)
		{
			int stageToShowFlag;
			
			
			if((currentRun < 10 && currentBest >= 10))
			{
				stageToShowFlag = 9;
				
			}
			else if((currentRun >= 10 && currentRun <20 && currentBest >= 20))
			{
				stageToShowFlag = 19;
			}
			else
			{
				stageToShowFlag = currentBest;
			}
			DotLineController.instance.SetFlag(stageToShowFlag);
		}
		else
		{
			DotLineController.instance.flagObject.gameObject.SetActive(false);
		}


		// First stage of the run's world, e.g. run 3 gives 0, run 14 gives 10 and run 23 gives 20.
		int sectionIndex = currentRun <10? 0 : (currentRun >=20 ?  20 : 10);
		
		//We checking first of the progression
		if(sectionIndex == currentRun)
		{
			// When the run is the first stage of its world, the map is switched there before
			// drawing.
			MapSwitch.instance.MapSwitchToCurrent( (currentRun <10 ? 0 : (currentRun >= 20? 2 :1)) );
		}
		// Draws from the world's start to the run, then after 1 s places the hero at the world
		// start, e.g. run 17 puts it at 10.
		DotLineController.instance.StartCoroutine(	DotLineController.instance.DrawLineAndMoveRamaAnalog(	sectionIndex , currentRun, previousBest, false, false, () => {
			TimerAlarm.LazyTimer(1f, () => {
				DotLineController.instance.SetRama( Mathf.FloorToInt((int)(currentRun/10)) *10);
				// A new best moves the flag to the run's stage; the animation flag is cleared a
				// second later.
				if(currentRun > previousBest)
				{
					DotLineController.instance.SetFlag(currentRun);
					
					
					TimerAlarm.LazyTimer(1f, () => {
						animatingStages = false;
					});
				}
				
				// Captured before the upload so the callback decides the world move on this value.
				bool isUnlockNewWorld = CloudOverLockWorld.instance.UnlockCloudAndGetBoolean();
				

				
				
				// Updated here so the next call compares against this best.
				MapSelectContent.cacheLastReachStageIndex = currentBest;
				
				// The completion callback re-enables input and the star-gate check only when the
				// tutorial has ended; the tutorial trigger fires either way.
				RestAPI.Module.RestAPIController.instance.UploadDataWithUI(
					true,
					() => {
						if(Tutorial.TutorialModuleManager.isEndTutorial)
						{
							ToggleMapCollider(true);
							animatingStages = false;
							

							CheckStarGateOpen(isUnlockNewWorld, currentRun);
						}


						Tutorial.TutorialModuleManager.instance.CheckTutorialTrigger(Tutorial.TutorialModuleManager.TutorialTrigger.EndMapRewardAnimation);

					}
				);
			});
		}));


	}

	void CheckStarGateOpen(bool isUnlockNewWorld, int _lastStageIndex)
	{
		// tempUnlock forces the world-move branch like a new unlock; it is reset in the move
		// callback.
		if(isUnlockNewWorld || tempUnlock)
		{
			int lastReachedWorldIndex = 0;
			// First stage of the next world: map 0 gives 10, map 1 gives 20, any other map leaves
			// 0.
			if(MapSwitch.instance.currentMap == 0)
			{
				lastReachedWorldIndex = 10;
			}
			else if(MapSwitch.instance.currentMap == 1)
			{
				lastReachedWorldIndex = 20;

			}


			PlayerData.instance.SetStageStatus(lastReachedWorldIndex, Stage.EntityStatus.Unlock);
			
			
			// After the move the cloud animation plays, and 1 s later warrior unlocks and ads
			// follow.
			MapSwitch.instance.MoveToAnotherWorld(MapSwitch.instance.currentMap+1, () => {
				
				tempUnlock = false;
				
				CloudOverLockWorld.instance.AnimateUnlockingCloud();
				
				TimerAlarm.LazyTimer(1.0f, () => {
					
					// UnlockSpecialWarrior runs first and saves its unlock flags even when the
					// second condition is false; the stage lookup runs only if it returned true.
					if( UnlockSpecialWarrior() && Nut_WarriorUnlockController.isStageUnlockNewWarrior(PlayerData.instance.GetLastReachStageIndex()) != UnlockType.None)
					{
						Nut_WarriorUnlockController.UnlockingNewWarrior(Nut_WarriorUnlockController.isStageUnlockNewWarrior(PlayerData.instance.GetLastReachStageIndex()), delegate(){
							
							
							ShowAds();
							MapSwitch.instance.UpdateButtons((int)SwitchWorld.instance.worldStage);

						});
						
					}
					else
					{
						MapSwitch.instance.UpdateButtons((int)SwitchWorld.instance.worldStage);
						ShowAds();
					}

				});
				
				
				
			}, false);
		}

		else
		{
			// Without a world move the map returns to the run's world, and ads are skipped in
			// offline mode.
			MapSwitch.instance.MapSwitchToCurrent( (_lastStageIndex <10 ? 0 : (_lastStageIndex >= 20? 2 :1)) );
			MapSwitch.instance.UpdateButtons((int)SwitchWorld.instance.worldStage);

			if(!RestAPI.Module.RestAPIController.instance.isOfflineMode)
			{
				ShowAds();
			}
		}
	}


	// Chartboost dan AppRating
	void ShowAds()
	{

		
		// Each call counts towards the rate prompt. It appears when the app is not rated and the
		// count reaches the frequency, 15 by default.
		PlayerPrefs.SetInt("appRateCounter", PlayerPrefs.GetInt("appRateCounter",0) + 1);
		if(PlayerPrefs.GetInt("appRated",0) == 0 && PlayerPrefs.GetInt("appRateCounter") >= PlayerPrefs.GetInt("rateAppFrequency" , 15))
		{
			
			
			if(PlayerPrefs.GetInt("RateItFirstImpression",0) == 0)
			{
				PlayerPrefs.SetInt("RateItFirstImpression", 1);
				Flurry.FlurryController.instance.LogEvent("RATEIT_EVENT_FIRSTDISPLAY");
			}
			
			Flurry.FlurryController.instance.LogEvent("RATEIT_EVENT_DISPLAY");
			
			
			
			RateAppPopup.Show();
		}
		else
		{
			// Otherwise an ad shows only when the counter is above 20 and even, e.g. 22, 24; the
			// counter is bumped on both branches.
			if(PlayerPrefs.GetInt("AdsCounter",0) > 20 && PlayerPrefs.GetInt("AdsCounter",0) % 2 == 0)
			{
				// One handler serves both dismissal callbacks, and ContinueAfterAds is the third,
				// so the back button is restored on every path.
				System.Action<ChartboostSDK.CBLocation> dismissComplete =  (location) => 
				{
					ContinueAfterAds();
				};
				
				
				LobbyUIContent.instance.ToggleBackButtonFunctionality(false);
				
				AdsController.instance.ShowAds( dismissComplete,
				                               dismissComplete,
				                               ContinueAfterAds);
				
				PlayerPrefs.SetInt("AdsCounter", PlayerPrefs.GetInt("AdsCounter" , 0 ) + 1);
			}
			
			else
			{
				PlayerPrefs.SetInt("AdsCounter", PlayerPrefs.GetInt("AdsCounter" , 0 ) + 1);
			}
		}
		
		
	}

	public void ContinueAfterAds()
	{
		LobbyUIContent.instance.ToggleBackButtonFunctionality(true);
	}


	/// <summary>
	/// Requires mapSelect to be set, since the map drag collider is reached through it.
	/// </summary>
	public void ToggleMapCollider(bool _isActive)
	{
		LobbyUIContent.instance.isActiveButton = _isActive;
		CoinsAndCashStatusBar.controller.isActiveButton = _isActive;
		HeartBarContent.instance.isActiveButton = _isActive;
		
		CenteringMap.instance.mapCollider.enabled = _isActive;
		mapSelect.mapMoveAction.dragCollider.enabled = _isActive;
	}

	void OpenningPoupOnMapScene()
	{
	 
		LobbyUIContent.Show();

		// Player data is saved before the status bar reads level, coins and gems.
		PlayerData.instance.SaveDataToPlayerPref();
		
		
		
		CoinsAndCashStatusBar statusBar = CoinsAndCashStatusBar.Show();

		statusBar.SetLevel(PlayerData.instance.playerXpData.GetLevel());
		statusBar.SetCoins(VirtualPurse.instance.currencyDict["SoftCash"].cash);
		statusBar.SetGems(VirtualPurse.instance.currencyDict["HardCash"].cash);
		
		HeartBarContent.Show();
		

		mapSelect = MapSelectContent.Show();

		Tutorial.TutorialModuleManager.instance.CheckTutorialTrigger(Tutorial.TutorialModuleManager.TutorialTrigger.AfterLobbyContentCreated);



	}

	/// <summary>
	/// A chest unlocks only if the stage has one and its saved status is neither Complete nor None.
	/// A normal stage also needs the next stage not locked, and a boss stage needs its boss killed.
	/// A negative level is treated as 0.
	/// </summary>
	public bool CheckingChestCriteria( int level, bool _isBossStage)
	{

		if(level < 0)
		{
			level = 0;
		}

		bool result = true;
	 
		PlayerData playerData =  PlayerData.instance;
	 
		bool isBossStage = _isBossStage;
	 
		if( !MapSelectContent.instance.CheckingChestOnStage(level) )
		{
			result = false;
		}
		// If the stage 1 locked
		else if( playerData.GetStageStatus(level+1).Equals(EntityStatus.Locked) && !isBossStage )
		{
			result = false;
		}
		// If boss is not killed
		else if( isBossStage && !playerData.IsBossKilled(level) )
		{
			result = false;
		}
		// If chest were mark as complete
		else if( playerData.GetChestStatus(level).Equals(ChestStatus.Complete) || playerData.GetChestStatus(level).Equals(ChestStatus.None) )
		{
			result = false;
		}
	 
		return result;
	}


	bool CheckingWarriorUnlockRewardCriteria(int _level)
	{
		if(!MapSelectContent.IsWarriorUnlockRewardStage( _level))
		{
			return false;
		}
		else
		{
			return true;
		}
		
		
		
	}

	/// <summary>
	/// The two checks are independent, so one call can unlock both warriors; it returns true if
	/// either was newly unlocked.
	/// </summary>
	bool UnlockSpecialWarrior()
	{
		PlayerData playerData = PlayerData.instance;
		
		
		int lastReachedStage = 	playerData.GetLastReachStageIndex();
		bool isUnlockNewWarrior = false;
		
		if(lastReachedStage >= GlobalData.WORLD_LENGTH[0] && !playerData.GetSpecialWarriorUnlcok(UnlockableWarrior.Healer))
		{
			playerData.SetWarriorUnlcok(UnlockableWarrior.Healer, true);
			
			isUnlockNewWarrior = true;
			
		}
		
		
		if(lastReachedStage >= GlobalData.WORLD_LENGTH[1]+10 && !playerData.GetSpecialWarriorUnlcok(UnlockableWarrior.Shaman))
		{
			playerData.SetWarriorUnlcok(UnlockableWarrior.Shaman, true);
			
			isUnlockNewWarrior = true;
			
		}
		
		return isUnlockNewWarrior;
		
	}

	/// <summary>
	/// Exclusive stage bound for loops: 10 with only the first world, 20 with Desert, 30 with
	/// Tundra.
	/// </summary>
	int GetStageIndexFromUnlockedWorld()
	{
		PlayerData playerData = PlayerData.instance;

		int index = 0;

		if(playerData.GetWorldUnlock(UnlockAbleWorld.Tundra))
		{
			index = 30;
		}
		else if(playerData.GetWorldUnlock(UnlockAbleWorld.Desert))
		{
			index = 20;
		}
		else
		{
			index = 10;
		}

		return index;

	}
	

	/// <summary>
	/// The currency picks text keys and the shop tab; unknown names get the real-cash text, an
	/// empty button key and the Charm tab. The button hides the popup, opens the shop and records
	/// an empty history entry.
	/// </summary>
	public static void ShowNotEnoughCashPopup( string currencyName )
	{
		string paragraphKey = string.Empty;
		string buttonKey = string.Empty;
		CenteringShopPoint notEnoughCentering = CenteringShopPoint.Charm;
		
		switch(currencyName)
		{
			case "SoftCash":
			{
				paragraphKey = "NotEnoughCoins_Popup_Description_Coins";
				buttonKey = "NotEnoughCoins_Popup_Button_Coins";
				notEnoughCentering = CenteringShopPoint.Gold;
				break;
			}
			
			case "HardCash":
			{
				paragraphKey = "NotEnoughCoins_Popup_Description_Gems";
				buttonKey = "NotEnoughCoins_Popup_Button_Gem";
				notEnoughCentering = CenteringShopPoint.Gem;
				break;
			}
			default:
			{
				paragraphKey = "NotEnoughCoins_Popup_Description_Realcash";
				buttonKey = string.Empty;
				notEnoughCentering = CenteringShopPoint.Charm;
				break;
			}
		}
		
		NotEnoughCoinsPopup.Show( paragraphKey,
		                         buttonKey,
		                         true,
		                         currencyName,
		                         delegate() {
			
			NotEnoughCoinsPopup.Hide();
			
			ShopContent.ShowShop( notEnoughCentering ,
			                     null,
			                     null
			                     );
			
			
			BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(() => {
			});
			
		}
		                         );
	}
	#endregion

	public void CheckDailyBonusTime(bool _ShowPopup)
	{
		
		
		// Negative when the bonus time has passed.
		remainingTime = PlayerData.instance.GetNextDailyTime() - RestAPI.Module.RestAPIController.instance.GetCurrentServerTime();
		
		
		// TimeSpan.Days truncates toward zero. At 30 hours overdue Days is -1 and the streak
		// resets; at 5 hours overdue Days is 0 and the day advances.
		if(remainingTime <= targetTimespan || remainingTime.Days <= -1)
		{
			
			if(remainingTime.Days <= -1)
			{
				ResetDailyAndChooseNewRewards();
			}
			else
			{
				PlayerData.instance.dailyBonusCurrentDay ++;
			}
			
			
			int targetDateInt = 0;
			DateTime targetDate = RestAPI.Module.RestAPIController.instance.GetServerTime();
			
			// Next bonus is midnight of the day after the server date, e.g. 14:30 gives the
			// following 00:00; it is round-tripped through a Unix timestamp before saving.
			DateTime targetDateX = new System.DateTime(targetDate.Year, targetDate.Month, targetDate.Day).AddDays(1);
			
			targetDateInt = UNIXTimestamp.GetUNIXTimestampInt (targetDateX );
			
			
			System.DateTime dateTimeTarget = UNIXTimestamp.ConvertTimestampToDateTime (targetDateInt);
			
			PlayerData.instance.SetNextDailyBonusTime(dateTimeTarget);
			
			// Recomputed as an absolute span, so it is positive after the reset.
			remainingTime = (RestAPI.Module.RestAPIController.instance.GetCurrentServerTime() - PlayerData.instance.GetNextDailyTime()).Duration();
			
			
			
			
			
			PlayerData.instance.SaveDataToPlayerPref();
			
			if(_ShowPopup)
			{
				DailyBonusPopup.Show( HeartRequestPopup.Show );
			}
			else
			{
				HeartRequestPopup.Show();
			}
			
			
			// Wraps after day 11, so a twelfth increment restarts at 0 before the reward effect
			// uses the index.
			if(PlayerData.instance.dailyBonusCurrentDay > 11)
			{
				PlayerData.instance.dailyBonusCurrentDay = 0;
			}
			TimerAlarm.LazyTimer(0.5f,() => {
				DailyBonusPopup.instance.AddRewardWithFx( PlayerData.instance.dailyBonusCurrentDay );
				
			});
			
			
			
		}
		
		else
		{
			HeartRequestPopup.Show();
		}
	}
	
	/// <summary>
	/// Logs the reset, restarts the streak at day 0, picks new rewards and saves both data sets.
	/// </summary>
	void ResetDailyAndChooseNewRewards()
	{
		


		Flurry.FlurryController.instance.LogEvent("TEAM_CLICK_EXPAND", new Dictionary<string, string>(){

			{"DAILYLOGIN_EVENT_RESET" , PlayerData.instance.ToString()}
			
		} );


		
		PlayerData.instance.dailyBonusCurrentDay = 0;
		DailyBonusData.instance.SelectDataForDailyBonus();
		
		DailyBonusData.instance.SaveDataToPlayerPref();
		PlayerData.instance.SaveDataToPlayerPref();
	}

	#region Initial Warrior Preload
	/// <summary>
	/// Loads the back team twice: first into slots 0–4, then with the master-team flag on so
	/// GetNormalizedIndex shifts to 5–9; the flag is cleared afterwards.
	/// </summary>
	void InitialWarriorDataLoading()
	{
		for(int i = 0; i < 5; i++)
		{
			CombatDataCenter.CompanionUnit variable = CombatDataCenter.instance.backTeamCompanion[i];
			if(variable.type != WarriorType.None)
				LoadWarrior(variable, i);
		}

		CombatDataCenter.instance.isUsingMasterTeam = true;
		for(int i = 0; i < 5; i++)
		{
			CombatDataCenter.CompanionUnit variable = CombatDataCenter.instance.backTeamCompanion[i];
			if(variable.type != WarriorType.None)
				LoadWarrior(variable, GetNormalizedIndex(i));
		}

		CombatDataCenter.instance.isUsingMasterTeam = false;
	}

	public bool CompareUnit(CombatDataCenter.CompanionUnit unit, int index) {
		if(instantiatedCompanions[index].level == unit.level &&
		   instantiatedCompanions[index].type == unit.type) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Adds 5 while the master-team flag is on, e.g. 3 becomes 8.
	/// </summary>
	public static int GetNormalizedIndex(int index) {
		if(CombatDataCenter.instance.isUsingMasterTeam) {
			return index + 5;
		}

		return index;
	}

	/// <summary>
	/// The prefab name is the warrior type name, an underscore and the star level, loaded from the
	/// warriors folder. The instance is stored with its renderer and unit at the same index across
	/// three parallel arrays.
	/// </summary>
	public void LoadWarrior(CombatDataCenter.CompanionUnit unit, int index) {
		string prefabName = System.Enum.GetName(typeof(WarriorType), unit.type) + "_" + unit.starLevel;
		GameObject prefab = Instantiate(Resources.Load(PARAM_PATH_WARRIORS + prefabName), new Vector3(1000, 0, 0), transform.rotation) as GameObject;

		prefab.transform.parent = transform;
		prefab.transform.localScale = new Vector3(80, 80, 80);
		animatedWarriorsPrefabs[index] = prefab;
		
		animatedWarriorsRenderers[index] = prefab.GetComponent<SpriteRenderer>();
		
		instantiatedCompanions[index] = unit;
	}
	
	/// <summary>
	/// Destroys the slot's instance and clears all three parallel arrays at that index.
	/// </summary>
	public void CleanPreloadedCompanionData(int index) {
		if(animatedWarriorsPrefabs[index] != null) {
			Destroy(animatedWarriorsPrefabs[index]);
			
			animatedWarriorsPrefabs[index] = null;
		}
		
		if(instantiatedCompanions[index] != null) {
			instantiatedCompanions[index] = null;
		}
		
		if(animatedWarriorsRenderers[index] != null) {
			animatedWarriorsRenderers[index] = null;
		}
	}

	/// <summary>
	/// Rebuilds the hero only when none exists or isForced is set, recording the hero level used.
	/// The animator name is the skin prefix plus the evolution level and "_0", e.g. evolution 2
	/// loads "rama_1024_e2_0".
	/// </summary>
	public void LoadRamaPrefab(bool isForced)
	{
		if(ramaPrefabReference == null || isForced)
		{
			Destroy(ramaPrefabReference);
			storedRamaLevel = HeroData.instance.CurrentHero.level;

			GameObject prefab = Instantiate(Resources.Load(PARAM_PATH_RAMA), transform.position, transform.rotation) as GameObject;
			prefab.transform.parent = transform.parent;
			prefab.transform.localPosition = new Vector3(1000, 115,0);
			prefab.transform.localScale = new Vector3(80, 80, 80);
			ramaPrefabReference = prefab;
			ramaAnimatorController = Resources.Load("Characters/Player/AnimControll/"+RAMA_SKINS_NAME + (GetSkinID()+1) + "_0") as RuntimeAnimatorController;
			
			ramaPrefabReference.GetComponent<Animator>().runtimeAnimatorController = ramaAnimatorController;
		}
		
	}
	#endregion

	public static int lastStagePlayed = -1;
	
	/// <summary>
	/// Two teams of five: normal slots 0–4 and master slots 5–9.
	/// </summary>
	private const int SIZE_COMPANION = 10;

	public CombatDataCenter.CompanionUnit[] instantiatedCompanions = new CombatDataCenter.CompanionUnit[SIZE_COMPANION];
	public GameObject[] animatedWarriorsPrefabs = new GameObject[SIZE_COMPANION];
	public SpriteRenderer[] animatedWarriorsRenderers = new SpriteRenderer[SIZE_COMPANION];

	public GameObject ramaPrefabReference;
	public RuntimeAnimatorController ramaAnimatorController;
	
	/// <summary>
	/// Hero level at the time the hero prefab was last built.
	/// </summary>
	public int storedRamaLevel;

	private int GetSkinID() {
		return HeroData.GetEvolutionLevel(HeroData.instance.CurrentHero.level) - 1;
	}



	private const string RAMA_SKINS_NAME = "rama_1024_e";
}
