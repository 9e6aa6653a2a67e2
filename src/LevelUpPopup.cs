/*
 * Drives the level-up popup shown after a result screen. Show opens the popup and schedules timed
 * steps that scale the level bar up, then run the AnimateXpBar coroutine to move the popup's bar
 * and the main-screen bar together. When the level rises, the bar fills to full, restarts from
 * zero, and ContinueAfterLvlUp then reveals the level-up banner, the rewards and any newly
 * unlocked warrior slot one after another. The cacheNumberOfReward counter is shared by
 * SetRewardUI, SetRewardArray and CheckAndCenterRewardLabel, and Reset sets it back to zero for
 * each showing.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

public class LevelUpPopup : BonUI_PopupContent {
    private const string STRING_KEY = "Levelup Popup";
    private const int DEPTH = 110;
    private const int CHANNEL_KEY = 14;
    /// <summary>
    /// Each node is fetched from its group transform only when that step runs, so these stay null
    /// until then; ScaleDownShield checks nodeLevelBar for this reason.
    /// </summary>
    private NGUI_Node nodeLevelBar, nodeLevelup, nodeReward, nodeUnlockWarrior;
    private Vector3 scaleRewardpopup = new Vector3(1, 1, 1);
    /// <summary>
    /// Counts the reward slots filled so far and serves as the index of the next slot; Reset sets
    /// it to 0 before use.
    /// </summary>
    int cacheNumberOfReward = -1;
    /// <summary>
    /// The enlarged level-bar scale; ScaleDownShield eases back from the same value, 2.
    /// </summary>
    float scaleLevelbar = 2;
    float duration = 3f;
    float lerpTimeMaximum = 3.5F;
    float lerpTimeMinimum = 1F;

    public ClockGroup clockGroup = new ClockGroup();
    GameObject vignette;
    [SerializeField] float currentLerpTime;
    bool isLevelup;
    float currentXp;
    float endXp;
    bool isLvup;
    System.Action callback;
    public bool isAnimate;
/// <summary>
/// Set in Awake, so it points at the most recently awakened popup.
/// </summary>
public static LevelUpPopup Instance = null;
void Awake() {
Instance = this;
}

    /// <summary>
    /// Percent arguments are 0 to 100 and are scaled by 0.01 to fill amounts. For example, levels 4
    /// to 5 with 40 and 20 fill the bar from 0.4 to 1, then from 0 to 0.2, and the label changes
    /// from 5 to 6.
    /// </summary>
    public static LevelUpPopup Show(int beingLevel, int endLevel, float beginXpPercent, float endXpPercent, string[] rewardCodes, NGUI_Button.ButtonClickedDelegate backButtonDelegate) {

        LevelUpPopup popup = (LevelUpPopup)Show(DEPTH, CHANNEL_KEY, STRING_KEY, useVignette: true, transitionType: TransitionType.None);
        
        popup.vignette = popup.standardPopup.GetVignette();
        popup.standardPopup.SetAlphaVignette();
        popup.isAnimate = true;
        popup.vignette.SetActive(false);
        // Closing shrinks the level bar, shows the main-screen shield again and hides the popup;
        // the caller's delegate is appended next, so it runs after these steps.
        popup.closeButton.buttonClickedDelegate = () => {
            popup.ScaleDownShield();
            XPBarManager.instance.shield.gameObject.SetActive(true);
			Hide();
        };
        popup.closeButton.buttonClickedDelegate += backButtonDelegate;


        TimerAlarm.LazyTimer(0.5F, () => {

            // The popup stops here if the result popup was closed during the half-second delay.
            if (ResultPopup.instance.isCloseResultPopup)
                return;
            popup.nodeLevelBar = popup.groupLevelBar.transform.GetComponent<NGUI_Node>();
            popup.groupLevelBar.gameObject.SetActive(true);
            // Grows the level bar from 1 to scaleLevelbar over a quarter second while the
            // main-screen shield is hidden.
            popup.nodeLevelBar.scaleAction.Easing(new Vector3(1f, 1f, 1f), new Vector3(popup.scaleLevelbar, popup.scaleLevelbar, popup.scaleLevelbar), 0.25f, EasingType.LinearTween);
            XPBarManager.instance.shield.gameObject.SetActive(false);
            popup.SetLevel(beingLevel);
            popup.xpBar.fillAmount = beginXpPercent * 0.01f;
            TimerAlarm.LazyTimer(1, () => {

                // A higher end level takes the two-stage path; otherwise one pass moves the bar
                // straight from the start fill to the end fill.
                if (endLevel > beingLevel) {
                    popup.StartCoroutine("AnimateXpBar", new LevelupAnimate(beginXpPercent * 0.01f, 1f, true, () => {

                        popup.particleStep6.gameObject.SetActive(true);
                        MasterAudio.PlaySound("[SFX]-Bright Swoosh Level Up-01");
                        TimerAlarm.LazyTimer(1, () => {
                            popup.vignette.SetActive(true);
                            MasterAudio.PlaySound("[SFX]-Level Up Music");
                            popup.closeButton.gameObject.SetActive(true);
                        });
                        // The second pass is started from the first pass's callback, so it only
                        // begins once the bar has reached full.
                        popup.StartCoroutine("AnimateXpBar", new LevelupAnimate(0f, endXpPercent * 0.01f, false, () => {
                            popup.ContinueAfterLvlUp(rewardCodes, beingLevel, endLevel);
                        }));
                        // The label shows the new level one second after the bar reaches full,
                        // because SetLevel displays index plus one.
                        TimerAlarm.LazyTimer(1, () => {

                            popup.levelBarLabel.text = (endLevel + 1).ToString();
                        });
                    }));
                }
                else {
                    popup.StartCoroutine("AnimateXpBar", new LevelupAnimate(beginXpPercent * 0.01f, endXpPercent * 0.01f, false, popup.ContinueAfterLeveling));
                }
            });

            
        });

        return popup;
    }

    public static void Hide() {
        Hide(DEPTH);
    }


    public void ContinueAfterLeveling() {
        particleStep5.gameObject.SetActive(true);
        MasterAudio.PlaySound("[SFX]-Bright Swoosh-01");
    }

    /// <summary>
    /// Reveals three things in turn at 1, 1.5 and 2 seconds: the level-up banner with its
    /// particles, the reward list, then the warrior unlock check.
    /// </summary>
    public void ContinueAfterLvlUp(string[] _rewardCode, int beginLevel, int endLevel) {
        
        
        TimerAlarm.LazyTimer(1, () => {
        
nodeLevelup = groupLevelup.transform.GetComponent<NGUI_Node>();
nodeLevelup.scaleAction.Easing(Vector3.zero, scaleRewardpopup, 0.25f, EasingType.LinearTween);
        particleStep8.gameObject.GetComponent<ParticleSystem>().Play();
        particleStep8_2.gameObject.GetComponent<ParticleSystem>().Play();
        particleStep8_3.gameObject.GetComponent<ParticleSystem>().Play();

});
        TimerAlarm.LazyTimer(1.5f, () => {
nodeReward = groupReward.transform.GetComponent<NGUI_Node>();
nodeReward.scaleAction.Easing(Vector3.zero, scaleRewardpopup, 0.25f, EasingType.LinearTween);
             SetRewardArray(_rewardCode);
            CheckAndCenterRewardLabel();

});
        TimerAlarm.LazyTimer(2, () => {
            CheckUnlockWarrior(beginLevel, endLevel);

});
    }

    /// <summary>
    /// The unlock plays only when the team-slot code returned for the end level differs from the
    /// one for the start level.
    /// </summary>
    public void CheckUnlockWarrior(int beginLevel, int endLevel) {
        if (BonSinglatonTemplate<PlayerData>.instance.playerXpData.GetCodeOfTeamSlotAvailable(beginLevel) != BonSinglatonTemplate<PlayerData>.instance.playerXpData.GetCodeOfTeamSlotAvailable(endLevel)) {
            
            MasterAudio.PlaySound("SFX-Slot Unlock FX-01");
nodeUnlockWarrior = groupUnlockWarrior.transform.GetComponent<NGUI_Node>();
nodeUnlockWarrior.scaleAction.Easing(Vector3.zero, scaleRewardpopup, 0.25f, EasingType.LinearTween);
        }
    }

    /// <summary>
    /// Moves xpBar from currentXp up to endXp and then invokes the callback. When isAnimate is
    /// false it does nothing, and the callback never runs.
    /// </summary>
    IEnumerator AnimateXpBar(LevelupAnimate _levelupAnimate) {
        if (isAnimate) {
            particleStep4.gameObject.GetComponent<ParticleSystem>().Play();
            MasterAudio.PlaySound("[SFX]-Blink Effect-01");
            xpBar.fillAmount = _levelupAnimate.currentXp;
        float currentLerp = 0;
        currentLerpTime = 0;
        var perc = 0.0f;

        // currentLerp is still 0 here, so the test always picks lerpTimeMinimum, which gives a
        // one-second pass.
        currentLerp = (currentLerp <= 25) ? this.lerpTimeMinimum : this.lerpTimeMaximum;
        
        if (!_levelupAnimate.isLevelUp) {

                // The loop ends once the fill reaches endXp. If endXp is not above the start
                // value, it never runs and the callback fires at once.
                while (xpBar.fillAmount < _levelupAnimate.endXp) {

                    currentLerpTime += Time.deltaTime;

                    // currentLerpTime is a field and is reset at the start of this method, so
                    // each call starts from zero.
                    perc = currentLerpTime / currentLerp;
                    if (currentLerpTime > currentLerp) {
                        currentLerpTime = currentLerp;
                    }

                    // Mathf.Lerp clamps perc to 1, so the fill reaches endXp and the loop ends.
                    // With a start of 0.4, an end of 1 and half a second gone, the fill is 0.7.
                    xpBar.fillAmount = Mathf.Lerp(_levelupAnimate.currentXp, _levelupAnimate.endXp, perc);
                    // Mirrors the fill onto the main-screen bar so the two stay in step.
                    XPBarManager.instance.xpBar.fillAmount = xpBar.fillAmount;


                    yield return 0;
                }
                // Both branches run the same loop and differ only by the isLevelUp flag.
                particleStep4.gameObject.GetComponent<ParticleSystem>().Stop();
                _levelupAnimate.callback.Invoke();
            }
        else {

                while (xpBar.fillAmount < _levelupAnimate.endXp) {

                    currentLerpTime += Time.deltaTime;

                    perc = currentLerpTime / currentLerp;
                    if (currentLerpTime > currentLerp) {
                        currentLerpTime = currentLerp;
                    }

                    xpBar.fillAmount = Mathf.Lerp(_levelupAnimate.currentXp, _levelupAnimate.endXp, perc);
                    XPBarManager.instance.xpBar.fillAmount = xpBar.fillAmount;

                    yield return 0;
                }
                particleStep4.gameObject.GetComponent<ParticleSystem>().Stop();
                _levelupAnimate.callback.Invoke();
            }
            
          
        }
    }

    /// <summary>
    /// Reverses the growth from Show over 0.7 seconds and shows the shield again only after the
    /// easing finishes.
    /// </summary>
    public void ScaleDownShield() {
        if (nodeLevelBar != null) {

            nodeLevelBar.scaleAction.Easing(new Vector3(2f, 2f, 2f), new Vector3(1, 1, 1), 0.7f, EasingType.LinearTween);

            nodeLevelBar.scaleAction.finishEasingDelegate = () => {

                XPBarManager.instance.shield.gameObject.SetActive(true);

            };

        }
    }

    /// <summary>
    /// Takes a zero-based level index and displays index plus one, so index 0 shows 1.
    /// </summary>
    public void SetLevel(int _levelIndex) {
        levelBarLabel.text = (_levelIndex + 1).ToString();
    }
    public void SetLevel() {
        int level = BonSinglatonTemplate<PlayerData>.instance.playerXpData.GetLevel();
        levelBarLabel.text = (level + 1).ToString();
    }

    /// <summary>
    /// Expects at least four codes. A null array becomes four empty codes, which fills no slots and
    /// leaves the header hidden.
    /// </summary>
    public void SetRewardArray(string[] rewardCodes) {

        if (rewardCodes == null) {

            rewardCodes = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };

        }

        SetRewardUI(rewardCodes[0]);
        SetRewardUI(rewardCodes[1]);
        SetRewardUI(rewardCodes[2]);
        SetRewardUI(rewardCodes[3]);

        // Hides every slot from the first unfilled index onward, so only filled slots stay visible
        // before the grid lays them out.
        for (int i = cacheNumberOfReward; i < itemTrans.Length; i++) {
            itemTrans[i].gameObject.SetActive(false);
        }

        grid.Reposition();
    }

    public Transform[] itemTrans;
    public NGUI_Node[] itemImages;
    public UILabel[] itemAmounts;
    public NGUI_Button closeButton;
    public Bon_UIGrid grid;
    public NGUI_Node levelLabel;
    public NGUI_Node rewardHeader;
    public Transform groupLevelBar;
    public Transform groupLevelup;
    public Transform groupReward;
    public Transform groupUnlockWarrior;
    public UILabel levelBarLabel;
    public Transform particleObject;
    public Transform particleStep4;
    public Transform particleStep5;
    public Transform particleStep6;
    public Transform particleStep8;
    public Transform particleStep8_2;
    public Transform particleStep8_3;
    public UISprite xpBar;
    public LevelupTubeBar tubeBar;

    /// <summary>
    /// A code is a single letter for the kind followed by an integer amount. For example, "e25"
    /// shows the earth charm with 25, and "w007" shows 7 because the amount is parsed as an int.
    /// </summary>
    public void SetRewardUI(string rewardCode = "") {

        // An empty code or "0" hides the current slot without advancing the counter, so the next
        // valid code reuses that slot.
        if (rewardCode == string.Empty || rewardCode == "0") {
            itemTrans[cacheNumberOfReward].gameObject.SetActive(false);
            return;
        }
        else {
            itemTrans[cacheNumberOfReward].gameObject.SetActive(true);
        }

        NGUI_Node _nodeImage = itemImages[cacheNumberOfReward];
        UILabel _labelAmount = itemAmounts[cacheNumberOfReward];

        // The image and label were fetched before this increment, so they belong to the slot being
        // filled.
        cacheNumberOfReward++;

        string firstCode = rewardCode.Substring(0, 1);
        string amount = string.Format("{0}", int.Parse(rewardCode.Substring(1, rewardCode.Length - 1)));
        //first code = codename
        //amount = amount of this code

        if (firstCode == "e") {
            // A letter outside e, w, a, f and g leaves the slot's sprite as it was but still sets
            // the amount.
            _nodeImage.SpriteName = "charm_earth";
        }
        else if (firstCode == "w") {
            _nodeImage.SpriteName = "charm_water";
        }
        else if (firstCode == "a") {
            _nodeImage.SpriteName = "charm_wind";
        }
        else if (firstCode == "f") {
            _nodeImage.SpriteName = "charm_fire";
        }
        else if (firstCode == "g") {
            _nodeImage.SpriteName = "Shop_win0_4";
        }

        _labelAmount.text = amount;
     
    }
  

    /// <summary>
    /// The reward header is shown only when at least one reward slot was filled.
    /// </summary>
    public void CheckAndCenterRewardLabel() {
        rewardHeader.gameObject.SetActive(cacheNumberOfReward > 0);
    }

    public override void Reset() {
        base.Reset();
        clockGroup.StopAllClock();
        // Starts slot filling at index 0 for the next showing.
        cacheNumberOfReward = 0;
    }
public void Refresh() {
    ScaleDownShield();
    XPBarManager.instance.Refresh();
    SetLevel();
}
    /// <summary>
    /// AnimateXpBar is always started by name, so stopping by that name ends every pass in
    /// progress, including a second pass already chained.
    /// </summary>
    public void StopAllAnimateCoroutine() {
        StopCoroutine("AnimateXpBar");
    }

    /// <summary>
    /// Holds one bar pass: the start and end fill amounts (0 to 1), the level-up flag, and the
    /// action run when the pass ends.
    /// </summary>
    private struct LevelupAnimate {
        public float currentXp;
        public float endXp;
        public bool isLevelUp;
        public System.Action callback;
        public LevelupAnimate(float _currentXp, float _endXp, bool _isLevelUp, System.Action _callback) {
            currentXp = _currentXp;
            endXp = _endXp;
            isLevelUp = _isLevelUp;
            callback = _callback;
        }
    }

}
