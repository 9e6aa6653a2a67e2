/*
 * Shows the selected hero's portrait, level, attack power, description and experience bar, and
 * runs the evolve flow. Show fills the screen from HeroData's current hero and hides the lobby;
 * Hide reverses that and pops one history entry. EvolveHero asks for confirmation, asks HeroData
 * to upgrade with soft currency, then plays a flash-and-zoom animation. That animation changes the
 * back button and pushes SwitchBack so the next back action restores the normal layout. The
 * selected hero is kept only as a type index, which Refresh uses to redraw from the latest data.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroContent : UIContent {

    /// <summary>
    /// Full width of the experience bar in pixels; the bar's width is a fraction of this.
    /// </summary>
    public const float MAX_EXP_BAR_SIZE_X = 240f;
    public const string FORMAT_EXP_STRING = "{0}/{1}";

    //UI
    public UILabel nameLabel;
    public NGUI_Node imageView; // change to 512 picture
    public UILabel levelLabel;
    public UILabel descLabel;
    public UILabel expLabel;
    public UILabel priceLabel;
    public NGUI_Button backButton;
    public UILabel attackPowerLabel;
    public UISprite expBar;
    public GameObject upgradeButton;
    //Data
    int _selectHeroIndex;
    private HeroData _heroData;

    //Zone Util
    public GameObject[] listObjectUnactive;
    public GameObject descBlock;

    //then rama play animation
    Vector3 upperPosHeroOrigin;
    /// <summary>
    /// Where the hero sits while the evolve animation plays.
    /// </summary>
    Vector3 upperPosHeroShowAnim = new Vector3(256 , 100 , 0);

    public NGUI_Node hero;
    public GameObject particleObject;

    public static string[] heroImageSpriteNames = new string[]{
        "RamaV1",
        "RamaV2",
        "RamaV3",
        "RamaV4",
        "RamaV5"
    };

    /// <summary>
    /// Fallback pose used when no texture matches the type-and-evolution key.
    /// </summary>
    public string herosPoseDefaultKey = "Rama1";

    static Dictionary<string, Texture> _heroPoseTextureDict;
    public static Dictionary<string, Texture> heroPoseTextureDict {
        get {
            // Loads every asset under UI/HerosPose once and keys it by asset name; Dictionary.Add
            // throws if two assets share a name.
            if (_heroPoseTextureDict == null) {
                Object[] resources = Resources.LoadAll("UI/HerosPose");
                _heroPoseTextureDict = new Dictionary<string, Texture>();

                foreach (Object resource in resources) {
                    _heroPoseTextureDict.Add(resource.name, resource as Texture);
                }
            }

            return _heroPoseTextureDict;
        }
    }

    void Awake() {
        _heroData = HeroData.instance;
    }

    // Use this for initialization
    void Start() {
        SetupButtonDelegate();
        // Captured here, before any animation moves the hero, so SwitchBack can return it to this
        // spot.
        upperPosHeroOrigin = hero.transform.localPosition;
    }

    public static HeroContent Show() {
        HeroContent content = (UIContent.GetContent("Hero Content", 25) as HeroContent);

        if (TeamPreviewPopup.instance != null) {
            // The team preview's warrior sprites are hidden while this screen is open and restored
            // in Hide.
            TeamPreviewPopup.instance.HideSpriteWarriors();
        }

        if (content != null) {
            content.gameObject.SetActive(true);
            LobbyUIContent.Hide();
            // build up data
            HeroData.Hero _heroData = content._heroData.CurrentHero;
            content.DisplayData(_heroData);
        }

        return content;
    }

    public static void Hide() {

        if (TeamPreviewPopup.instance != null) {
            TeamPreviewPopup.instance.ShowSpriteWarriors();
        }

        HeroContent heroContent = UIContent.GetContent("Hero Content", 25) as HeroContent;
        if (heroContent != null) {
            heroContent.Deactivate();
        }

        LobbyUIContent.Show();
        MapSelectContent.instance.MapSelectContentSetActive(true);
        BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
    }

    public void DisplayData(HeroData.Hero hero, bool isPlayParticle = false) {
        _selectHeroIndex = (int)hero.type;
        nameLabel.text = hero.GetName();
        attackPowerLabel.text = Mathf.RoundToInt(hero.GetAttackPower()).ToString();
        levelLabel.text = hero.level.ToString();
        WarriorDescriptionLabel.GetHeroDescriptionSetLabel(descLabel, hero);

        // Key is the hero type followed by its evolution level, so a type Rama at evolution 2
        // looks up "Rama2".
        string heroPoseKey = string.Format("{0}{1}", hero.type, HeroData.GetEvolutionLevel(hero.level));
        imageView.uiTexture.mainTexture = heroPoseTextureDict[heroPoseTextureDict.ContainsKey(heroPoseKey) ? heroPoseKey : herosPoseDefaultKey];

        // building up level bar 
        float heroExpizeOfCurrentLevel = hero.GetCurrentExp() - hero.GetLastestExpCap();
        float expCapOfLevel = hero.GetExpCap() - hero.GetLastestExpCap();

        // A hero ready to evolve shows the upgrade price and a full bar with no number.
        if (hero.IsUpgradeAble()) {
            upgradeButton.SetActive(true);
            priceLabel.text = hero.GetUpgradeCost().ToString();
            expLabel.text = string.Empty;
            expBar.enabled = true;
            expBar.width = Mathf.RoundToInt(MAX_EXP_BAR_SIZE_X);
        } else {
            if (hero.GetCurrentExp() > 0) {
                expBar.enabled = true;
                // Bar width is floor(240 * progress / span), capped at 240; 30 of 120 gives 60
                // pixels.
                expBar.width = Mathf.Min(Mathf.FloorToInt(MAX_EXP_BAR_SIZE_X * (heroExpizeOfCurrentLevel / expCapOfLevel)), Mathf.FloorToInt(MAX_EXP_BAR_SIZE_X)); ;
            } else {
                expBar.enabled = false;
            }
            // The shown value is clamped to the span, so overflow reads as, say, "120/120".
            expLabel.text = string.Format(FORMAT_EXP_STRING, (heroExpizeOfCurrentLevel > expCapOfLevel ? expCapOfLevel : heroExpizeOfCurrentLevel), expCapOfLevel);
        }
    }

    /*
     * Force refresh HeroContent with latest data.
     */

    public void Refresh(bool isShowParticleUIBar = false) {
        DisplayData(_heroData.heroDict[(MainCharacterType)_selectHeroIndex], isShowParticleUIBar);
    }

    void SetupButtonDelegate() {
        particleObject.SetActive(false);

        backButton.buttonClickedDelegate = delegate () {
            Flurry.FlurryController.instance.LogEvent("HERO_CLICK_BACK");
            Hide();
        };
    }

    public void EvolveHero() {
        // The cost is read before the popup opens and is passed as the value filled into the
        // localized description.
        int upgradeCost = HeroData.instance.CurrentHero.GetUpgradeCost();
        Flurry.FlurryController.instance.LogEvent("HERO_CLICK_EVOLUTION");
        // Pairs with the PopHistory in the close delegate, which InfoPopup also runs before the
        // yes delegate.
        BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(InfoPopup.Hide);
        InfoPopup.Show(
             channel: 85,
                titleText: "HeroMenu_Upgrade_Popup_Header",
                detailText: "HeroMenu_Upgrade_Popup_Description",
                buttonDelegate: delegate () {
                    BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
                },
                yesButtonDelegate: delegate () {
                    _heroData.UpgradeHero(
                      (MainCharacterType)_selectHeroIndex,
                     "SoftCash",
                     delegate () {
                         // Called when the player lacks soft currency for the upgrade.
                         MapSceneController.ShowNotEnoughCashPopup("SoftCash");
                     },
                    delegate () {
                        // Success path: hides the upgrade button, plays the fanfare, starts the
                        // evolve animation and reloads the Rama prefab.
                        upgradeButton.SetActive(false);
                        MapSceneSoundController.instance.PlayFanfare("evolution");
                        AnimationUpgrade();
                        MapSceneController.instance.LoadRamaPrefab(true);
                    });
                },
                useLocalize: true,
                descValue: upgradeCost.ToString()
            );
    }


    void AnimationUpgrade()
    {
        FadeScreenUIContent.Show(95)
                           .Flash(Color.white, 0.25f, delegate() {
                                // Raises the hero's render queue above the rest of the screen
                                // while the flash covers the change; SwitchBack sets it back to
                                // 3000.
                                hero.GetComponent<Nut_FrontQueueRenderer>().myRenderQueue = 5000;
                                hero.GetComponent<Nut_FrontQueueRenderer>().Refresh();
                                Refresh(false);
                                foreach (GameObject o in listObjectUnactive) {
                                    o.SetActive(false);
                                }
                                hero.transform.localPosition = upperPosHeroShowAnim;
                                // Grows from 0.1 to 1.25 times its size over half a second.
                                hero.transform.localScale = Vector3.one * 0.1f;
                                hero.scaleAction.Easing(Vector3.one * 1.25f, 0.5f, EasingType.EaseOutQuad);
                                // Turning it off and on again restarts the particle effect even if
                                // it is still active.
                                particleObject.SetActive(false);
                                particleObject.SetActive(true);

                                // for this UI , it also needed to remove one make index UIHistory and back action need to change.

                                backButton.buttonClickedDelegate = delegate () {
                                    BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
                                };
                                BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(SwitchBack);

                           });
    }

    /// <summary>
    /// Undoes AnimationUpgrade: shows the hidden objects, restores position, scale and render
    /// queue, and gives back its normal Hide behaviour.
    /// </summary>
    void SwitchBack() {
        foreach (GameObject o in listObjectUnactive) {
            o.SetActive(true);
        }
        hero.transform.localPosition = upperPosHeroOrigin;
        hero.transform.localScale = Vector3.one;
        particleObject.SetActive(false);
        backButton.buttonClickedDelegate = Hide;
        hero.GetComponent<Nut_FrontQueueRenderer>().myRenderQueue = 3000;
        hero.GetComponent<Nut_FrontQueueRenderer>().Refresh();
    }
}
