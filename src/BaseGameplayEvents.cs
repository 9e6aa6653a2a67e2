/*
 * Drives one gameplay run from loading to the result screen. OnGameOver branches on whether the
 * run was cleared: a cleared run goes straight to EndGame, while a failed run plays a blackout,
 * then a dying animation, then a revive offer, chained by name-based Invoke calls. The revive
 * offer loops through CheckReviveItemBought, CancelReviveWithFeather and the shop, and ends in
 * either RevivePlayerCharacter or EndGame. EndGame leads to UpdatePlayerDataSingleRun, which
 * credits rewards, logs the run, and uploads the score before loading the map scene. These steps
 * share state in isScucces, reviveTimes, isReviveWithFeathers and isTutorialMode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SceneLoader;
using Flurry;
using RestAPI.Module;

public sealed class BaseGameplayEvents : MonoBehaviour  {

    #region Variables

    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy.
    /// </summary>
    public static BaseGameplayEvents instance;
    /// <summary>
    /// Converts the run's total score to cached EXP; for example, a score of 1500 gives 150 EXP.
    /// </summary>
    private const float PARAM_SCORE_TO_EXP_MULTIPLIER = 0.1f;
    /// <summary>
    /// Seconds used both for the boss resume delay and for the player's invincibility after a
    /// revive.
    /// </summary>
    private const float DELAY_BEFORE_BOSS_RESUME = 2;
	private GamePlayMapManager _gamePlayMapManager;
	
	//Tutorial Setup!
	public bool enableDebug;
	/// <summary>
	/// Recomputed in StartGame. While true, revives cost nothing and are not counted or capped.
	/// </summary>
	public bool isTutorialMode = false;
	
	public bool isQuitGamePlay = false;
    /// <summary>
    /// When true, the next revive offer and charge use one Revive Feather instead of HardCash. It
    /// is reset to true after a revive and in EndGame.
    /// </summary>
    public bool isReviveWithFeathers = true;
    /// <summary>
    /// Revives bought this run. It caps revive offers at three outside the tutorial and is the
    /// input to the gem price lookup.
    /// </summary>
    public int reviveTimes = 0;

    private bool victoryTracking = true;
	private bool defeatTracking = true;
    private float startTime;
    /// <summary>
    /// Set by OnGameOver. UpdatePlayerDataSingleRun and StarCaculating read it to tell a cleared
    /// run from a failed one.
    /// </summary>
    private bool isScucces;
    private bool isTrackEnable;
    private int playerStars = 0;

    private bool debugVictoryTracking = false;
	private bool debugDefeatTracking = false;

    #region TimeLog

    private static int startUnix;
    private static int endUnix;

    #endregion

    #endregion






    #region Unity Callback

    /// <summary>
    /// Keeps the first instance. A later copy destroys only this component, not its GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this);

        reviveTimes = 0;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        _gamePlayMapManager = GamePlayMapManager.instance;
    }

    #endregion


    #region New API for next game state

    /// <summary>
    /// The clouds animate out and the game starts immediately, while the HUD appears one second
    /// later through the coroutine.
    /// </summary>
    public void OnGameLoaded()
    {
        CloudController.instance.PlayAnimationCloudOut();
        StartCoroutine(ShowHudWithDelay(1f));
        StartGame();
    }

    /// <summary>
    /// Start game by skip Tutorial Field
    /// </summary>
    public void StartGame()
    {	
        Time.timeScale = 1f;
        _gamePlayMapManager.StartGame();

        startUnix = getUnixTimeStamp();
        startTime = Time.time;

        // Tutorial mode stays on until the tutorial module reports that it has ended.
        isTutorialMode = (Tutorial.TutorialModuleManager.isEndTutorial) ? false : true;

    }

    public void OnGameStarted()
    {
        if (enableDebug)
            Debug.Log("OnGameStarted");
    }

    /// <summary>
    /// Pauses only the two sound-effect buses; music is left untouched here.
    /// </summary>
    public void OnGamePause()
    {
        MasterAudio.PauseBus("SFX");
        MasterAudio.PauseBus("BulletSFX");

        if (enableDebug)
            Debug.Log("OnGamePause");
    }

    public void OnGameOver(bool isClearTheGame)
	{	
        isScucces = isClearTheGame;
        // Both static flags are set before any teardown. GAME_PAUSED also stops ScrollingUVs from
        // applying its offsets.
        GamePlayMapManager._ReadyToPlay = false;
        GamePlayMapManager.GAME_PAUSED = true;

        PowerUpManager.instance.SetActivateCharmButton(false);

        StarLineManager.instance.HideLine();
        if (WarningContent.warningShowing) 
        {
            WarningContent.Hide();
        }
        
        // The earth and fire charm effects are switched off half a second later, not immediately.
        TimerAlarm.LazyTimer(0.5f, () =>
        {
            PowerUpManager.instance.TurnOffEarth();
            PowerUpManager.instance.TurnOffFireCharm();
        }, true);


        // A cleared run skips the death animation and revive offer entirely.
        if (isClearTheGame == true)
        {  

            GameplaySoundController.instance.PlayMapSceneBGM();
            EndGame();
        }
        else
        {
			// On a failed run, companions react after 0.2 s while the blackout sequence starts
			// right away.
			TimerAlarm.LazyTimer(0.2f,()=>{
			CompanionManager.instance.OnRamaDefeat();
			}, true);
        	BlackOutAnimate();
        }
    }
    #endregion

    /// <summary>
    /// Freezes animators and shrinks a blackout mask around the player's on-screen position. After
    /// two seconds it hands over to RamaDyingAnimate.
    /// </summary>
    private void BlackOutAnimate()
    {
        
        RamaSelector.instance.SetAnimatorActive(false);
        AnimatorFreezer.controller.SetAnimatorActive(false);

        #region RamaWhiteAnimate
        BlackOutContent blackOutContent = BlackOutContent.Show();
        blackOutContent.uvRectangleController.SetScaleAnim(1000, 43, 5);

        //Calculate scale ratio from Ngui to Device
        float screenRatio = (float)Screen.height / (float)blackOutContent.transform.root.GetComponent<UIRoot>().manualHeight;
        //Calculate offset of Rama in real screen
        Vector3 offsetFromCenter = RamaSelector.instance.transform.GetRoot().GetComponent<Camera>().WorldToScreenPoint(RamaSelector.instance.mainCharacter.transform.position + new Vector3(0,0.4f,0));
        Vector3 centering = -new Vector3(Screen.width / 2, Screen.height / 2);
        // The screen ratio is Screen.height divided by the UI root's manualHeight; for example,
        // 1080 / 720 = 1.5. For a player drawn at (960, 600) on a 1920x1080 screen, the offset
        // from centre is (0, 60) pixels, which becomes (0, 40) in UI units.
        blackOutContent.uvRectangleController.transform.localPosition = (offsetFromCenter + centering) / screenRatio ;
        #endregion

        // Invoke finds the method by its string name, so renaming RamaDyingAnimate breaks this
        // chain.
        Invoke("RamaDyingAnimate", 2);
    }

    private void RamaDyingAnimate()
    {
        MasterAudio.PlaySound("PlayerFalling");
        MasterAudio.PlaySound("PlayerGetHit", 1, null, 1);


        RamaSelector.instance.SetAnimatorActive(true);
        RamaSelector.instance.SetShadowAnimatorActive(true);
        // The animator is reactivated before the Died state is set, so the death animation
        // actually plays.
        RamaSelector.instance.ChangeAnimatioTrigger(PlayerController.AnimationState.Died);
        RamaSelector.instance.ChangeAnimationState(PlayerController.AnimationState.Died);

        // Also called by name, so the GoToGameOver method name must stay in sync.
        Invoke("GoToGameOver", 1.5f);
    }
	
	void GoToGameOver ()
	{

		// reviveTimes of 0, 1 or 2 still allow an offer; at 3 the run ends, unless in tutorial
		// mode.
		bool isMaximumRevive = reviveTimes >= 3;
        bool haveRevieFeather = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["Revive Feathers"].CheckIfEnough(1);

        if (isMaximumRevive == false || isTutorialMode == true) {

            // A feather offer needs a feather, a non-tutorial run, and a feather offer not yet
            // declined. Declining goes through CancelReviveWithFeather, which returns here for the
            // gem offer.
            if (haveRevieFeather == true && isTutorialMode == false && isReviveWithFeathers == true) {

                Nut_RevivePopup popup = Nut_RevivePopup.Show(!isTutorialMode, 
                                            CheckReviveItemBought, // Revive
                                            CancelReviveWithFeather, // CancelRevive With Feather
                                            CancelReviveWithFeather,
                                            true
                                        );
                popup.SetCharmAmount(1);
            } else {

                // Once on the gem path, the flag is cleared so CheckReviveItemBought charges
                // HardCash.
                isReviveWithFeathers = false;                                                        

                int priceOfRevive = ShopData.GetGemForReviveAmount(reviveTimes) ;
                // In tutorial mode all three callbacks revive at price 0, so declining is not
                // possible. Otherwise, declining ends the game.
                Nut_RevivePopup popup = (isTutorialMode == true) ?
                            Nut_RevivePopup.Show(!isTutorialMode,
                                                CheckReviveItemBought, // Revive
                                                CheckReviveItemBought,
                                                CheckReviveItemBought,
                                                false
                                            ) :

                            Nut_RevivePopup.Show(!isTutorialMode, 
                                                CheckReviveItemBought, // Revive
                                                EndGame,
                                                EndGame,
                                                false
                                            );
                popup.SetCharmAmount(isTutorialMode == true ? 0 : priceOfRevive);
            }
                     
        } else {
            EndGame();
        }
	}
	
	/// <summary>
	/// Update user status and amount of virtual purse
	/// </summary>
	public void UpdatePlayerDataSingleRun(bool isBackToMap){
        // Runs once per run end. It credits coins and EXP, records the stage, logs analytics,
        // saves the high score, then plays the cloud transition whose completion uploads the score
        // and loads the map.
        isQuitGamePlay = true;

		//Update and save user global data
        GamePlayPlayerData playerdataInstance = GamePlayPlayerData.instance;
        int _coins = playerdataInstance.playerCoins;
        int _totalScore = playerdataInstance.GetScore();
        int _stageScore = playerdataInstance.stageScore;
        int _minionScore = playerdataInstance.minionScore;
        int _bossScore = playerdataInstance.bossScore;
        int _highestCombo = ComboFx.instance.maximumCombo;
        int _bossKilled = playerdataInstance.numberKilledBosses;
        int _enemiesKilled = playerdataInstance.numberEnemiesKilled;
        List<Entity> _loots = playerdataInstance.GetLoots();
		BonSinglatonTemplate<PlayerData>.instance.AddCachedEXP(_totalScore * PARAM_SCORE_TO_EXP_MULTIPLIER);
		BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].Topup(_coins);    


		// Encodes the stage as zones completed plus ten times the world enum value; for example,
		// world value 1 with 3 zones gives 13.
		PlayerData.SetCurrentRunStage((_gamePlayMapManager.ZonesCompleted)
                                    + (10 * (int)SwitchWorld.instance.worldStage));
       
        // Only a failed run counts as a retirement from the current zone.
        if (isScucces == false){
            BonSinglatonTemplate<Nut_StageRetiredData>.instance.IncreaseRetiredFromStage(_gamePlayMapManager.CurrentZone);
       	}
	 
        // Forest maps to 1 and Desert to 2; any other world maps to 3. The result names the
        // analytics event, and minus one it is passed to SetResultData.
        int world = (SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Forest)) ? 1
                                : (SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Desert)) ? 2 : 3;   

	 	// Duration is rounded up to whole seconds from startTime. Leaving for the map is logged as
	 	// BackToMainMenu instead of the player's death cause.
	 	FlurryController.instance.LogEvent("RUN_EVENT_DIEWORLD" + world, DieEvent.GetParameterDictionary(
                                                                    PatternManager.GetInstance().GetCurrentPattern(GamePlayMapManager.instance.currentDistance),
                                                                    Mathf.CeilToInt(Time.time - startTime),
                                                                    (isBackToMap) ? DieEvent.DeathReason.BackToMainMenu : PlayerController.instance.deathCause));

		 // The high score is the sum of boss, minion and stage scores, stored under a per-world
		 // key chosen the same way as world.
		 BonSinglatonTemplate<PlayerData>.instance.SaveHighScore(_bossScore + _minionScore + _stageScore,
            (SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Forest)) ? 
                    "HIGHSCORE_FOREST" : (SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Desert)) ?
                                    "HIGHSCORE_DESERT" : "HIGHSCORE_TUNDRA"
        );

        // Deferred. It runs only when the cloud-in animation ends, possibly after the
        // level-complete star display.
        System.Action loadMapScene = () =>
        {
            
            // On the server reply, the result data is stored and the map scene is loaded. For a
            // failed run, GAME_PAUSED is cleared first.
            RestAPIController.instance.CallingCloudFunctionWithUI(true, "SaveScore", (string jsonString) =>
            {
				ResultPopup.resultEndingChoice = EndingChoice.Result;
				GamePlayPlayerData.SetResultData(_coins, _totalScore, _stageScore, _minionScore, _bossScore, _highestCombo, world - 1, _bossKilled, _loots);
				if (isScucces == false)
					{GamePlayMapManager.GAME_PAUSED = false;}
				AsyncSceneLoader.instance.LoadLevelWithoutCloud(Scene.Map);
            }, new Dictionary<string, System.Object>() {
                {"playerID", (FacebookController.IsLoggedIn()) ? RestAPIController.instance.GetFacebookID() : SystemInfo.deviceUniqueIdentifier},
                {"isFacebookUser", (FacebookController.IsLoggedIn()) ? "Login" : "NOPE"},
                {"heroData", Base64Encryptor.Base64Encode(Facebook.MiniJSON.Json.Serialize(HeroData.instance.GetCurrentHeroData()))},
                {"teamData", Base64Encryptor.Base64Encode(Facebook.MiniJSON.Json.Serialize(CombatDataCenter.instance.GetBackWarriorForSavingScore()))},
                {"name", (FacebookController.IsLoggedIn()) ? RestAPIController.instance.GetFacebookName() : "Guest"},
                {"score", _totalScore},
                {"exp", BonSinglatonTemplate<PlayerData>.instance.playerXpData.XP},
                {"world", SwitchWorld.instance.worldStage.ToString()},
                {"data", Base64Encryptor.Base64Encode(RestAPIController.instance.GetLocalDataJSON())}
            });

        };

        #region Temp Level Complete Flow
        // The handler sets onEndCloudIn to null after running. It therefore fires once, and any
        // other subscribers are removed with it.
        CloudController.instance.onEndCloudIn += () =>
        {
			if(PlayerController.isPlayerAlive && !isBackToMap)
			{_gamePlayMapManager.ShowLevelCompleteStar(loadMapScene);}
			else{
				loadMapScene();
			}
			CloudController.instance.onEndCloudIn = null;
        };
        #endregion
        
        // Started after the handler is attached so that its end event reaches the handler.
        CloudController.instance.PlayAnimationCloudIn();
        StarsResultPopup.Hide();

        // Waits 3.5 s while shooting is active, otherwise 1 s, before fading in.
        float delay = (Rama_Base.isShooting == true) ? 3.5f : 1f;

		TimerAlarm.LazyTimer(delay, () =>
		{
			if (_gamePlayMapManager._fade != null)
				{_gamePlayMapManager._fade.enabled = true;
			_gamePlayMapManager._fade.SetInteger("Fade", (int)GamePlayMapManager.STATE_FADE_INT.FADEIN);}
		}, false);
    }

    /// <summary>
    /// Star counting from current game
    /// </summary>
    private void StarCaculating()
    {
        // A failed run gets 0 stars. A cleared run gets 1, plus 1 each for the boss and enemy
        // flags, so at most 3.
        playerStars = 0;
        if(isScucces)
        {
            if (GamePlayPlayerData.instance.addStarForBoss == true)
                playerStars += 1;

            if (GamePlayPlayerData.instance.addStarForEnemies == true)
                playerStars += 1;

            playerStars += 1;

        }        
    }

    /// <summary>
    /// UI Content Hide and Changing Scene if Player ask (restart game already (?))
    /// </summary>
    private void EndGame()
    {
            
        // Restores the feather default for the next run, hides the HUD and blackout, then starts
        // the run-end flow with isBackToMap false.
        isReviveWithFeathers = true;
        GameplayHUDController.instance.HideHUD();
        BlackOutContent.Hide();
        UpdatePlayerDataSingleRun(false);

       
    }

    /// <summary>
    /// Initial string for array purpose eg. Stage01, Stage02
    /// </summary>
    /// <param name="_lv">stage lv of specific color</param>
    /// <returns>string concat with "0" when _lv is below 10.</returns>
    private string InitialStageName(int _lv)
    {
        // For example, 7 gives "07" and 12 gives "12". Negative values also get a leading zero.
        return (_lv < 10) ? "0" + _lv : "" + _lv;
    }

    #region DEBUGTRACKING

    /// <summary>
    /// Writes the values only when debugVictoryTracking is on; otherwise it does nothing.
    /// </summary>
    private void VictorySendTracking(string _stage, int _plv, int _star, int _retire, int _time, int _herolv, List<CombatDataCenter.CompanionUnit> _companien)
    {
        if(debugVictoryTracking == true) {

            Debug.LogError("Gameplay:Stage:" + _stage +":Victory:PlayerLevel -> " + _plv);
            Debug.LogError("Gameplay:Stage:" + _stage +":Victory:Star -> " + _star);
            Debug.LogError("Gameplay:Stage:" + _stage +":Victory:RetiredCount -> " + _retire);
            Debug.LogError("Gameplay:Stage:" + _stage +":Victory:PlayTimes -> " + _time);   
            Debug.LogError("Gameplay:Stage:" + _stage +":Victory:HeroLevel -> " + _herolv);
            Debug.LogError("-=-=-==-=-=-=-=-=-=-=-=-=");
            foreach(CombatDataCenter.CompanionUnit _c in _companien) {
                Debug.LogError("Gameplay:Stage:" + _stage +":Victory:TeamSetting:" + SummonWarriorData.GetWarriorName(_c.type, _c.starLevel) + " -> " + _c.starLevel);
            }
            Debug.LogError("-=-=-==-=-=-=-=-=-=-=-=-=");

        }
            
    }    

    private void DefeatSendTracking(string _stage, int _time, int _herolv, string _name, List<CombatDataCenter.CompanionUnit> _companien)
    {
        if(debugDefeatTracking == true) {

            Debug.LogError("Gameplay:Stage:" + _stage +":Defeated:PlayTimes -> " + _time);
            Debug.LogError("Gameplay:Stage:" + _stage +":Defeated:HeroLevel -> " + _herolv);
            Debug.LogError("Gameplay:Stage:" + _stage +":Defeated:KilledBy:" + _name);
            Debug.LogError("-=-=-==-=-=-=-=-=-=-=-=-=");
            foreach(CombatDataCenter.CompanionUnit _c in _companien) {
                Debug.LogError("Gameplay:Stage:" + _stage +":Victory:TeamSetting:" + SummonWarriorData.GetWarriorName(_c.type, _c.starLevel) + " -> " + _c.starLevel);
            }
            Debug.LogError("-=-=-==-=-=-=-=-=-=-=-=-=");
        }	
        
        // Clears the shared static even when logging is off.
        playerDefeatedBy = string.Empty;  
    }
    #endregion

    #region LOGTIME

    private int getUnixTimeStamp()
    {
        int localTimeInSec = (int) System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
        int universalTimeInSec = (int) System.DateTime.UtcNow.Subtract(System.DateTime.UtcNow).TotalSeconds;

        return universalTimeInSec - localTimeInSec;

    }
    #endregion

    /// <summary>
    /// Charges one Revive Feather while isReviveWithFeathers is true. Otherwise it charges HardCash
    /// at the price for the current reviveTimes, or 0 in tutorial mode. With enough currency it
    /// revives; without it, it opens the gem shop.
    /// </summary>
    private void CheckReviveItemBought()
    {
        int price = 0;
        string currency = string.Empty;
        if (isReviveWithFeathers == true) {
            price = 1;
            currency = "Revive Feathers";

        } else {
            price = (isTutorialMode == true) ? 0 : ShopData.GetGemForReviveAmount(reviveTimes);
            currency = "HardCash";
        }
        
        if(BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[currency].CheckIfEnough(price))
        {
			// Counted before spending, so the next gem price lookup uses the new count.
			if(isTutorialMode == false)
            { reviveTimes += 1; }
				
			// Update local data
			Dictionary<string, System.Object> _localData = BonSinglatonTemplate<VirtualPurse>.instance.GetPrefData();
			(_localData["VirtualPurse"] as Dictionary<string, System.Object>)[currency] = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[currency].cash - price;


            RestAPIController.instance.UploadDataWithOutUI(new Dictionary<string, object>[]{_localData});
			// Spend item in VirtuslPurse
            BonSinglatonTemplate<VirtualPurse>.instance.currencyDict[currency].Spend(price);
			
			// Revive
			RevivePlayerCharacter();
        }
        else
        {
            // When the shop closes, the score labels come back and the revive popup shows again.
            // Declining in that popup ends the game.
            ShopContent.ShowShop(CenteringShopPoint.Gem, null, () =>
            {
                ScoreLabelHUD shopScore = UIContent.GetContent("ScoreLabel Content", (int)ContentDepthValue.HUD) as ScoreLabelHUD;
                shopScore.m_score.gameObject.SetActive(true);
                shopScore.m_scoreNum.gameObject.SetActive(true);
                ShopContent.Hide();
                Nut_RevivePopup.Show(true, CheckReviveItemBought, EndGame, EndGame, false);
            });


            // The score labels are hidden while the shop is open.
            ScoreLabelHUD ContentScore = UIContent.GetContent("ScoreLabel Content", (int)ContentDepthValue.HUD) as ScoreLabelHUD;
            ContentScore.m_score.gameObject.SetActive(false);
            ContentScore.m_scoreNum.gameObject.SetActive(false);
        }
    }

    private void CancelReviveWithFeather() 
    {
        isReviveWithFeathers = false;
        // Calling GoToGameOver again with the flag cleared shows the gem offer instead of the
        // feather one.
        Invoke("GoToGameOver", 0.01f);
    }
	
    /// <summary>
    /// Undoes the death state: it resumes the boss and animators, gives a short invincibility,
    /// clears nearby enemies, revives companions, unpauses, and resumes the level sequence.
    /// </summary>
    private void RevivePlayerCharacter() {

        GamePlayPlayerData.instance.companiensCollected = 0;
        isReviveWithFeathers = true;

        // Late reset boss logic time
        BossController bossLogic = BossController.GetInstance();
        // The boss waits DELAY_BEFORE_BOSS_RESUME seconds, matching the player's invincibility
        // window.
        bossLogic.Resume(DELAY_BEFORE_BOSS_RESUME);
        
        PowerUpManager.instance.SetActivateCharmButton(true);
        
        RamaSelector.instance.ChangeAnimatioTrigger(PlayerController.AnimationState.Run);
		RamaSelector.instance.ChangeAnimationState(PlayerController.AnimationState.Run);
        RamaSelector.instance.SetAnimatorActive(true);

        PlayerController.instance.InvicibleDelay(DELAY_BEFORE_BOSS_RESUME);
        PlayerController.instance.noSwipable = false;

		AnimatorFreezer.controller.SetAnimatorActive(true);

		//Reactivate HUD and unfreeze the game

        BlackOutContent blackOutContent = BlackOutContent.Show();
        // Reverses the death blackout, opening the mask from 43 back to 1000.
        blackOutContent.uvRectangleController.SetScaleAnim(43, 1000, 1, true);

        RamaDyingParticle.instance.SetParticleActive(true);
        RamaSelector.instance.SetShadowAnimatorActive(false);

        MasterAudio.PlaySound("RessurectionFunfare");

        Rama_Base.isShooting = true;

        Vector3 playerPosition = _gamePlayMapManager.GetPlayerPosition();
        // Every collider within radius 7 of the player is a candidate for removal.
        Collider[] enemiesInRadius = Physics.OverlapSphere(playerPosition, 7);

        foreach (Collider enemy in enemiesInRadius) {
            // Objects tagged boss are skipped, so only other hazards near the player are disabled.
            if (enemy.tag != "boss")
                enemy.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
        }

        CompanionManager.instance.ReviveTeam();

        GamePlayMapManager._ReadyToPlay = true;
        GamePlayMapManager.GAME_PAUSED = false;

        // Turn Current Shooting status
        Rama_Base.isShooting = true;

        GameplaySoundController.instance.SetPauseGameplayBGM(false);

        // Resets the death cause to Obstacle so a stale cause is not logged for the next death.
        PlayerController.instance.deathCause = DieEvent.DeathReason.Obstacle;

        PlayerController.isPlayerAlive = true;
        SequenceManager.GetInstance().ResumeSequence(this);

    }

    IEnumerator ShowHudWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameplayHUDController.instance.ShowHUD();
    }


    /// <summary>
    /// Shared by all instances and cleared by DefeatSendTracking.
    /// </summary>
    public static string playerDefeatedBy = string.Empty;

}
