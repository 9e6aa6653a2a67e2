/*
 * Pauses gameplay behind a popup and holds the in-game sound, music, vibration and
 * steering-sensitivity settings. Show opens the popup, freezes Time.timeScale, pauses the playlist
 * and raises GamePlayMapManager.GAME_PAUSED. Awake restores each setting from GarnoviaPrefs
 * through the property setters, which also mute audio and dim icons, and then wires the buttons.
 * Resume, restart and main menu each hide the popup and do their work only in the Hide callback.
 * Resume restores time and audio, restart spends a heart and reloads the gameplay scene, and main
 * menu restores time and records the run.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Flurry;

/// <summary>
/// Pause screen shown over gameplay; it stops game time and music while open, and its toggles
/// persist to GarnoviaPrefs under the same keys they read in Awake.
/// </summary>
public class PausePopup : BonUI_PopupContent
{
	/// <summary>
	/// Assigned in Awake and returned by GetInstance; each newly awakened popup replaces the
	/// previous reference.
	/// </summary>
	private static PausePopup Instance;
	
	public NGUI_Button resumeButton;
	
	public NGUI_Button restartButton;
	
	public NGUI_Button mainMenu;
	
	public NGUI_Button mainMenuGray;
	
	public NGUI_Button sfxButton;
	
	NGUI_Node sfxNode;
	
	public NGUI_Button bgmButton;
	
	NGUI_Node bgmNode;
	
	public NGUI_Button vibrationButton;
	
	public NGUI_Node vibrationNode;
	
	//SENSITIVE
	public NGUI_Node checkMark;
    public NGUI_Button[] sensitivityButtons;
    public NGUI_Node[] sensitivityNodes;
	/// <summary>
	/// Kept within 0..2 by the sensitivityIndex setter.
	/// </summary>
	private int mSensitivityIndex = 0;

    /// <summary>
    /// The setter clamps the value, logs the analytics event, moves the check mark onto that
    /// option's node, saves the index and sets the global multiplier; for example, 5 becomes 2, so
    /// the "VERYHIGH" event is logged and multiplier array entry 2 is used. sensitivityNodes and
    /// the multiplier array therefore need entries for indices 0 to 2.
    /// </summary>
    int sensitivityIndex 
	{
        get
        {
			return mSensitivityIndex;
		}
        set
        {
			mSensitivityIndex = Mathf.Clamp(value, 0, 2);

			Flurry.FlurryController.instance.LogEvent(PARAM_FLURRY_SENSITIVITY_EVENT[sensitivityIndex]);

			checkMark.transform.localPosition = sensitivityNodes[mSensitivityIndex].transform.localPosition;

            GarnoviaPrefs.SetInt("sensitivityIndex", mSensitivityIndex);

            GlobalData.SENSITIVITY_MULTIPLIER = SettingPopup.PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[mSensitivityIndex];
        }
	}

	#region PARAM
	/// <summary>
	/// Indexed by the clamped sensitivity index, so the order must match sensitivityNodes and the
	/// multiplier arrays.
	/// </summary>
	readonly string[] PARAM_FLURRY_SENSITIVITY_EVENT = new string[]{ "PAUSE_CLICK_DEFAULTSENSITIVITY",
																      "PAUSE_CLICK_HIGHSENSITIVITY",
																      "PAUSE_CLICK_VERYHIGHSENSITIVITY" };
	#endregion
	
	#region PARAM
    
	bool mIsSFXEnable = true;
	/// <summary>
	/// Turning sound effects off mutes all three effect buses together, dims the icon to 0.4 alpha
	/// and stores 0; turning them on reverses each step and stores 1.
	/// </summary>
	public bool isSFXEnable{
		get{return mIsSFXEnable;}
		set{
			
			mIsSFXEnable = value;
			if(!mIsSFXEnable)
			{
				MasterAudio.MuteBus("SFX");
                MasterAudio.MuteBus("BulletSFX");
				MasterAudio.MuteBus("CloudSFX");
			}
			
			else
			{
				MasterAudio.UnmuteBus("SFX");
                MasterAudio.UnmuteBus("BulletSFX");
				MasterAudio.UnmuteBus("CloudSFX");
			}
			
			sfxNode.Alpha = mIsSFXEnable ? 1 : 0.4f;
			GarnoviaPrefs.SetInt("isSFXEnable", mIsSFXEnable ? 1:0);
		}
	}
	
	
	bool mIsBGMEnable = true;
	/// <summary>
	/// Music is muted through the playlist rather than a bus, so it is independent of the effect
	/// buses.
	/// </summary>
	public bool isBGMEnable{
		get{return mIsBGMEnable;}
		set{
		
			mIsBGMEnable = value;
			if(!mIsBGMEnable)
			{
				MasterAudio.MutePlaylist();
			}
			
			else
			{
				MasterAudio.UnmutePlaylist();
			}
			
			bgmNode.Alpha = mIsBGMEnable ? 1 : 0.4f;
			GarnoviaPrefs.SetInt("isBGMEnable", mIsBGMEnable?1:0);
		}
	}
	
	/// <summary>
	/// Assigning the property to itself reruns the setter, which reapplies the playlist mute or
	/// unmute and the icon alpha after a pause.
	/// </summary>
	void RefreshBGM()
	{
		isBGMEnable = isBGMEnable;
	}
	#endregion
	
	public static PausePopup GetInstance()
	{
		return Instance;
	}
	
	/// <summary>
	/// The popup is looked up by the name "Pause Popup". Setting timeScale to 0 freezes time-scaled
	/// gameplay until one of the buttons restores it.
	/// </summary>
	public static void Show()
	{
		PausePopup pausePopUp = ((PausePopup)BonUI_PopupContent.Show(
			UI_DEPTH.C, UI_LAYER.POPUP, "Pause Popup", true, TransitionType.VerticalMove));
		
		Time.timeScale = 0f;
		MasterAudio.PausePlaylist();
        GamePlayMapManager.GAME_PAUSED = true;
	}
	
	void Awake()
	{
		Instance = this;
		
		// Each icon is the first child of its button. These must be found before the preference
		// loads below, because the setters write Alpha on them.
		sfxNode = sfxButton.transform.GetChild(0).GetOrAddComponent<NGUI_Node>();
		bgmNode = bgmButton.transform.GetChild(0).GetOrAddComponent<NGUI_Node>();
		vibrationNode = vibrationButton.transform.GetChild(0).GetOrAddComponent<NGUI_Node>();
		
		// A missing key defaults to 1, so sound starts enabled, and any stored value other than 0
		// counts as on.
		isSFXEnable = GarnoviaPrefs.GetInt("isSFXEnable", 1) == 0 ? false : true;
		isBGMEnable = GarnoviaPrefs.GetInt("isBGMEnable", 1) == 0 ? false : true;
		SettingPopup.isVibrationEnable = GarnoviaPrefs.GetInt("isVibrationEnable", 1) == 0 ? false : true;
        // The field's current value of 0 is the default; going through the setter clamps the
        // stored index and places the check mark.
        sensitivityIndex = GarnoviaPrefs.GetInt("sensitivityIndex",sensitivityIndex);
		
		sfxButton.buttonClickedDelegate += delegate{
			// The toggle flips the setting through the setter, then logs the new state.
			isSFXEnable = !isSFXEnable;
			
			Flurry.FlurryController.instance.LogEvent(isSFXEnable ? "PAUSE_CLICK_TURNON_SOUNDS" : "PAUSE_CLICK_TURNOFF_SOUNDS" );
		};
		
		
		bgmButton.buttonClickedDelegate += delegate{
			isBGMEnable = !isBGMEnable;
			
			Flurry.FlurryController.instance.LogEvent(isBGMEnable ? "PAUSE_CLICK_TURNON_MUSIC" : "PAUSE_CLICK_TURNOFF_MUSIC" );
		};
		
		vibrationButton.buttonClickedDelegate += delegate{
			SettingPopup.isVibrationEnable = !SettingPopup.isVibrationEnable;
			
			Flurry.FlurryController.instance.LogEvent(SettingPopup.isVibrationEnable ? "PAUSE_CLICK_TURNON_VIBRATION" : "PAUSE_CLICK_TURNOFF_VIBRATION" );
		};
		
		//click
        resumeButton.buttonClickedDelegate = delegate
        {
			// Resume replaces any earlier handler because it uses assignment, unlike the toggles.
			Flurry.FlurryController.instance.LogEvent("PAUSE_CLICK_RESUME");
			
            BonUI_PopupContent.Hide(UI_DEPTH.C, true, TransitionType.VerticalMove, (transitionState) =>
            {
                // Time, the pause flag and audio are restored only inside the Hide callback, so
                // gameplay stays frozen until the popup's transition completes.
                Time.timeScale = 1f;
                GamePlayMapManager.GAME_PAUSED = false;
                RefreshBGM();

                // These are the same three buses the sound-effects toggle mutes.
                MasterAudio.UnpauseBus("SFX");
                MasterAudio.UnpauseBus("BulletSFX");
                MasterAudio.UnpauseBus("CloudSFX");
                MasterAudio.ResumePlaylist();
                BaseGameplayEvents.instance.OnGameStarted();
            });
        };

        restartButton.buttonClickedDelegate = delegate 
        {  


            BonUI_PopupContent.Hide(UI_DEPTH.C, true, TransitionType.VerticalMove, (transitionState) =>
            {
            //RESTART
            if (HeartController.instance.CanSpendHeart(1) == true)
            {
                // The heart check runs after the popup has hidden, and the heart timers and
                // currency data are gathered for the upload.
                var heartDict = HeartController.instance.GetHeartTimeDictionary();

                // The prefs dictionary is the payload that gets uploaded, and its "VirtualPurse"
                // entry is edited in place before the upload.
                var currencyDict = BonSinglatonTemplate<VirtualPurse>.instance.GetPrefData();
                var virtualPurseDict = currencyDict["VirtualPurse"] as Dictionary<string, object>;
                // The upload carries the heart count already reduced by one unless "No Refill" is positive,
                // while the local heart is spent only after the gameplay scene reloads.
                virtualPurseDict["Hearts"] = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["Hearts"].cash - (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["No Refill"].cash <= 0 ? 1 : 0);

                RestAPI.Module.RestAPIController.instance.UploadDataWithUI(delegate()
                {
                    // Time is restored before the scene load starts because timeScale is still 0
                    // from Show.
                    MasterAudio.FadePlaylistToVolume(0,1);
                    Time.timeScale = 1f;
                    SceneLoader.AsyncSceneLoader.instance.LoadLevel(SceneLoader.Scene.Gameplay, true, true, 0.7f, null
                                                                    , delegate
                    {
                        // With a positive "No Refill" balance no heart is spent locally, matching
                        // the uploaded count.
                        if (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["No Refill"].cash <= 0)
                        {
                            HeartController.instance.SpendHeart(1);
						}
						
						// The pause flag is cleared only after the gameplay scene has finished
						// loading.
						GamePlayMapManager.GAME_PAUSED = false;								
					} 
                    );


                }, heartDict, currencyDict);
            }
            else
            {
                // Without a heart, the shop is offered. Closing the shop or dismissing the prompt
                // reopens the pause popup, which freezes time again.
                NotEnoughCoinsPopup.NotEnoughHeart(delegate(CenteringShopPoint centeringShopPoint){
					
					ShopContent.ShowShop(CenteringShopPoint.Heart
					                     , null, delegate{
						ShopContent.Hide();
						PausePopup.Show();
					});
					
				}, delegate{
					PausePopup.Show();
					NotEnoughCoinsPopup.Hide();
				});
            }


            });

        };


        mainMenu.buttonClickedDelegate = delegate
        {
			Flurry.FlurryController.instance.LogEvent("PAUSE_CLICK_BACKTOMENU");
			// The HUD is hidden before the popup transition starts.
			GameplayHUDController.instance.HideHUD();
            BonUI_PopupContent.Hide(UI_DEPTH.C, true, TransitionType.VerticalMove, (transitionState) =>
            {
                
                Time.timeScale = 1f;

                HeartController.instance.StartPlaying(false);

                RefreshBGM();
                // The run's data is recorded after time and music have been restored.
                QuitGameplay();
			});  
		};

		SetupSensitivity ();
	}

    /// <summary>
    /// Each handler replaces any earlier delegate on its button. The player and companion speeds
    /// are updated only when a PlayerController exists.
    /// </summary>
    public void SetupSensitivity()
    {
	    for (int i = 0; i < this.sensitivityButtons.Length; i++) 
		{
			// Copying the loop variable gives each closure its own index; otherwise every button
			// would use the final value of i.
			int index = i;
			this.sensitivityButtons[index].buttonClickedDelegate = delegate {
				this.sensitivityIndex = index;
						
				GarnoviaPrefs.SetInt("sensitivityIndex",this.sensitivityIndex);
				
				GlobalData.SENSITIVITY_MULTIPLIER = SettingPopup.PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[
					this.sensitivityIndex];
				
				if(PlayerController.instance != null)
				{
					PlayerController.instance.SetSentivity
						(SettingPopup.PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[this.sensitivityIndex]);
					CompanienController.SPEED_MULTIPLER = SettingPopup.COMPANION_CONTROLLS_SIDE_SPEED_MULTIPLER_array[
						this.sensitivityIndex];
				}
			};
        }
	}

    /// <summary>
    /// Passes true to UpdatePlayerDataSingleRun so the run's results are recorded.
    /// </summary>
    private void QuitGameplay()
	{
		#region CALCULATE XP bFORE SAVING DATA
		BaseGameplayEvents.instance.UpdatePlayerDataSingleRun(true);
		
		#endregion
	} 
    
}
