/*
 * Builds the in-game HUD once the scene starts: it finds each HUD piece by content name and depth,
 * hides them, and wires the pause button. ShowHUD and HideHUD then slide five of those pieces in
 * or out together by flipping their easing controllers. Initialize must run before either toggle
 * is used, because the fields are null until it fills them.
 */
using UnityEngine;

public class GameplayHUDController : MonoBehaviour {
    public static GameplayHUDController instance;
    public Camera uiCamera;

    [HideInInspector]
    public CoinsLabelHUD coinsLabel;
    [HideInInspector]
    public ScoreLabelHUD scoreLabel;
    [HideInInspector]
    public PauseButtonHUD pauseButton;
    [HideInInspector]
    public BossNameManager bossNameManager;
    [HideInInspector]
    public SkillButttonHUD skillButtonHUD;
    [HideInInspector]
    public StarLineGUIManager starLineContent;
    public float showDelaySecond = 4.5f;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// The skill button is fetched in Initialize but is not part of this toggle.
    /// </summary>
    public void ShowHUD() {
        coinsLabel.easingController.isShow = true;
        scoreLabel.easingController.isShow = true;
        pauseButton.easingController.isShow = true;
        bossNameManager.easingController.isShow = true;
        starLineContent.easingController.isShow = true;
    }

    public void HideHUD() {
        coinsLabel.easingController.isShow = false;
        scoreLabel.easingController.isShow = false;
        pauseButton.easingController.isShow = false;
        bossNameManager.easingController.isShow = false;
        starLineContent.easingController.isShow = false;
    }

    void Initialize() {
        coinsLabel = UIContent.GetContent("CoinsLabel Content", 6) as CoinsLabelHUD;
        scoreLabel = UIContent.GetContent("ScoreLabel Content", 7) as ScoreLabelHUD;
        pauseButton = UIContent.GetContent("PauseButton Content", 5) as PauseButtonHUD;
        bossNameManager = UIContent.GetContent("BossName Content", 5) as BossNameManager;
        skillButtonHUD = UIContent.GetContent("SkillButton Content", 5) as SkillButttonHUD;
        starLineContent = UIContent.GetContent("StarLineGui Content", 5) as StarLineGUIManager;

        // The HUD starts hidden, so the pause guard below stays closed until ShowHUD is called.
        HideHUD();

        pauseButton.pauseButton.buttonClickedDelegate = delegate () {
            // Ignores taps while the pause button is still hidden or eased out, and while a pause
            // is already in effect, so the popup cannot stack.
            if (!pauseButton.easingController.isShow || GamePlayMapManager.GAME_PAUSED) {
                return;
            }

            // Can't pause game while being in gameplay tutorial => not allow pause game
            if (Tutorial.TutorialModuleManager.isEndTutorial == false) {
                // While the tutorial is unfinished, pausing is refused in zone 0 and allowed from
                // zone 1 on.
                if (GamePlayMapManager.instance.CurrentZone < 1) {
                    return;
                }
            }

            // Opens the popup first, then raises the gameplay pause event.
            PausePopup.Show();
            BaseGameplayEvents.instance.OnGamePause();
        };
    }

    // Use this for initialization
    void Start() {
        Initialize();
        SoundData.LoadSoundData();
        WarningContent.CallForInitialize();
    }
}
