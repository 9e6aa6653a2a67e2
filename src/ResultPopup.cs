/*
 * Shows the end-of-combat result popup and plays its score reveal. ShowResult opens the shared
 * popup at a fixed depth, resets its labels, wires the share, close and skip buttons, then chains
 * nested timers and CountDownItems coroutines so each score section counts up and is added into a
 * running total before the next section appears. When the total beats the best score read for the
 * world, it stores the new best and related per-world stats and counts up the high-score label.
 * SkipAnimation sets a flag that timers and count loops read to drop their delays, and Reset hides
 * the sections for the next showing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class ResultPopup : BonUI_PopupContent {
	private const int DEPTH_POPUP = 100;
	private const string STRING_KEY = "Result Popup";
	public static ResultPopup instance;
	public static EndingChoice	resultEndingChoice;

	public delegate void		FinishAnimateScore();
	public System.Action		finishAnimateScore;

    [HideInInspector]
    public UIEasingController   easingController;//auto collect move ,scale action 

	/// <summary>
	/// Read by each timer when it is created and by the count loops on every step; once set, later
	/// delays become zero and the loops run their remaining steps without yielding. ShowResult
	/// clears it on each showing.
	/// </summary>
	private bool				_isMakeFastAnimation;
	public 	bool				isCloseResultPopup;
	/// <summary>
	/// Best score for the current world before this run, read in ShowResult; the final total is
	/// compared against it, and the high-score count-up runs for the difference.
	/// </summary>
	[HideInInspector]
	public int					currentHighScore;
	/// <summary>
	/// Static, so it keeps its value across showings; UpdateLevelName replaces it for worlds 0 to
	/// 2, any other world number leaves the last value, and ShowResult logs it as the analytics
	/// event name.
	/// </summary>
	private static string		_currentFlurryWorldText = "TUTORIAL_MAP_DISPLAY_RESULTSCREEN";
	#region Member

	public UILabel		scoreLabel;
	public UILabel		coinLabel;
	public UILabel		stageScoreLabel;
	public UILabel		minionScoreLabel;
	public UILabel		bossScoreLabel;
	public UILabel		comboHighestGot;
	public UILabel		newHigchScoreHeader;
	public UILabel		titleLabel;
	public UILabel		highScoreLabel;
	public UILabel		minionCounter;
	public UILabel		bossCounter;
	public UILabel		dropSoulForceLabel;//Not found soul force from map

	public Transform	stageGroup;
	public Transform	minionGroup;
	public Transform	bossGroup;
	public Transform	highScoreGroup;
	public Transform	coinsGroup;
	public Transform	lootGroup;

	public NGUI_Node[]	lootsImages;

	public Bon_UIGrid	gridUpper;
	public Bon_UIGrid	gridLower;
	public Transform	totalScoreParticle;

    public NGUI_Button	shareFBButton;
    public NGUI_Button  closeButton;
	public NGUI_Button  skipButton;

	public UIWidget coinGroup;
	#endregion

	#region methods
	private void OnDestroy()
	{
		instance = this;
	}
	private void Awake()
	{
		Initialize();		
	}
	
	private void Start()
	{
		// GetComponent gives null if the close button lacks this back-button input component, so
		// setting enabled would then throw.
		NG_InputAndroidBackButton	input = closeButton.GetComponent<NG_InputAndroidBackButton>();
		input.enabled = true;
	}

	private void Initialize()
	{
		// Each Awake overwrites the static reference, so it points at the most recently awoken
		// popup; Reset reaches its easing controller through it.
		instance = this;
        easingController = transform.GetOrAddComponent<UIEasingController>();
	}

	private void UpdateLevelName(int stage)
	{
        // The localized font is applied before the text changes; stages 0, 1 and 2 give the
        // forest, desert and tundra titles, and any other stage leaves the title as it was.
        Nut_StringLocalize.instance.SetFontOnLabel(titleLabel); 
        switch(stage)
		{
		case 0:
			titleLabel.text = Language.Get("TeamPreview_PopUp_MapName_Forest") + " " + Language.Get("ResultScreen_Header");
			_currentFlurryWorldText = "RESULTSCREEN_DISPLAY_WORLD1";
			break;
		case 1:
			titleLabel.text = Language.Get("TeamPreview_PopUp_MapName_Desert") + " " + Language.Get("ResultScreen_Header");
			_currentFlurryWorldText = "RESULTSCREEN_DISPLAY_WORLD2";
			break;
		case 2:
			titleLabel.text = Language.Get("TeamPreview_PopUp_MapName_Tundra") + " " + Language.Get("ResultScreen_Header");
			_currentFlurryWorldText = "RESULTSCREEN_DISPLAY_WORLD3";
			break;
		}
	}
    
    public void SkipAnimation()
    {
        // Affects only steps not yet started: timers already scheduled keep their delay, while
        // count loops in progress stop waiting from their next step.
        _isMakeFastAnimation = true;
        skipButton.gameObject.SetActive(false);
        XPBarManager.instance.shield.gameObject.SetActive(true);
    }

	public void ShowLootItems(List<Entity> lootList)
	{
		// The "no soul force" label shows only when the list is empty.
		if(lootList.Count > 0)
		{
			dropSoulForceLabel.gameObject.SetActive(false);
		}
		else
		{
			dropSoulForceLabel.gameObject.SetActive(true);
		}


		// Hiding every slot first clears the previous showing, so only the first lootList.Count
		// slots end up visible.
		for(int i = 0;i < lootsImages.Length;i ++ )
		{
			lootsImages[i].gameObject.SetActive(false);
		}

		// Entry i goes into slot i, so lootList must have no more entries than lootsImages; a
		// non-Soulforce entry makes its slot visible with whatever sprite it already had.
		for(int i = 0;i < lootList.Count;i ++ )
		{
			NGUI_Node node = lootsImages[i];
			Soulforce soul = lootList[i] as Soulforce;
		
			lootsImages[i].gameObject.SetActive(true);

			if(soul != null)
			{
				// The element is offset from Fire before formatting, and the level part is the
				// integer soulforce type looked up from the soul's value.
				string spriteName = string.Format("Hero{0}_LV{1}", (Element)((int)Element.Fire + (int)soul.element) , (int)LootDataLoader.Instance().GetSoulforceType(soul.value));
				node.SpriteName = spriteName;
			}
		}
		
		// Fewer than five items repositions the upper grid; five or more repositions the lower
		// grid.
		if(lootList.Count < 5)
        {
			gridUpper.Reposition();
			gridUpper.transform.localPosition.Set(0,-260,0);
		}
		else
		{
			gridLower.Reposition();
			gridUpper.transform.localPosition.Set(0,-239,0);
        }
	}

	//Open this page after combat win
	public static ResultPopup ShowResult(int coins,int score , int stageScore = 0, int minionScore = 0,int bossScore = 0,int minionsKilled = 0,int bosskilled = 0,int maximumCombo = 0,int currentWorld = 0,List<Entity> loots = null , bool isNewScore = false,NGUI_Button.ButtonClickedDelegate okButtonDelegate = null,NGUI_Button.ButtonClickedDelegate skipButtonClickedDelegate = null)
	{
        // Coins, the three section scores, the two kill counts, the combo, the world and the loot
        // drive the display; score itself is used only for the analytics event at the end. The
        // reveal runs stage, then minion, then boss section, each started by the previous total
        // count finishing.
        Flurry.FlurryController.instance.LogEvent("CONVERSION_RESULTSCREEN_FIRSTDISPLAY");

		// A highest combo below 10 is shown and logged as 0; for example 9 becomes 0 while 10
		// stays.
		if(maximumCombo < 10)
        {
			maximumCombo = 0;
		}

		HeartController.instance.StartPlaying(false);
		
		// Opens the popup at depth 100 on the gameplay layer; the fields set below start each
		// showing from its initial state.
		var popup						= BonUI_PopupContent.Show(DEPTH_POPUP,(int)BonUI_PopupContent.Layer.LAYER_GAMEPLAY,STRING_KEY,true) as ResultPopup;

		popup._isMakeFastAnimation		= false;
		popup.skipButton.gameObject.SetActive(true);
        
        popup.isCloseResultPopup		= false;
		
		popup.UpdateLevelName(currentWorld);
		
		// World 0 maps to the forest key, 1 to desert and any other number to tundra; the same key
		// is used for reading and writing the high score.
		string worldParam				= currentWorld == 0 ? "HIGHSCORE_FOREST":currentWorld == 1 ? "HIGHSCORE_DESERT":"HIGHSCORE_TUNDRA";
		// The run's score is already in the high-score table, so the best before this run is read
		// from the previous-score table, which is then brought up to date at once: the next showing
		// compares against this run's best even if this one is closed before its check.
		popup.currentHighScore			= PlayerData.instance.previousPlayerHighScore[worldParam];
		PlayerData.instance.UpdatePreviousScore();
		popup.highScoreLabel.text		= popup.currentHighScore.ToString("#,##0");

		// The high-score section stays hidden until the total is known to beat currentHighScore.
		popup.highScoreGroup.gameObject.SetActive(false);

        popup.shareFBButton.buttonClickedDelegate = () => {
			Flurry.FlurryController.instance.LogEvent("RESULTSCREEN_CLICK_SHARE");
			FacebookController.instance.PostOnWall(null,"https://store.example/apps/details?id=com.example.game",Language.Get("FACEBOOK_SHARING_LINK_NAME"),"http://images.example/share.jpg");
            // Invoke looks the method up by name, so renaming HideShareFacebookButton stops the
            // button from hiding one second after sharing without any compile error.
            popup.Invoke("HideShareFacebookButton",1f);
		};
		// Close refreshes XP and level state, checks world unlocking and stops any level-up
		// animation before hiding the popup; okButtonDelegate is appended after it below, so the
		// caller's handler runs last.
		popup.closeButton.buttonClickedDelegate = () => {
            popup.isCloseResultPopup = true;

			XPBarManager.instance.Refresh();
			LevelUpPopup.Hide();
    		CoinsAndCashStatusBar.controller.groupLevel.gameObject.SetActive(true);
			PlayerData.instance.CalculateNewLevel(false,null);
			MapSceneController.instance.CheckWorldUnlocking();

			if(LevelUpPopup.Instance != null)
			{
				LevelUpPopup.Instance.isAnimate = false;
				LevelUpPopup.Instance.StopAllAnimateCoroutine();
			}

			Flurry.FlurryController.instance.LogEvent("RESULTSCREEN_CLICK_CLOSE");
			BonUI_PopupContent.Hide(DEPTH_POPUP);
		};
		// Assigning rather than appending replaces any handler from an earlier showing; the
		// caller's delegate is combined after SkipAnimation, and a null one leaves just
		// SkipAnimation.
		popup.skipButton.buttonClickedDelegate = popup.SkipAnimation;
		popup.skipButton.buttonClickedDelegate += skipButtonClickedDelegate;
		popup.closeButton.buttonClickedDelegate += okButtonDelegate;
		popup.SetCoins(0);

		MapSceneSoundController.instance.PlayFanfare("[MFX]-Level Up Reward");

		// CountDownItems parses the label's current text and adds to it, so every counted label
		// must start at "0" here.
		popup.scoreLabel.text = "0";	

		popup.minionScoreLabel.text = "0";
		popup.bossScoreLabel.text = "0";
		popup.bossCounter.text = "0";
		popup.minionCounter.text = "0";

		popup.stageScoreLabel.text = "0";
		popup.comboHighestGot.text = "0";
		//timer for enter sequence
		int tempScore			= 0;		
		// The flag was cleared above, so this first wait is always 1.1 s before the stage section
		// appears.
		TimerObj timer			= TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 1.1f,()=>{
			try
			{
				popup.stageGroup.gameObject.SetActive(true);

				//show animate fade in value finish , make timer for next sequence LazyTimer
				TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 0.25f,()=>{
					//show value calculation 
					popup.StartCoroutine(popup.CountDownItems(popup.bossCounter,bosskilled,()=>
					{
						MasterAudio.PlaySound("SFX-Star on the map FX");
						popup.bossCounter.text = bosskilled.ToString("#,##0");

					})); 
					//show value calculation 
					popup.StartCoroutine(popup.CountDownItems(popup.minionCounter,minionsKilled,()=>
					{
						MasterAudio.PlaySound("SFX-Star on the map FX");
						popup.minionCounter.text = minionsKilled.ToString("#,##0");
					}));
					//to show value
					popup.StartCoroutine(popup.CountDownItems(popup.comboHighestGot,maximumCombo,()=>
					{
						MasterAudio.PlaySound("SFX-Star on the map FX");
						popup.comboHighestGot.text = maximumCombo.ToString("#,##0");
						
					}));
					//to show value
					popup.StartCoroutine(popup.CountDownItems(popup.stageScoreLabel,stageScore,()=>
					{
						popup.stageScoreLabel.text = stageScore.ToString("#,##0");
					}));
					//coutdown from 0 to stageScore value
					popup.StartCoroutine(popup.CountDownItems(popup.scoreLabel,stageScore,true,()=>
					{
						tempScore += stageScore; 
						popup.scoreLabel.text = tempScore.ToString("#,##0");
						popup.minionGroup.gameObject.SetActive(true);
						//show group when countdown finish and for next sequence
						TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 0.2f,()=>
						{
							//to show value
							popup.StartCoroutine(popup.CountDownItems(popup.minionScoreLabel,minionScore,()=>
							{
								popup.minionScoreLabel.text = minionScore.ToString("#,##0");
								
							}));
							//coutdown from stageScore to stageScore + minionScore value
							popup.StartCoroutine(popup.CountDownItems(popup.scoreLabel,minionScore,true,()=>
							{
								
								tempScore += minionScore; 
								popup.scoreLabel.text = tempScore.ToString("#,##0");
								popup.bossGroup.gameObject.SetActive(true);
								//show group when countdown finish and for next sequence
								TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 0.2f,()=>
								{
									//to show value										
									popup.StartCoroutine(popup.CountDownItems(popup.bossScoreLabel,bossScore,()=>
									{
										MasterAudio.PlaySound("SFX-Star on the map FX");
										popup.bossScoreLabel.text = bossScore.ToString("#,##0");
										
									}));
									//coutdown from stageScore + minionScore to stageScore + minionScore + bossScore
									popup.StartCoroutine(popup.CountDownItems(popup.scoreLabel,bossScore,true,()=>
									{
										MasterAudio.PlaySound("SFX-Star on the map FX");
										
										tempScore += bossScore; 
										popup.scoreLabel.text = tempScore.ToString("#,##0");
										//show group when countdown finish and for next sequence
										TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 0.3f,()=>
										{
											//check high score
											// if true to show particle and update score
											if(tempScore > popup.currentHighScore)
											{
												 popup.highScoreGroup.gameObject.SetActive(true);
												 PlayerData.instance.UpdatePreviousScore();
												 PlayerData.instance.playerHighScore[worldParam] = tempScore;
												 // Hero level and team power are saved under
												 // per-world keys picked from SwitchWorld's current
												 // stage, not from currentWorld; any stage other than
												 // Forest or Desert uses the tundra keys.
												 PlayerData.instance.SaveHeroLevel(HeroData.instance.CurrentHero.level,SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Forest)?"HERO_LEVEL_FOREST":SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Desert)?"HERO_LEVEL_DESERT":"HERO_LEVEL_TUNDRA");
                                                 PlayerData.instance.SaveTeamPower(CompanionManager.GetBackTeamAndHeroAttackPower(),SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Forest)?"TEAM_POWER_FOREST":SwitchWorld.instance.worldStage.Equals(SwitchWorld.WorldStage.Desert)?"TEAM_POWER_DESERT":"TEAM_POWER_TUNDRA");
                                                 CombatDataCenter.instance.SaveBackWarriorsToGarnoviaPrefs((int)SwitchWorld.instance.worldStage);
                                                 TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 0.6f,()=>
                                                 {
                                                     MasterAudio.PlaySound("SFX-Star on the map FX");
                                                     popup.totalScoreParticle.gameObject.SetActive(true);
                                                     popup.StartCoroutine(popup.CountDownItems(popup.highScoreLabel,tempScore - popup.currentHighScore,()=>
                                                     {
												        popup.highScoreLabel.text = tempScore.ToString("#,##0");
                                                        popup.totalScoreParticle.gameObject.SetActive(false);
												     }));
												 },true);
											}
										},true);
                                    
                                        // The coin section is scheduled at the same moment as the
                                        // high-score check, after the boss total finishes; loot
                                        // follows 0.6 s later and the level calculation and share
                                        // button 1 s later.
                                        popup.coinsGroup.gameObject.SetActive(true);
                                        //to show new value
                                        popup.StartCoroutine(popup.CountDownItems(popup.coinLabel,coins,()=>
                                        {
										    popup.coinLabel.text = coins.ToString("#,##0");
										}));
                                       
										TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 0.6f,()=>
										{
                                            // A null loots list is shown as empty, which displays
                                            // the "no soul force" label.
                                            popup.ShowLootItems(loots ?? new List<Entity>());
                                        },false);

                                        TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 1f,()=>{
										    PlayerData.instance.CalculateNewLevel(true,new NGUI_Button.ButtonClickedDelegate(MapSceneController.instance.CheckWorldUnlocking));
                                        },false);
											
                                        TimerAlarm.LazyTimer(popup._isMakeFastAnimation ? 0.0f : 1f,()=>{
                                             // The share button appears only when a login is
                                             // active.
                                             popup.shareFBButton.gameObject.SetActive(FB.IsLoggedIn);
                                        },false);
									}));
								}
								,true);
							}));
						}
						,true);
					}));
				}
				,true);
			}
			catch(Exception ex)
			{
				// Exceptions thrown while this first callback runs are logged to the crash
				// reporter and the console instead of propagating.
				CrittercismAndroid.LogHandledException(ex);
				Console.WriteLine(ex);
			}
        },true);
        // A showing before the tutorial ends also logs the tutorial result-screen event.
        if(!Tutorial.TutorialModuleManager.isEndTutorial)
        {
            Flurry.FlurryController.instance.LogEvent("TUTORIAL_MAP_DISPLAY_RESULTSCREEN");
        }
        // Event name comes from UpdateLevelName above, with the combo already zeroed if below 10.
        Flurry.FlurryController.instance.LogEvent(_currentFlurryWorldText,Flurry.ResultEvent.GetParameterDictionary(score,maximumCombo,bosskilled,coins));
		timer.isIgnoreTimeScale = true;
        // Reset sets this back to false.
        popup.easingController.isShow = true;

		return popup;
	}

	//countdown item name with value and when finish countdown with invoke callback method
    public IEnumerator CountDownItems(UILabel gui, int value ,System.Action method)
    {
		// Values under 30 in size skip the loop and go straight to the callback, which in
		// ShowResult writes the final text. Otherwise 30 steps each add value/30 (integer
		// division) to the number parsed from the label, 0.05 s apart, about 1.5 s in all; for
		// example 100 adds 3 per step and reaches 90, and the callback writes 100.
		if(Mathf.Abs(value) >= 30)
		{
	        for (int i = 0; i < 30; i++)
	        {
	            int currentValue = 0;
	
	            // Invariant-culture parsing with thousands separators reads labels written as
	            // "#,##0"; text that does not parse leaves the label unchanged for that step.
	            if (int.TryParse(gui.text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture,out currentValue))
	            {
	                 gui.text = (currentValue + (value/30)).ToString("#,###");
	            }
	          
	          	if(_isMakeFastAnimation)
                {
                    continue;
                }
                else
                {
	            	yield return new WaitForSeconds(0.05f);
				}
	         }
	         
		}
         
         method();
     }

	//countdown item name with value and when finish countdown with invoke callback method
    public IEnumerator CountDownItems(UILabel gui, int value , bool isScore ,System.Action method)
    {
		// Counts like the other overload, but also shows totalScoreParticle while counting,
		// stretched on x to the label's width divided by 20, so a 200-wide label gives scale 10;
		// the particle is turned off before the callback even when no steps ran.
		Vector3 localScale = new Vector3(1,1,1);

		if(Mathf.Abs(value) >= 30)
		{	
			totalScoreParticle.gameObject.SetActive(true);
	
	        for (int i = 0; i < 30; i++)
	        {
	            int currentValue = 0;
	
	            if (int.TryParse(gui.text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture,out currentValue))
	            {
	                 gui.text = (currentValue + (value/30)).ToString("#,###");
	            }

				localScale.Set(gui.width/20f,1,1);
				totalScoreParticle.localScale = localScale;
	          
	          	if(_isMakeFastAnimation)
                {
                    continue;
                }
                else
                {
	            	yield return new WaitForSeconds(0.05f);
				}

	         }

		
		}
		totalScoreParticle.gameObject.SetActive(false);
        method();
     }

	#endregion

	#region public method
	public static void Hide()
	{
		// Checks quest notifications and turns the XP bar shield back on before closing the popup
		// at its depth.
		QuestManager.instance.CheckNotification(true);
        XPBarManager.instance.shield.gameObject.SetActive(true);
		BonUI_PopupContent.Hide(DEPTH_POPUP);
	}
	
	public void SetCoins( int amount )
	{
		coinLabel.text		= amount.ToString("#,##0");
	}
	#endregion

    #region other method
    public void HideShareFacebookButton()
    {
        // Called by name through Invoke from the share handler.
        shareFBButton.gameObject.SetActive(false);
    }
    #endregion

	public override void Reset()
	{
        base.Reset();
        // Uses the static reference, which is the latest instance to run Awake.
        instance.easingController.isShow = false;
		minionScoreLabel.text		= "0";
		bossScoreLabel.text			= "0";
		stageScoreLabel.text		= "0";
		// Every section is hidden so the next ShowResult can reveal them one at a time.
		stageGroup.gameObject.SetActive(false);
		minionGroup.gameObject.SetActive(false);
		highScoreGroup.gameObject.SetActive(false);
		coinsGroup.gameObject.SetActive(false);
		bossGroup.gameObject.SetActive(false);
	}
}
