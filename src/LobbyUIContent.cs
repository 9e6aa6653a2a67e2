/*
 * Runs the lobby's bottom menu bar. Show and Hide switch the cached lobby content on and off
 * together with the heart bar and the map. Awake collects the tab buttons from the group's sorted
 * children, and Start wires their handlers, so that order is required. Each tab goes through one
 * gate that plays a tap sound, hides the lobby and pushes a history entry that brings it back. The
 * fifth tab is a two-stage play button that OnPlayButtonClicked advances and OnPopupHideSetLabel
 * resets. TweenUp and TweenDown slide the play node between two anchors.
 */
using System;
using UnityEngine;

public class LobbyUIContent : UIContent
{
    private const string POPUP_STRING_KEY = "Lobby2 Content";

    public const int POPUP_DEPTH = 25;

    private const float speedTween = 0.3f;

    private const string PLAY_STRING_KEY = "GameMap_MenuBar_Play";

    private const string START_STRING_KEY = "GameMap_MenuBar_Start";

    public Transform tabButtonsGroup;

    [HideInInspector]
    public NGUI_Button[] tabButtons;

    public NGUI_Node[] tabNodes;

    public BoxCollider[] colliderButton;

    public NGUI_Button quitButton;

    public Transform defaultPos;

    public Transform tweenPos;

    public Transform summonNotification;

    public Transform teamNotification;

    public GameObject playNode;

    public GameObject summonButton;

    public GameObject teamButton;

    public GameObject heroButton;

    public GameObject shopButton;

    public Transform glowStartButton;

    public NG_InputAndroidBackButton backButton;

    [HideInInspector]
    public bool isActiveButton;

    private bool isTweenUp = true;

    private PositionEasing moveAction;

    private string[] nodesSpriteName = new string[]
    {
        "LockLobby_Summon",
        "LockLobby_team",
        "LockLobby_Hero",
        "LockLobby_Shop",
        "LockLobby_Sacrifice"
    };

    private string[] nodesSpriteNameUnlock = new string[]
    {
        "ico_sixStar",
        "ico_friends",
        "ico_hero",
        "ico_potion"
    };

    private Nut_LobbyContentLabel lobbyContentLabel;

    public delegate void TappingLobbyDelegate();

    public static LobbyUIContent instance = null;

    public static LobbyUIContent Show()
    {
        LobbyUIContent lobbyUIContent = UIContent.GetContent("Lobby2 Content", 25) as LobbyUIContent;
        // Both notification dots are refreshed before activation, so the lobby appears with the
        // current state.
        lobbyUIContent.RefreshFreeSummonNotification();
        // The team dot shows whenever the combat data reports the team as over-stacked.
        lobbyUIContent.teamNotification.gameObject.SetActive(CombatDataCenter.instance.IsOverStacked());
        lobbyUIContent.gameObject.SetActive(true);
        HeartBarContent.Show();
        return lobbyUIContent;
    }

    public static void Hide()
    {
        LobbyUIContent lobbyUIContent = UIContent.GetContent("Lobby2 Content", 25) as LobbyUIContent;
        lobbyUIContent.gameObject.SetActive(false);
        // Hiding the lobby also switches off map selection and the heart bar, which Show only
        // partly undoes.
        MapSelectContent.instance.MapSelectContentSetActive(false);
        HeartBarContent.Hide();
    }

    public void RefreshFreeSummonNotification()
    {
        this.summonNotification.gameObject.SetActive(this.IsFreeSummon());
    }

    private bool IsFreeSummon()
    {
        bool result = false;
        // Until the tutorial has ended the summon dot never shows, whatever the time.
        if (Tutorial.TutorialModuleManager.isEndTutorial)
        {
            // The dot shows once the server time has reached the stored next free summon time.
            TimeSpan timeSpan = RestAPI.Module.RestAPIController.instance.GetCurrentServerTime() - BonSinglatonTemplate<PlayerData>.instance.GetNextFreeSummonTime();
            // A difference of exactly zero counts as free, so the dot appears at the stored time
            // itself.
            if (timeSpan >= TimeSpan.Zero)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Reads and writes the play label of the component fetched in Start, so it cannot be used
    /// before Start has run.
    /// </summary>
    public string startButtonText
    {
        get
        {
            return this.lobbyContentLabel.play.text;
        }
        set
        {
            this.lobbyContentLabel.play.text = value;
        }
    }

    private void Awake()
    {
        instance = this;
        // The easing component is added to the play node if it is missing; TweenUp and TweenDown
        // depend on it.
        moveAction = playNode.transform.GetOrAddComponent<PositionEasing>();
        // Runs in Awake so that tabButtons exists before Start's SetupButtonDelegate indexes into
        // it.
        Initialize();
    }

    private void Start()
    {
        this.SetupButtonDelegate();
        this.lobbyContentLabel = base.GetComponent<Nut_LobbyContentLabel>();

        if (Tutorial.TutorialModuleManager.instance != null)
        {
            Tutorial.TutorialModuleManager.instance.CheckTutorialTrigger(
                Tutorial.TutorialModuleManager.TutorialTrigger.LobbyContentLoaded);
        }
    }

    /// <summary>
    /// When isActiveButton is false a tap does nothing at all, not even the sound. Otherwise the
    /// target screen opens first, then the lobby and map hide, and the history entry restores both
    /// when the user goes back.
    /// </summary>
    private void OnTappingLobbyButton(TappingLobbyDelegate _delegate)
    {
        if (this.isActiveButton)
        {
            MasterAudio.PlaySound("Tap", 1f, null, 0f, null, false, false);
            if (_delegate != null)
            {
                _delegate();
            }
            LobbyUIContent.Hide();
            MapSelectContent.instance.MapSelectContentSetActive(false);
            BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(() =>
            {
                LobbyUIContent.Show();
                MapSelectContent.instance.MapSelectContentSetActive(true);
            });
        }
    }

    private void SetupButtonDelegate()
    {
        // Indices 0 to 4 follow the sorted child order of tabButtonsGroup: summon, team, hero,
        // shop, then play. Each of the first four tabs stops map movement before the gate runs.
        this.tabButtons[0].buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("MAP_CLICK_SUMMON");
            MapSelectContent.instance.mapMoveAction.StopMove();
            OnTappingLobbyButton(delegate
            {
                SummonWarriorPopup.Show();
            });
        };
        this.tabButtons[1].buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("MAP_CLICK_TEAM");
            MapSelectContent.instance.mapMoveAction.StopMove();
            OnTappingLobbyButton(new TappingLobbyDelegate(TeamSettingPopup.Show));
        };
        this.tabButtons[2].buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("MAP_CLICK_HERO");
            MapSelectContent.instance.mapMoveAction.StopMove();
            OnTappingLobbyButton(() => { HeroContent.Show(); });
        };
        this.tabButtons[3].buttonClickedDelegate = delegate
        {
            Flurry.FlurryController.instance.LogEvent("MAP_CLICK_SHOP");
            MapSelectContent.instance.mapMoveAction.StopMove();
            OnTappingLobbyButton(delegate
            {
                ShopContent.ShowShop(CenteringShopPoint.Charm, null, null);
            });
        };
        // The play tab checks isActiveButton here because OnPlayButtonClicked does not check it.
        this.tabButtons[4].buttonClickedDelegate = delegate
        {
            if (this.isActiveButton)
            {
                this.OnPlayButtonClicked();
            }
        };
        this.quitButton.buttonClickedDelegate = delegate
        {
            if (!this.isActiveButton)
            {
                return;
            }

            // The confirm callback and the final callback both schedule the heart notification,
            // save the world and quit. The middle callback only logs that the user stayed.
            MiniInfoPopup.ShowWithLocailize(90, null, "ExitPopup_Desc", null, null, delegate
            {
                Flurry.FlurryController.instance.LogEvent("MAP_CLICK_ENDSESSION");
                // The reminder is scheduled only while the heart count is below 5.
                if (5 > HeartController.instance.heartObject.GetHearth(Heart.HeartType.Hearts))
                {
                    GarnoviaAndroidPluginAdaptor.instance.SetPendingNotificationBySeconds(101001, this.GetNotificationDelay(), "RAMA RUN", "Hearts restored. Come to play!", false);
                }
                PlayerPrefs.SetInt("LastPlayedWorld", (int)SwitchWorld.instance.worldStage);
                Application.Quit();
            }, delegate
            {
                Flurry.FlurryController.instance.LogEvent("MAP_CLICK_NOENDSESSION");
            }, string.Empty, delegate
            {
                Flurry.FlurryController.instance.LogEvent("MAP_BACK_ENDSESSION");
                if (5 > HeartController.instance.heartObject.GetHearth(Heart.HeartType.Hearts))
                {
                    GarnoviaAndroidPluginAdaptor.instance.SetPendingNotificationBySeconds(101001, this.GetNotificationDelay(), "RAMA RUN", "Hearts restored. Come to play!", false);
                }
                PlayerPrefs.SetInt("LastPlayedWorld", (int)SwitchWorld.instance.worldStage);
                Application.Quit();
            });
        };
    }

    /// <summary>
    /// Returns the whole part of regenerateTime plus 20 minutes for each heart still missing after
    /// the one currently regenerating. For example, with 2 hearts and regenerateTime 300.7: 300 +
    /// (5-2-1)*1200 = 2700, which is passed on as seconds.
    /// </summary>
    private int GetNotificationDelay()
    {
        int num = Mathf.FloorToInt(HeartController.instance.regenerateTime);
        int num2 = 5 - HeartController.instance.heartObject.GetHearth(Heart.HeartType.Hearts) - 1;
        int num3 = num2 * 20 * 60;

        return num + num3;
    }

    private void OnPlayButtonClicked()
    {
        // Unlike the tab gate, this sound depends on the SFX preference, which defaults to
        // enabled.
        if (GarnoviaPrefs.GetInt("isSFXEnable", 1) == 1)
        {
            MasterAudio.PlaySound("Tap", 1f, null, 0f, null, false, false);
        }
        // Rewires the play tab for its second stage. The next tap starts the run timer and the
        // team preview's start without checking isActiveButton.
        this.tabButtons[4].buttonClickedDelegate = delegate
        {
            Flurry.TimerEvent.StartCountingTime(Flurry.TimerEvent.LoadingPhase.Run);
            TeamPreviewPopup.instance.StartButton(true);
        };
        // The glow and the Start label mark the second stage until OnPopupHideSetLabel resets
        // them.
        this.glowStartButton.gameObject.SetActive(true);
        MapSelectContent.instance.GoToGameplayScene(0);
        Flurry.FlurryController.instance.LogEvent("MAP_CLICK_PLAY");
        this.startButtonText = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("GameMap_MenuBar_Start", string.Empty, false, null);
    }

    /// <summary>
    /// Undoes OnPlayButtonClicked: it reinstalls the same first-stage handler as
    /// SetupButtonDelegate, turns the glow off and restores the Play label.
    /// </summary>
    public void OnPopupHideSetLabel()
    {
        this.tabButtons[4].buttonClickedDelegate = delegate
        {
            if (this.isActiveButton)
            {
                this.OnPlayButtonClicked();
            }
        };
        this.glowStartButton.gameObject.SetActive(false);
        this.startButtonText = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("GameMap_MenuBar_Play", string.Empty, false, null);
    }

    private void Initialize()
    {
        this.glowStartButton.gameObject.SetActive(false);
        // The two arrays are rebuilt from the children and replace any inspector values. A child
        // that lacks a component leaves a null entry at its index.
        Transform[] sortedChildsTransformArray = tabButtonsGroup.GetSortedChildsTransformArray();
        this.tabButtons = new NGUI_Button[sortedChildsTransformArray.Length];
        this.colliderButton = new BoxCollider[sortedChildsTransformArray.Length];
        for (int i = 0; i < sortedChildsTransformArray.Length; i++)
        {
            this.tabButtons[i] = sortedChildsTransformArray[i].GetComponent<NGUI_Button>();
            this.colliderButton[i] = sortedChildsTransformArray[i].GetComponent<BoxCollider>();
        }
    }

    /// <summary>
    /// Only indices 0 to 4 are accepted; other values are ignored. This method only ever enables
    /// colliders, so the locked state has to come from the scene's initial setup.
    /// </summary>
    public void UnlockLobbyButton(LobbyIndex index)
    {
        int num = (int)index;
        if (num > 4 || num < 0)
        {
            return;
        }
        this.colliderButton[num].enabled = true;
    }

    public void TweenUp()
    {
        // isTweenUp starts true, so TweenUp does nothing until TweenDown has run. The flag makes
        // repeated calls in either direction no-ops.
        if (this.isTweenUp)
        {
            return;
        }
        this.isTweenUp = true;
        this.moveAction.Easing(this.defaultPos.transform.localPosition, 0.3f, EasingType.EaseInOutExpo);
        // The play node stays clickable only in the up position.
        this.playNode.collider.enabled = true;
    }

    public void TweenDown()
    {
        if (!this.isTweenUp)
        {
            return;
        }
        this.isTweenUp = false;
        this.moveAction.Easing(this.tweenPos.transform.localPosition, 0.3f, EasingType.EaseInOutExpo);
        // The collider is turned off as soon as the slide down begins, not when it ends.
        this.playNode.collider.enabled = false;
    }

    /// <summary>
    /// Enables or disables the Android back-button handler component.
    /// </summary>
    public void ToggleBackButtonFunctionality(bool _flag)
    {
        this.backButton.enabled = _flag;
    }

    /// <summary>
    /// Saves the current world under the same key the quit paths use, so it is also stored when the
    /// app is paused.
    /// </summary>
    private void OnApplicationPause()
    {
        PlayerPrefs.SetInt("LastPlayedWorld", (int)SwitchWorld.instance.worldStage);
    }
}
