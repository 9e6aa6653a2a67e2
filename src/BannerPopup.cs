/*
 * Shows a popup that sums up one world run: the world name, the high score, the team power, the
 * hero's evolution image and text, and a row of companion slots. One Show overload reads
 * everything from stored player and combat data for the current world stage. The other overload
 * takes the world, score, level, hero and team as arguments. Both overloads place the popup and
 * wire its close button, then fill the labels, build lockList and finally draw the slots. Awake
 * sets the static Instance and finds the TeamSettingSlotController on the same object, and Start
 * scales the slot images.
 */
using UnityEngine;
using System.Collections.Generic;

public class BannerPopup : BonUI_PopupContent
{
    /// <summary>
    /// Show and Hide both pass this key and depth, so that BonUI_PopupContent resolves the same
    /// popup.
    /// </summary>
    static private string PARAM_KEY = "Banner Popup";
    static private int PARAM_DEPTH = 100;

    static public BannerPopup Instance = null;

    private TeamSettingSlotController teamSettingSlotController;
    /// <summary>
    /// Holds one entry per character of the code given to SetLockSlot, and SetUpWarriosSlotUI reads
    /// it by slot index, so it must be built before any slot setup.
    /// </summary>
    private List<bool> lockList;

    /// <summary>
    /// Uniform scale that InitializeWarriorUI applies to each slot image.
    /// </summary>
    private float warriorsSlotScale = 0.8f;

	public UISprite heroImage;
	public UILabel highScoreValueLabel;
	public UILabel teamPowerValueLabel;
	public UILabel highScoreLabel;
	public UILabel teamPowerLabel;
	public UILabel currentWorldLabel;
	public UILabel achievementHeaderLabel;
	public UILabel achievedWithLabel;
	public UILabel heroLabel;
	public UIFont defaultfont;

	public NGUI_Button closeButton;
    
    void Awake(){
        BannerPopup.Instance = this;
        teamSettingSlotController = transform.GetComponent<TeamSettingSlotController>();

    }

    void Start()
    {
        InitializeWarriorUI();
    }

    static public void Show(
        NGUI_Button.ButtonClickedDelegate onCloseButtonClicked = null
        )
    {
        // The cast assumes the content registered under PARAM_KEY is a BannerPopup.
        BannerPopup bannerPopup = (BannerPopup)BonUI_PopupContent.Show(PARAM_DEPTH, 5, PARAM_KEY, true, TransitionType.VerticalMove);
        bannerPopup.transform.localPosition = new Vector3(0, 49, -70);

        // Delegates run in the order they were added, so a caller's callback runs before Hide;
        // with no callback, the close button only hides.
        if (onCloseButtonClicked != null)
        {
            bannerPopup.closeButton.buttonClickedDelegate = onCloseButtonClicked;
            bannerPopup.closeButton.buttonClickedDelegate += Hide;
        }
        else
        {
            bannerPopup.closeButton.buttonClickedDelegate = Hide;
        }

        bannerPopup.SetCurrentWorldHeader();
        bannerPopup.SetFont();
        bannerPopup.SetHighScore();
        bannerPopup.SetupHeroImage();
        bannerPopup.SetTeamPower();
        // This call must come before SetUpWarriosSlotUI, which indexes lockList.
        bannerPopup.SetLockSlot(CombatDataCenter.CodeOfTeamSlotAvailable);
        bannerPopup.SetUpWarriosSlotUI();
    }

    static public void Show(
        SwitchWorld.WorldStage worldStage,
        int score,
        int level,
        HeroData.Hero hero,
        List<CombatDataCenter.CompanionUnit> teams,
        NGUI_Button.ButtonClickedDelegate onCloseButtonClicked = null
        )
    {
        BannerPopup bannerPopup = (BannerPopup)BonUI_PopupContent.Show(PARAM_DEPTH, 5, PARAM_KEY, true, TransitionType.VerticalMove);
        bannerPopup.transform.localPosition = new Vector3(0, 49, -70);

        if (onCloseButtonClicked != null)
        {
            bannerPopup.closeButton.buttonClickedDelegate = onCloseButtonClicked;
            bannerPopup.closeButton.buttonClickedDelegate += Hide;
        }
        else
        {
            bannerPopup.closeButton.buttonClickedDelegate = Hide;
        }

        bannerPopup.SetCurrentWorldHeader(worldStage);
        bannerPopup.SetFont();
        bannerPopup.SetHighScore(score);
        bannerPopup.SetTeamPower(hero, teams);
        bannerPopup.SetupHeroImage(hero.level);
        // Passes the level minus one, so level 3 becomes 2, together with the literal code
        // "11111".
        bannerPopup.SetLockSlot(PlayerData.instance.playerXpData.GetCodeOfTeamSlotAvailable("11111", level - 1));
        bannerPopup.SetUpWarriosSlotUI(teams);
    }

    static public void Hide()
    {
        BonUI_PopupContent.Hide(PARAM_DEPTH, true, TransitionType.VerticalMove);
    }

    public void SetUpWarriosSlotUI()
    {
        // Loads the saved companions into backWarriorHighScore, which is keyed by the world
        // stage's enum name.
        CombatDataCenter.instance.LoadHighScoreCompanions();
        Dictionary<string, List<CombatDataCenter.CompanionUnit>> backupTeams = CombatDataCenter.instance.backWarriorHighScore;

        if (backupTeams == null)
        {
            return;
        }

        // The loop bound comes from locatorSprites, so locatorNodes, lockList and the slot views
        // must each have at least that many entries.
        for (int i = 0; i < teamSettingSlotController.locatorSprites.Length; i++)
        {
            // This compares the slot index with the length of the current world's team list.
            if (i < backupTeams[SwitchWorld.instance.worldStage.ToString()].Count)
            {
                CombatDataCenter.CompanionUnit unitWarrior = backupTeams[SwitchWorld.instance.worldStage.ToString()][i];

                // Locators start hidden and are shown again only for an empty slot that is
                // unlocked.
                teamSettingSlotController.locatorSprites[i].gameObject.SetActive(false);
                teamSettingSlotController.locatorNodes[i].gameObject.SetActive(false);
                if (unitWarrior.type == WarriorType.None)
                {
                    teamSettingSlotController.warriorUISlot.SetSlot(i, WarriorUISlotProperty.SlotType.Normal, false, 1, 1, WarriorType.None);
                    // A locked empty slot shows nothing, while an unlocked one shows its locator
                    // with the unlock label for that index.
                    if (!lockList[i])
                    {
                        teamSettingSlotController.locatorSprites[i].gameObject.SetActive(true);
                        teamSettingSlotController.locatorNodes[i].gameObject.SetActive(true);
                        teamSettingSlotController.locatorNodes[i].Label.text = MapSelectContent.GetUnlockLabel(i);
                    }
                }
                else
                {
                    teamSettingSlotController.warriorUISlot.SetSlot(i, WarriorUISlotProperty.SlotType.Normal, true, unitWarrior.starLevel, unitWarrior.displayLevel, unitWarrior.type);
                }
            }
            else
            {
                // Slots past the end of the team are drawn empty, and their locator visibility is
                // left as it was.
                teamSettingSlotController.warriorUISlot.SetSlot(i, WarriorUISlotProperty.SlotType.Normal, false, 1, 1, WarriorType.None);
            }
        }
    }

    public void SetUpWarriosSlotUI(List<CombatDataCenter.CompanionUnit> teams)
    {
        // Same per-slot rules as the overload above, but it takes the team list from the caller
        // instead of saved data.
        List<CombatDataCenter.CompanionUnit> backupTeams = teams;

        for (int i = 0; i < teamSettingSlotController.locatorSprites.Length; i++)
        {
            if (i < backupTeams.Count)
            {
                CombatDataCenter.CompanionUnit unitWarrior = backupTeams[i];

                teamSettingSlotController.locatorSprites[i].gameObject.SetActive(false);
                teamSettingSlotController.locatorNodes[i].gameObject.SetActive(false);
                if (unitWarrior.type == WarriorType.None)
                {
                    teamSettingSlotController.warriorUISlot.SetSlot(i, WarriorUISlotProperty.SlotType.Normal, false, 1, 1, WarriorType.None);
                    if (!lockList[i])
                    {
                        teamSettingSlotController.locatorSprites[i].gameObject.SetActive(true);
                        teamSettingSlotController.locatorNodes[i].gameObject.SetActive(true);
                        teamSettingSlotController.locatorNodes[i].Label.text = MapSelectContent.GetUnlockLabel(i);
                    }
                }
                else
                {
                    teamSettingSlotController.warriorUISlot.SetSlot(i, WarriorUISlotProperty.SlotType.Normal, true, unitWarrior.starLevel, unitWarrior.displayLevel, unitWarrior.type);
                }
            }
            else
            {
                teamSettingSlotController.warriorUISlot.SetSlot(i, WarriorUISlotProperty.SlotType.Normal, false, 1, 1, WarriorType.None);
            }
        }
    }
    
    public void SetTeamPower()
	{
		int worldIndex = (int)SwitchWorld.instance.worldStage;
		// Index 0 maps to forest and 1 to desert, and any other value falls to tundra.
		string keyPair = worldIndex == 0 ? "TEAM_POWER_FOREST" : worldIndex == 1 ? "TEAM_POWER_DESERT" : "TEAM_POWER_TUNDRA";
		int score = PlayerData.instance.playerTeamPower [keyPair];

		teamPowerValueLabel.text = score.ToString ();
	}

    public void SetTeamPower(HeroData.Hero hero, List<CombatDataCenter.CompanionUnit> teams)
    {
        // Adds the back team's attack power to the hero's attack power, floored, taken at index
        // level minus one. For example, 120 plus 45.7 gives 165.
        int heroAttackPower = CompanionManager.GetBackTeamAttackPower(teams) + Mathf.FloorToInt(GameStats.GetMainChcracterData(hero.type, hero.level - 1).attack_power);
        teamPowerValueLabel.text = heroAttackPower.ToString();
    }
   
   public void SetupHeroImage()
	{
		int worldIndex = (int)SwitchWorld.instance.worldStage;

        string keyPair = worldIndex == 0 ? "HERO_LEVEL_FOREST" : worldIndex == 1 ? "HERO_LEVEL_DESERT" : "HERO_LEVEL_TUNDRA";
        int score = PlayerData.instance.playerHeroLevel[keyPair];
        // Looks up the stored hero level for this world, then reuses the level-based overload.
        SetupHeroImage(score);
    }

    public void SetupHeroImage(int heroLevel)
    {
        int curEvolutionLevel = HeroData.GetEvolutionLevel(heroLevel);
        // Evolution levels start at 1 and the sprite-name array starts at 0, so evolution 2 uses
        // index 1.
        int spriteIndex = curEvolutionLevel - 1;
        heroImage.spriteName = HeroContent.heroImageSpriteNames[spriteIndex];
        heroLabel.text = HeroData.GetEvolutionText(heroLevel);
    }
   
	public void SetHighScore()
	{
		int worldIndex = (int)SwitchWorld.instance.worldStage;

		string keyPair = worldIndex == 0 ? "HIGHSCORE_FOREST" : worldIndex == 1 ? "HIGHSCORE_DESERT" : "HIGHSCORE_TUNDRA";
		int score = PlayerData.instance.playerHighScore [keyPair];
		
		// The format groups thousands, so 1234567 shows as "1,234,567" under a culture that uses
		// commas, and 0 still shows as "0".
		highScoreValueLabel.text = score.ToString("#,##0");
	}
    public void SetHighScore(int score)
    {
        highScoreValueLabel.text = score.ToString("#,##0");
    }

    public void SetCurrentWorldHeader()
    {
        int worldIndex = (int)SwitchWorld.instance.worldStage;
        Nut_StringLocalize.instance.SetFontOnLabel(currentWorldLabel);
        // An index outside 0 to 2 leaves the label text unchanged.
        switch (worldIndex)
        {
            case 0: currentWorldLabel.text = Language.Get("TeamPreview_PopUp_MapName_Forest");
                break;
            case 1: currentWorldLabel.text = Language.Get("TeamPreview_PopUp_MapName_Desert");
                break;
            case 2: currentWorldLabel.text = Language.Get("TeamPreview_PopUp_MapName_Tundra");
                break;
        }
    }
    public void SetCurrentWorldHeader(SwitchWorld.WorldStage worldStage)
    {
        Nut_StringLocalize.instance.SetFontOnLabel(currentWorldLabel);
        switch (worldStage)
        {
            case SwitchWorld.WorldStage.Forest: currentWorldLabel.text = Language.Get("TeamPreview_PopUp_MapName_Forest");
                break;
            case SwitchWorld.WorldStage.Desert: currentWorldLabel.text = Language.Get("TeamPreview_PopUp_MapName_Desert");
                break;
            case SwitchWorld.WorldStage.Tundra: currentWorldLabel.text = Language.Get("TeamPreview_PopUp_MapName_Tundra");
                break;
        }
    }

    private void SetFont()
    {
        // Other languages keep their fonts. The Show methods call this after SetFontOnLabel, so in
        // English defaultfont replaces the font that call set on currentWorldLabel.
        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            highScoreLabel.bitmapFont = defaultfont;
            teamPowerLabel.bitmapFont = defaultfont;
            currentWorldLabel.bitmapFont = defaultfont;
            achievementHeaderLabel.bitmapFont = defaultfont;
            achievedWithLabel.bitmapFont = defaultfont;
            heroLabel.bitmapFont = defaultfont;
        }
    }

    /// <summary>
    /// For example, "10110" becomes true, false, true, true, false, and an empty code gives an
    /// empty list.
    /// </summary>
    public void SetLockSlot(string code)
    {
        lockList = new List<bool>();
        for (int i = 0; i < code.Length; i++)
        {
            lockList.Add(code.Substring(i, 1) != "0");
        }
    }

    /// <summary>
    /// Runs in Start, after Awake has found the slot controller.
    /// </summary>
    void InitializeWarriorUI()
    {
        for (int i = 0; i < teamSettingSlotController.locatorSprites.Length; i++)
        {
            teamSettingSlotController.warriorUISlot.imageViews[i].transform.localScale = Vector3.one * warriorsSlotScale;
        }
    }

     void Destroy()
     {
         // Clears the static reference to this popup.
         Instance = null;
     }
}
