/*
 * Runs the settings popup, which controls sound effects, music, vibration and control sensitivity.
 * Each setting is stored in GarnoviaPrefs and applied right away to MasterAudio and to the player
 * and companion speed multipliers. Awake registers the static instance. Start reads the stored
 * values through the property setters, so audio, dimmed icons and the check mark match what is
 * stored, then wires the buttons to flip those same properties and log Flurry events.
 * LoadControlSensitivity applies the stored settings without a popup instance.
 */
using UnityEngine;

public class SettingPopup : BonUI_PopupContent
{
    /// <summary>
    /// The same depth is passed to Show and to Hide, so the close button hides the layer this popup
    /// opened on.
    /// </summary>
    private const int PARAM_DEPTH = 90;
    /// <summary>
    /// Indexed by the sensitivity index, so its order must match the two multiplier arrays below
    /// (index 0, 1, 2).
    /// </summary>
    private readonly string[] PARAM_FLURRY_SENSITIVITY_EVENT = new[]{
        "SETTINGS_CLICK_DEFAULTSENSITIVITY",
        "SETTINGS_CLICK_HIGHSENSITIVITY",
        "SETTINGS_CLICK_VERYHIGHSENSITIVITY"
    };
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no popup exists; the
    /// isVibrationEnable setter depends on that check.
    /// </summary>
    private static SettingPopup Instance;
    public UIFont defaultfont;

    public NGUI_Button sfxButton;
    private NGUI_Node sfxNode;

    public NGUI_Button bgmButton;
    private NGUI_Node bgmNode;

    public NGUI_Button vibrationButton;
    public NGUI_Node vibrationNode;

    public NGUI_Button closeButton;
    public NGUI_Button cheatButton;

    public NGUI_Button[] sensitivityButtons;
    public NGUI_Node[] sensitivityNodes;
    public NGUI_Node checkMark;

    public NGUI_Button languageButton;
    public Transform FBlogoutButton;

    private int mSensitivityIndex;
    private bool mIsSFXEnable = true;
    private bool mIsBGMEnable = true;
    /// <summary>
    /// Per-index companion multipliers, paired with the player array below: index 2 gives player 3f
    /// and companion 7f.
    /// </summary>
    private static float[] mCOMPANION_CONTROLLS_SIDE_SPEED_MULTIPLER_array = new[] { 18f, 10f, 7f };
    private static float[] mPLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array = new[] { 1f, 1.8f, 3f };
    private static bool mIsVibrationEnable = true;
    private int cheatCount;

    public static SettingPopup GetInstance()
    {
        return SettingPopup.Instance;
    }

    private void OnDestroy()
    {
        SettingPopup.Instance = null;
    }

    public static void Show()
    {
	    var popup = (SettingPopup)BonUI_PopupContent.Show(PARAM_DEPTH, 5, "Setting Popup", true, TransitionType.VerticalMove, null);
        // Only English swaps the title's bitmap font to defaultfont; other languages keep the font
        // the label already has.
        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            popup.gameObject.GetComponent<SettingPopupLabel>().title.bitmapFont = popup.defaultfont;
        }
    }

    public static float[] COMPANION_CONTROLLS_SIDE_SPEED_MULTIPLER_array
    {
        get
        {
            return mCOMPANION_CONTROLLS_SIDE_SPEED_MULTIPLER_array;
        }
    }

    public static float[] PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array
    {
        get
        {
            return mPLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array;
        }
    }

    /// <summary>
    /// Static so the stored settings can be applied while no popup exists. A missing sensitivity
    /// pref gives index 0 (player multiplier 1f), and missing audio prefs mean enabled. The stored
    /// index is used without clamping, and the instance setter only ever stores 0 to 2.
    /// </summary>
    public static void LoadControlSensitivity()
    {
        GlobalData.SENSITIVITY_MULTIPLIER = PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[GarnoviaPrefs.GetInt("sensitivityIndex", 0)];

        // A stored 0 means off; any other value counts as on, and the three buses are always muted
        // or unmuted together.
        if (GarnoviaPrefs.GetInt("isSFXEnable", 1) == 0)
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

        if (GarnoviaPrefs.GetInt("isBGMEnable", 1) == 0)
        {
            MasterAudio.MutePlaylist();
        }
        else
        {
            MasterAudio.UnmutePlaylist();
        }

        if (GarnoviaPrefs.GetInt("isBGMEnable", 1) == 0)
        {
            MasterAudio.MutePlaylist();
        }
        else
        {
            MasterAudio.UnmutePlaylist();
        }
    }

    /// <summary>
    /// The setter clamps first (5 becomes 2, -1 becomes 0), so sensitivityNodes and the multiplier
    /// arrays need at least three entries. It then moves the check mark onto the chosen node,
    /// stores the index and updates the global multiplier.
    /// </summary>
    private int sensitivityIndex
    {
        get
        {
            return this.mSensitivityIndex;
        }
        set
        {
            this.mSensitivityIndex = Mathf.Clamp(value, 0, 2);

            this.checkMark.transform.localPosition = this.sensitivityNodes[this.mSensitivityIndex].transform.localPosition;
            GarnoviaPrefs.SetInt("sensitivityIndex", this.mSensitivityIndex);

            GlobalData.SENSITIVITY_MULTIPLIER = PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[this.mSensitivityIndex];

            // With no live PlayerController, the new value reaches only GlobalData and the prefs.
            if (PlayerController.instance != null)
            {
                PlayerController.instance.SetSentivity(PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[this.mSensitivityIndex]);
                CompanienController.SPEED_MULTIPLER = SettingPopup.COMPANION_CONTROLLS_SIDE_SPEED_MULTIPLER_array[this.sensitivityIndex];
            }
        }
    }

    /// <summary>
    /// The setter mutes or unmutes the three effect buses, dims the icon to alpha 0.4 when off, and
    /// stores 1 or 0. sfxNode must already be assigned, which Start does before its first
    /// assignment here.
    /// </summary>
    public bool isSFXEnable
    {
        get
        {
            return this.mIsSFXEnable;
        }
        set
        {
            this.mIsSFXEnable = value;

            if (!this.mIsSFXEnable)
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

            this.sfxNode.Alpha = this.mIsSFXEnable ? 1 : 0.4f;
            GarnoviaPrefs.SetInt("isSFXEnable", this.mIsSFXEnable ? 1 : 0);
        }
    }

    /// <summary>
    /// Works like isSFXEnable, but for the music playlist and bgmNode.
    /// </summary>
    public bool isBGMEnable
    {
        get
        {
            return this.mIsBGMEnable;
        }
        set
        {
            this.mIsBGMEnable = value;

            if (!this.mIsBGMEnable)
            {
                MasterAudio.MutePlaylist();
            }
            else
            {
                MasterAudio.UnmutePlaylist();
            }

            this.bgmNode.Alpha = this.mIsBGMEnable ? 1 : 0.4f;
            GarnoviaPrefs.SetInt("isBGMEnable", this.mIsBGMEnable ? 1 : 0);
        }
    }

    /// <summary>
    /// Static, so it can be toggled with no popup open; it dims the icon on this popup and on
    /// PausePopup only when each of them exists.
    /// </summary>
    public static bool isVibrationEnable
    {
        get
        {
            return mIsVibrationEnable;
        }
        set
        {
            mIsVibrationEnable = value;

            if(SettingPopup.GetInstance() != null)
            {
                SettingPopup.Instance.vibrationNode.Alpha = mIsVibrationEnable ? 1 : 0.4f;
            }

            if(PausePopup.GetInstance()!= null)
            {
                PausePopup.GetInstance().vibrationNode.Alpha = mIsVibrationEnable ? 1 : 0.4f;
            }
                           

            GarnoviaPrefs.SetInt("isVibrationEnable", mIsVibrationEnable ? 1 : 0);

        }
    }

    private void SetupCheat()
    {
        cheatButton.buttonClickedDelegate = () =>
        {

        };
    }

    /// <summary>
    /// Clears cheatCount together with the base popup state.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        this.cheatCount = 0;
    }

    private void Awake()
    {
        Instance = this;
    }

	private void Start()
	{
        if (FacebookController.IsLoggedIn())
        {
            FBlogoutButton.gameObject.SetActive(true);
        }
        else
        {
            FBlogoutButton.gameObject.SetActive(false);
        }
        // The cheat button is always hidden here; the handler SetupCheat attaches therefore cannot
        // be clicked.
        cheatButton.gameObject.SetActive(false);

		// The three icon nodes are taken from each button's first child, adding NGUI_Node if
		// needed. This must run before the property assignments below, whose setters write to
		// Alpha.
		this.sfxNode = this.sfxButton.transform.GetChild(0).GetOrAddComponent<NGUI_Node>();
		this.bgmNode = this.bgmButton.transform.GetChild(0).GetOrAddComponent<NGUI_Node>();
        this.vibrationNode = this.vibrationButton.transform.GetChild(0).GetOrAddComponent<NGUI_Node>();

		// Assigning through the properties, not the fields, also applies the audio mute state and
		// icon alpha on open.
		this.isSFXEnable = (GarnoviaPrefs.GetInt("isSFXEnable", 1) == 0) ? false : true;
		this.isBGMEnable = (GarnoviaPrefs.GetInt("isBGMEnable", 1) == 0) ? false : true;
        SettingPopup.isVibrationEnable = (GarnoviaPrefs.GetInt("isVibrationEnable", 1) == 0) ? false : true;

        // When no pref is stored, the current field value (0 on a fresh popup) is used as the
        // default.
        this.sensitivityIndex = GarnoviaPrefs.GetInt("sensitivityIndex", this.sensitivityIndex);


        closeButton.buttonClickedDelegate = () =>
        {
            Flurry.FlurryController.instance.LogEvent("SETTINGS_CLICK_CLOSE");
            BonUI_PopupContent.Hide(PARAM_DEPTH, true, TransitionType.VerticalMove, (a) =>
            {
            });
        };

        // The toggles append with += to any handler already on the button, while close and
        // language replace it with =.
        this.sfxButton.buttonClickedDelegate += () =>
        {
            this.isSFXEnable = !this.isSFXEnable;
            // The toggle runs first, so the logged event names the new state.
            Flurry.FlurryController.instance.LogEvent(isSFXEnable ? "SETTINGS_CLICK_TURNON_SOUND" :  "SETTINGS_CLICK_TURNOFF_SOUND");
        };

        this.bgmButton.buttonClickedDelegate += () =>
        {
            this.isBGMEnable = !this.isBGMEnable;
            Flurry.FlurryController.instance.LogEvent(isBGMEnable ? "SETTINGS_CLICK_TURNON_MUSIC" :  "SETTINGS_CLICK_TURNOFF_MUSIC");
        };

        this.vibrationButton.buttonClickedDelegate += () =>
        {
            isVibrationEnable = !isVibrationEnable;
            Flurry.FlurryController.instance.LogEvent(isVibrationEnable ? "SETTINGS_CLICK_TURNON_VIBRATION" :  "SETTINGS_CLICK_TURNOFF_VIBRATION");
        };


        this.languageButton.buttonClickedDelegate = () =>
        {
            Flurry.FlurryController.instance.LogEvent("SETTINGS_CHOOSE_LANGUAGE");
            // SettingPopup.Show is pushed onto the history, so going back from the language popup
            // can reopen this popup.
            BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(SettingPopup.Show);
            LanguagePopup.Show();
        };

        this.SetupCheat();

        for (int i = 0; i < this.sensitivityButtons.Length; i++)
        {
            // Copying i gives each closure its own index; capturing i directly would leave every
            // button with its final value, Length.
            var index = i;

            this.sensitivityButtons[index].buttonClickedDelegate = () =>
            {
                this.sensitivityIndex = index;
                // The setter has already clamped the index, so the event lookup stays within 0 to
                // 2.
                Flurry.FlurryController.instance.LogEvent(this.PARAM_FLURRY_SENSITIVITY_EVENT[this.sensitivityIndex]);

                GarnoviaPrefs.SetInt("sensitivityIndex", this.mSensitivityIndex);

                GlobalData.SENSITIVITY_MULTIPLIER = PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[this.mSensitivityIndex];

                if (PlayerController.instance != null)
                {
                    PlayerController.instance.SetSentivity(PLAYER_CONTROLLS_SIDE_SPEED_MULTIPLER_array[this.mSensitivityIndex]);
                    CompanienController.SPEED_MULTIPLER = SettingPopup.COMPANION_CONTROLLS_SIDE_SPEED_MULTIPLER_array[this.sensitivityIndex];
                }
            };
        }
    }
}
