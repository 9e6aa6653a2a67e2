/*
 * Drives the pre-stage team preview popup. Static Show fills it from shared singletons: map name,
 * background, hero sprite and power, warrior slots, charm slots and a one-second countdown until
 * the master team can be hired again. The two team buttons call ChangeTeam, which only sets a
 * slide direction and limit; Update then moves the slot row each frame until it passes the limit,
 * calls LoadNewTeam to swap the data and jump to the far side, and slides back to the centre.
 * StartButton settles over-stacked warriors first, then master team availability, then hearts, and
 * loads gameplay once the purse upload succeeds. Static Show, Hide and the timer reach the popup
 * through the static instance, which Awake sets and OnDestroy clears.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TeamPreviewPopup : BonUI_PopupContent {
	const string PARAM_ICON_ELEMENT_FIRE = "ico_fire";
	const string PARAM_ICON_ELEMENT_WATER = "ico_water";
	const string PARAM_ICON_ELEMENT_LIGHTING = "ico_lightning";
	const string PARAM_ICON_ELEMENT_STONE = "ico_stone";
	const string PARAM_ICON_ELEMENT_SPECIAL = "ico_special";

	const string TEAM_PREVIEW_POPUP_KEY = "TeamPreview Popup";
	const int TEAM_PREVIEW_POPUP_DEPTH = 18;

    private TeamSettingSlotController teamSettingSlotController;

    private bool isTracking = true;
    /// <summary>
    /// Stage passed to the last Show; the history callbacks use it to reopen the popup at the same
    /// stage.
    /// </summary>
    public static int stageClicked;
    /// <summary>
    /// One entry per character of the code given to SetLockSlot; SetWarriors indexes it by slot, so
    /// it needs at least as many entries as there are back team companions.
    /// </summary>
    public List<bool> lockList;
    /// <summary>
    /// Cleared by StartButton while a game start is in progress, so ChangeTeam ignores team button
    /// clicks; set back to true when the master team turns out to be unavailable and on every Show.
    /// </summary>
    public bool canChangeTeam = true;

    public CharmButtonGroup charmButtonGroup;
    public NGUI_Button backButton;
    public NGUI_Button teamButton;
    public NGUI_Button heroButton;

    public UILabel attackPowerLabel;
    public UILabel heroHeaderLabel;
    public UILabel currentMapNameLabel;

    public Transform heroFirstTeamslot;
    public UISprite[] border;
    public Transform[] spawnPoints;
    public UI2DSprite[] warriorSprites;
    public UI2DSprite ramaSprite;
	public Transform ramaGroup;
    private SpriteRenderer ramaRenderer;

    public UITexture[] bgMoving;
    public Texture bgForest, bgDesert, bgTundra;

    /// <summary>
    /// Horizontal offset, in local units, where the slot row is parked off screen between the two
    /// halves of a team swap.
    /// </summary>
    private float hidePositionX = 335f;
    /// <summary>
    /// Distance moved per frame during the slide, so the slide speed depends on the frame rate.
    /// </summary>
    private float step = 20f;
    private WarriorSlotMovement warriorSlotMovement = WarriorSlotMovement.none;
    public Animator _animator;

    private enum WarriorSlotMovement
    {
        left,
        right,
        none
    }

    public UILabel ramaLevel;
    public UILabel zoneLevel;
    public UILabel zoneLabel;
    public UILabel teamPowerLabel;
    public UILabel worldWeaknessLabel;
    public UILabel equipCharmsLabel;
    public UISprite worldWeakness;

    public UIFont defaultfont;

    public bool isUseSpriteAnimation;

    public TeamPreviewPopupWarriorSlot[] slotReference;
    /// <summary>
    /// While true, Update copies the current animation frame of the map's warrior and hero
    /// renderers into the popup sprites.
    /// </summary>
    public bool isVisible = false;
    /// <summary>
    /// Subtracted from remainingTime on each tick of the countdown started by SimulateTimeLabel.
    /// </summary>
    private readonly System.TimeSpan oneSecondTimespan = new System.TimeSpan(0, 0, 0, 1);
    /// <summary>
    /// Zero span; a remainingTime at or below it means the master team can be hired.
    /// </summary>
    private readonly System.TimeSpan targetTimespan = new System.TimeSpan(0, 0, 0, 0);
    public bool _canUseMasterTeam;
    private MapSceneController _mapSceneControler;
    public UILabel timerLabel;

    public NGUI_Button masterTeamButton;
    public NGUI_Button myTeamButton;
    public UILabel teamNameHeader;
    /// <summary>
    /// True from ChangeTeam until Update finishes the slide; StartButton does nothing while it is
    /// set.
    /// </summary>
    bool isChangingTeam;

    public static TeamPreviewPopup instance = null;
    public Transform teamSlotTransform;
    /// <summary>
    /// Target x for the slide in progress: plus or minus hidePositionX while sliding out, 0 while
    /// sliding back in.
    /// </summary>
    private float currentPositionLimit;
    TimerObj timerObj = null;
    /// <summary>
    /// Time left until the next master team hire; set from server time, then decremented locally
    /// once per second.
    /// </summary>
    public System.TimeSpan remainingTime;

    private void OnDestroy()
    {
        instance = null;
    }

    void Awake()
	{
        // The static Show, Hide and the timer callbacks all go through this reference.
        instance = this;

		teamSettingSlotController = transform.GetComponent<TeamSettingSlotController>();

        // Assigned with = rather than +=, so any delegate already on the back button is replaced.
        backButton.buttonClickedDelegate = delegate () 
        {
            Hide();
            LobbyUIContent lobbyContent = UIContent.GetContent("Lobby2 Content", 25) as LobbyUIContent;
            lobbyContent.OnPopupHideSetLabel();
        };

        // The hero screen is not reachable while the master team is shown; the history entry
        // reopens this popup at the same stage when the player returns.
        heroButton.buttonClickedDelegate += delegate () 
        {
            if(CombatDataCenter.instance.isUsingMasterTeam == true)
            {
                return;
            }
            HeroContent.Show();
            BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(() =>
            {
                Show(stageClicked);
            });
        };

        masterTeamButton.buttonClickedDelegate += delegate () 
        {
            ChangeTeam(true);
        };

        myTeamButton.buttonClickedDelegate += delegate () 
        {
            ChangeTeam(false);
        };
    }

    void Start()
	{
        _mapSceneControler = MapSceneController.instance;
        // Forced to true here, so the scaling branch in InitializeWarriorUI does not run when
        // called from Start.
        isUseSpriteAnimation = true;
        InitializeWarriorUI();
        Nut_CharmSlotSimulated.instance.InitializeCharmSlot(charmButtonGroup);
    }

    private void InitializeWarriorUI()
    {
        // Only when sprite animation is off, each slot image is shrunk to 70 percent.
        if (isUseSpriteAnimation == false)
        {
            for (int i = 0; i < teamSettingSlotController.locatorSprites.Length; i++)
            {
                teamSettingSlotController.warriorUISlot.imageViews[i].transform.localScale = Vector3.one * 0.7f;
            }
        }
    }

    public void OnShowed()
    {
        isVisible = true;
    }

    public static void Show(int stage, BonUI_StandardPopup.CallBackDelegate transitionCallbackDelegate = null)
    {
        // Every opening starts on the player's own team, whatever was shown last time.
        CombatDataCenter.instance.isUsingMasterTeam = false;
        // Opens the popup content at depth 18 and returns the shared instance that the remaining
        // steps fill in.
        TeamPreviewPopup instance = (TeamPreviewPopup)BonUI_PopupContent.Show(TEAM_PREVIEW_POPUP_DEPTH, 4, TEAM_PREVIEW_POPUP_KEY, true, TransitionType.VerticalMoveFromDown, transitionCallbackDelegate);
        if (instance._mapSceneControler == null)
        {
            instance._mapSceneControler = MapSceneController.instance;
        }
        instance.canChangeTeam = true;
        // Must run before SetWarriors, because InitTeam inside it reads _canUseMasterTeam to pick
        // the timer text.
        instance.CheckIfMasterTeamIsAvailable();
        stageClicked = stage;
        instance.UpdateLevelName();
        instance.SetBackGroundTexture();
        // Builds lockList before SetWarriors reads it for empty slots.
        instance.SetLockSlot(CombatDataCenter.CodeOfTeamSlotAvailable);
        instance.SetupWarriorUI();
        instance.SetRamaController();
        instance.SetZoneAndWorld();
        instance.SetFont();
        instance.SimulateTimeLabel();
        instance.SetWarriors();
        Nut_CharmSlotSimulated.instance.InitializeCharmSlot(instance.charmButtonGroup);
        Nut_CharmSlotSimulated.instance.UpdateCharmData();
    }

    public static void Hide()
    {
        BonUI_PopupContent.Hide(TEAM_PREVIEW_POPUP_DEPTH, true, TransitionType.VerticalMoveFromDown, null);
        // Sprite mirroring continues for 0.2 seconds after the hide transition starts, then
        // HideSpriteWarriors stops it.
        TimerAlarm.LazyTimer(0.2f, delegate () 
        {
            instance.HideSpriteWarriors();
        }, false);
    }

    private void UpdateLevelName()
    {
        // worldStage 0, 1 and 2 pick forest, desert and tundra; any other value leaves the label
        // text as it was.
        int wordStage = (int)SwitchWorld.instance.worldStage;
        BonMonoSinglaton<Nut_StringLocalize>.instance.SetFontOnLabel(currentMapNameLabel);
        switch (wordStage)
        {
            case 0:
                currentMapNameLabel.text = Language.Get("TeamPreview_PopUp_MapName_Forest");
                break;

            case 1:
                currentMapNameLabel.text = Language.Get("TeamPreview_PopUp_MapName_Desert");
                break;

            case 2:
                currentMapNameLabel.text = Language.Get("TeamPreview_PopUp_MapName_Tundra");
                break;
        }
    }

	public void StartButton(bool isLoseHeart)
    {
        // Starting is blocked while the team slide is still running.
        if(isChangingTeam == true)
        {
            return;
        }

	    int overStackAmount;
		// Too many warriors must be settled before play: the popup offers to buy the missing slots
		// or to go to fusion.
		if (CombatDataCenter.instance.IsOverStacked(out overStackAmount))
		{
			ExpandingSpacePopup.Show(overStackAmount, !CombatDataCenter.instance.IsWarriorSlotsExpandable(overStackAmount), delegate()
			{
				// The price is one HardCash per extra slot, e.g. three over-stacked warriors cost
				// 3.
				if (VirtualPurse.instance.currencyDict["HardCash"].CheckIfEnough(overStackAmount))
				{
					if (CombatDataCenter.instance.IsWarriorSlotsExpandable(overStackAmount))
					{
						// The purse copy sent to the server already has the cash deducted; the
						// local purse and slot count change only inside the upload success
						// callback.
						Dictionary<string, object> purseData = VirtualPurse.instance.GetPrefData();
						Dictionary<string, object> warriorSlotData = CombatDataCenter.GetPrefWarriorSlot(overStackAmount);
						(purseData["VirtualPurse"] as Dictionary<string, object>)["HardCash"] = VirtualPurse.instance.currencyDict["HardCash"].cash - overStackAmount;

						RestAPI.Module.RestAPIController.instance.UploadDataWithUI(delegate()
						{
							CombatDataCenter.instance.ExpandingMoreSlots(overStackAmount);
							LobbyUIContent.instance.teamNotification.gameObject.SetActive(CombatDataCenter.instance.IsOverStacked());
							VirtualPurse.instance.currencyDict["HardCash"].Topup(-overStackAmount);
						}, purseData, warriorSlotData);
					}
					else
					{
						// Enough cash but the slots cannot be expanded further, so the popup just
						// closes.
						ExpandingSpacePopup.Hide();
					}
				}
				else
				{
					MapSceneController.ShowNotEnoughCashPopup(VirtualPurse.instance.currencyDict["HardCash"].keyID);
				}
			}, delegate ()
			{
				// Fusion path: leaves the lobby and queues a history entry that reopens the map
				// and lobby.
				FusionPopup.Show();
				LobbyUIContent.Hide();
                Flurry.FlurryController.instance.LogEvent("EXPAND_CLICK_FUSION");
				BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate()
				{
					MapSelectContent.Show();
					LobbyUIContent.Show();
				});
			});
		}
		else
		{
            // Locks team switching for the start attempt; only the unavailable master team path
            // unlocks it again.
            canChangeTeam = false;
            if (CombatDataCenter.instance.isUsingMasterTeam == true)
            {
                if (CanUseMasterTeam() == true)
                {
                    // Using the master team consumes the free hire and sets the next hire time to
                    // the following server midnight before the game starts.
                    _canUseMasterTeam = false;
                    ResetMasterTeamTimer();
                    CheckHearthAndStartGame(isLoseHeart);
                }
                else
                {
                    canChangeTeam = true;
                    Flurry.FlurryController.instance.LogEvent("MASTERTEAM_TRIGGER_NOTAVAILABLE");
                    MasterTeamCounterPopup.Show();
                }
            }
            else
            {
                CheckHearthAndStartGame(isLoseHeart);
            }
        }
	}

    /// <summary>
    /// Checks hearts, uploads the adjusted purse, then loads gameplay behind a two-second fade;
    /// with no HeartController it skips the heart check and upload and loads the scene directly.
    /// </summary>
    private void CheckHearthAndStartGame(bool isLoseHeart)
    {
        if (HeartController.instance != null)
        {
            // No heart is needed when the player holds any "No Refill" and also whenever the
            // caller passes isLoseHeart false.
            bool isHaveNoRefil = VirtualPurse.instance.currencyDict["No Refill"].cash > 0 || !isLoseHeart;
            if (HeartController.instance.CanSpendHeart(1) == true || isHaveNoRefil == true)
            {
                Flurry.FlurryController.instance.flurryTimer = Time.time;
                // The heart timer state and purse are uploaded together; each active charm lowers
                // its purse count by one in the uploaded copy.
                Dictionary<string, object> heartTimeDict = HeartController.instance.GetHeartTimeDictionary();
                Dictionary<string, object> purseData = VirtualPurse.instance.GetPrefData();
                if (!isHaveNoRefil)
                {
                    (purseData["VirtualPurse"] as Dictionary<string, object>)["Hearts"] = VirtualPurse.instance.currencyDict["Hearts"].cash - 1;
                }
                if (Nut_CharmSlotSimulated.instance.CheckCharmActivate(CharmType.Earth))
                {
                    (purseData["VirtualPurse"] as Dictionary<string, object>)["Earth Charm"] = VirtualPurse.instance.currencyDict["Earth Charm"].cash - 1;
                }
                if (Nut_CharmSlotSimulated.instance.CheckCharmActivate(CharmType.Fire))
                {
                    (purseData["VirtualPurse"] as Dictionary<string, object>)["Fire Charm"] = VirtualPurse.instance.currencyDict["Fire Charm"].cash - 1;
                }
                if (Nut_CharmSlotSimulated.instance.CheckCharmActivate(CharmType.Wind))
                {
                    (purseData["VirtualPurse"] as Dictionary<string, object>)["Air Charm"] = VirtualPurse.instance.currencyDict["Air Charm"].cash - 1;
                }

                // The local heart is spent only after the server accepts the upload.
                RestAPI.Module.RestAPIController.instance.UploadDataWithUI(true, delegate ()
                {
                    if (!isHaveNoRefil)
                    {
                        HeartController.instance.SpendHeart(1);
                    }
                    // Scene loading starts before the fade; the fade callback then starts heart
                    // play tracking and logs the start with team power, charms and master team
                    // use.
                    SceneLoader.AsyncSceneLoader.instance.LoadLevel(SceneLoader.Scene.Gameplay, true, false, 0.7f, null, MasterAudio.StopEverything);
                    FadeScreenUIContent.Show(95).Fade(Color.black, 0f, 1f, 2f, delegate ()
                    {
                        HeartController.instance.StartPlaying(true);
                        MapSceneController.lastStagePlayed = PlayerData.GetCurrentLevel();
                        SendingWarriorSettingTracking();
						Flurry.FlurryController.instance.LogEvent("MAP_CLICK_STARTWORLD" + (PlayerData.GetCurrentWorld() + 1), Flurry.StartPlayEvent.GetParameterDictionary(CompanionManager.GetTeamAttackPower(), PlayerData.instance.playerXpData.GetLevel(), CompanionManager.GetBackTeamWarriorAmount(), Nut_CharmSlotSimulated.instance.CheckCharmActivate(CharmType.Fire), Nut_CharmSlotSimulated.instance.CheckCharmActivate(CharmType.Wind), Nut_CharmSlotSimulated.instance.CheckCharmActivate(CharmType.Earth), CombatDataCenter.instance.isUsingMasterTeam));
                    });
                }, heartTimeDict, purseData);
            }
            else
            {
                // Not enough hearts: the popup's buy action opens the shop at the heart section.
                NotEnoughCoinsPopup.NotEnoughHeart((CenteringShopPoint buyPoint) =>
                {
                    ShopContent.ShowShop(CenteringShopPoint.Heart);
                });
            }
        }
        else
        {
            Debug.LogError("HeartController is null");
            CloudController.instance.isShow = true;
            QuadFadeScreenController.controller.Fade(0f, 1f, 1f, 1f);
            FadeScreenUIContent.Show(95).Fade(Color.black, 0f, 1f, 2f, delegate ()
            {
                MapSceneController.lastStagePlayed = PlayerData.GetCurrentLevel();
                SendingWarriorSettingTracking();
                Flurry.FlurryController.instance.flurryTimer = Time.time;
                SceneLoader.AsyncSceneLoader.instance.LoadLevel(SceneLoader.Scene.Gameplay, true, false, 0.7f, null, MasterAudio.StopEverything);
            });
        }
    }

	public void SetupWarriorUI()
    {
		// Reassigned on every Show, replacing the earlier delegate. Team editing is blocked while
		// the master team is shown; returning from it reopens the lobby and this popup.
		teamButton.buttonClickedDelegate = delegate ()
		{
            if (CombatDataCenter.instance.isUsingMasterTeam == true)
            {
                return;
            }
			LobbyUIContent.Hide();
			TeamSettingPopup.Show();
			HideSpriteWarriors();
			BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(() =>
			{
				LobbyUIContent.Show();
				Show(stageClicked);
			});
		};
    }

    /// <summary>
    /// Picks the zone count and weakness icon from the world: 0 is fire, 1 is water, and every
    /// other value uses world 2 with the lightning icon.
    /// </summary>
    public void SetZoneAndWorld()
    {
        int wordStage = (int)SwitchWorld.instance.worldStage;
		int zone = 0;
        string zoneElement = string.Empty;

        if (wordStage == 0)
        {
			zone = GlobalData.WORLD_LENGTH[0];
            zoneElement = PARAM_ICON_ELEMENT_FIRE;
        }
        else if (wordStage == 1)
        {
			zone = GlobalData.WORLD_LENGTH[1];
            zoneElement = PARAM_ICON_ELEMENT_WATER;
        }
        else
        {
			zone = GlobalData.WORLD_LENGTH[2];
            zoneElement = PARAM_ICON_ELEMENT_LIGHTING;
        }
		zoneLevel.text = zone.ToString();
		worldWeakness.spriteName = zoneElement;
    }

	public void SetRamaController()
    {
		// The map's hero prefab is reloaded only when its stored level differs from the current
		// hero level, so the sprite copied next is up to date.
		if (_mapSceneControler.storedRamaLevel != HeroData.instance.CurrentHero.level)
		{
			_mapSceneControler.LoadRamaPrefab(true);
		}
		ramaRenderer = _mapSceneControler.ramaPrefabReference.GetComponent<SpriteRenderer>();
		ramaSprite.sprite2D = ramaRenderer.sprite;

		ramaLevel.text = HeroData.instance.CurrentHero.level.ToString();
		int heroLevel = HeroData.instance.CurrentHero.level;
		heroHeaderLabel.text = HeroData.GetEvolutionText(heroLevel);
		// Shown power is back team attack power plus hero attack power.
		attackPowerLabel.text = (CompanionManager.GetBackTeamAttackPower() + CompanionManager.GetHeroAttackPower()).ToString();
    }

	/// <summary>
	/// Clears all slots, refreshes the team header and buttons, then fills each slot index that has
	/// a back team companion; indices past the list's end keep the cleared state and their locators
	/// unchanged.
	/// </summary>
	public void SetWarriors()
    {
        ResetSlots();
        InitTeam();
        for (int i = 0; i < teamSettingSlotController.locatorSprites.Length; i++)
        {
            if (i < CombatDataCenter.instance.backTeamCompanion.Count)
            {
                CombatDataCenter.CompanionUnit unit = CombatDataCenter.instance.backTeamCompanion[i];
                // Locators start hidden and return only for empty slots whose lock entry is false.
                teamSettingSlotController.locatorSprites[i].gameObject.SetActive(false);
                teamSettingSlotController.locatorNodes[i].gameObject.SetActive(false);
                
				// Empty slot: any preloaded companion for it is released. A '0' in the lock code
				// leaves the entry false, giving a grey border with the unlock label; any other
				// character gives a pulsing yellow border.
				if (unit.type == WarriorType.None)
                {
                                    _mapSceneControler.CleanPreloadedCompanionData(MapSceneController.GetNormalizedIndex(i));
					warriorSprites[i].sprite2D = null;
					if (!lockList[i])
					{
						teamSettingSlotController.locatorSprites[i].gameObject.SetActive(true);
						teamSettingSlotController.locatorNodes[i].gameObject.SetActive(true);
						teamSettingSlotController.locatorNodes[i].Label.text = MapSelectContent.GetUnlockLabel(i);
						SetSlotColor(i, Color.gray, false);
					}
					else
					{
						SetSlotColor(i, Color.yellow, true);
					}
                }
                else
                {
					SetSlotColor(i, Color.white, false);
					LoadWarrior(unit, i);
					SetWarriorSlot(unit, i);
                }
            }
        }
    }

    /// <summary>
    /// Reuses the map's companion when one is already loaded at the matching normalized index and
    /// the same unit; otherwise it loads the unit there first. Either way the slot shows that
    /// renderer's current sprite.
    /// </summary>
    private void LoadWarrior(CombatDataCenter.CompanionUnit unit, int index)
    {
			
		if (_mapSceneControler.instantiatedCompanions[MapSceneController.GetNormalizedIndex(index)] != null)
        {
            if (MapSceneController.instance.CompareUnit(unit, MapSceneController.GetNormalizedIndex(index)))
            {
                warriorSprites[index].sprite2D = _mapSceneControler.animatedWarriorsRenderers[MapSceneController.GetNormalizedIndex(index)].sprite;
            }
            else
            {
                _mapSceneControler.LoadWarrior(unit, MapSceneController.GetNormalizedIndex(index));
                warriorSprites[index].sprite2D = _mapSceneControler.animatedWarriorsRenderers[MapSceneController.GetNormalizedIndex(index)].sprite;
            }
        }
        else
        {
            _mapSceneControler.LoadWarrior(unit, MapSceneController.GetNormalizedIndex(index));
            warriorSprites[index].sprite2D = _mapSceneControler.animatedWarriorsRenderers[MapSceneController.GetNormalizedIndex(index)].sprite;
        }
    }

    /// <summary>
    /// Runs every frame while visible, copying the current frame of each animated map renderer so
    /// the popup sprites animate with them; slots without a renderer are left alone.
    /// </summary>
    void UpdateSpriteAnimation()
    {
        for (int i = 0; i < warriorSprites.Length; i++)
        {
            if (_mapSceneControler.animatedWarriorsRenderers[MapSceneController.GetNormalizedIndex(i)] != null)
            {
                warriorSprites[i].sprite2D = _mapSceneControler.animatedWarriorsRenderers[MapSceneController.GetNormalizedIndex(i)].sprite;
            }
        }
        if (ramaRenderer != null)
        {
            ramaSprite.sprite2D = ramaRenderer.sprite;
        }
    }

    /// <summary>
    /// Hides the stars, element and level icons of every slot and clears every warrior sprite
    /// before SetWarriors refills them.
    /// </summary>
    private void ResetSlots()
    {
        for (int i = 0; i < slotReference.Length; i++)
        {
            slotReference[i].startsGO.gameObject.SetActive(false);
            slotReference[i].elementIcon.gameObject.SetActive(false);
            slotReference[i].levelIcon.gameObject.SetActive(false);
        }

        for (int i = 0; i < warriorSprites.Length; i++)
        {
            warriorSprites[i].sprite2D = null;
        }
    }

    public void SetBackGroundTexture()
    {
        int wordStage = (int)SwitchWorld.instance.worldStage;
        Texture texture = null;
        // Same world mapping as SetZoneAndWorld: 0 forest, 1 desert, any other value tundra.
        if (wordStage == 0)
        {
            texture = bgForest;
        }
        else if (wordStage == 1)
        {
            texture = bgDesert;
        }
        else 
        {
            texture = bgTundra;
        }

        // Every moving background layer gets the same texture.
        for (int i = 0; i < bgMoving.Count(); i++)
        {
            bgMoving[i].mainTexture = texture;
        }
    }

    public void HideSpriteWarriors()
    {
        isVisible = false;
    }

    public void ShowSpriteWarriors()
    {
        isVisible = true;
    }

    /// <summary>
    /// Fills one slot's level, element icon and stars from the unit and shows those three widgets.
    /// </summary>
    private void SetWarriorSlot(CombatDataCenter.CompanionUnit unit, int index)
    {
        slotReference[index].warriorLevelLabel.text = unit.displayLevel.ToString();
        slotReference[index].warriorElementSprite.spriteName = GetElementIcon(unit.type);
        slotReference[index].stars.RepositionStars(unit.starLevel);
        slotReference[index].startsGO.gameObject.SetActive(true);
        slotReference[index].elementIcon.gameObject.SetActive(true);
        slotReference[index].levelIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// English swaps these labels to the default bitmap font; Thai passes only the header and timer
    /// labels to the localizer; other languages are left unchanged.
    /// </summary>
    private void SetFont()
    {
        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            worldWeaknessLabel.bitmapFont = defaultfont;
            zoneLabel.bitmapFont = defaultfont;
            teamPowerLabel.bitmapFont = defaultfont;
            equipCharmsLabel.bitmapFont = defaultfont;
            attackPowerLabel.bitmapFont = defaultfont;
            heroHeaderLabel.bitmapFont = defaultfont;
            currentMapNameLabel.bitmapFont = defaultfont;
            teamNameHeader.bitmapFont = defaultfont;
            timerLabel.bitmapFont = defaultfont;
        }
        else if (Language.CurrentLanguage() == LanguageCode.TH)
        {
            BonMonoSinglaton<Nut_StringLocalize>.instance.SetFontOnLabel(teamNameHeader);
            BonMonoSinglaton<Nut_StringLocalize>.instance.SetFontOnLabel(timerLabel);
        }
    }

    public void SetSlotColor(int index, Color color, bool isAnimating)
    {
        // Animating restarts the border scale tween from its start; otherwise the tween is
        // disabled and the scale reset to one, since a disabled tween leaves the border at
        // whatever scale it had reached.
        if (isAnimating == true)
        {
            teamSettingSlotController.borderTweenScale[index].enabled = true;
            teamSettingSlotController.borderTweenScale[index].ResetToBeginning();
            teamSettingSlotController.borderTweenScale[index].PlayForward();
        }
        else
        {
            teamSettingSlotController.borderTweenScale[index].enabled = false;
            teamSettingSlotController.borderTweenScale[index].transform.localScale = Vector3.one;
        }
        border[index].color = color;
    }

    /// <summary>
    /// One bool per character of the code: "1100" gives [true, true, false, false]. An empty code
    /// gives an empty list.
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
    /// Writes each non-empty back team companion's star level, level and type into the same index
    /// of the controller's warrior UI slot; empty companions leave their slot untouched.
    /// </summary>
    public void SendingWarriorSettingTracking()
    {
        List<CombatDataCenter.CompanionUnit> allCompanions = CombatDataCenter.instance.backTeamCompanion;

        for (int i = 0; i < allCompanions.Count; i++)
        {
            int index = i;
            CombatDataCenter.CompanionUnit item = allCompanions[index];
            if (item.type != WarriorType.None)
            {
                teamSettingSlotController.warriorUISlot.SetSlot(i, WarriorUISlotProperty.SlotType.Normal, true, item.starLevel, item.displayLevel, item.type, false, true, false);
            }
        }
    }

    /// <summary>
    /// Maps a warrior type to an element icon. Ice shares water, Wind shares lightning and Poison
    /// shares stone; Healer and Shaman use special, and any type not listed falls back to fire.
    /// </summary>
    public string GetElementIcon(WarriorType type)
    {
        string toReturn = PARAM_ICON_ELEMENT_FIRE;
        if (type == WarriorType.Bomb)
        {
            toReturn = PARAM_ICON_ELEMENT_FIRE;
        }
        else if (type == WarriorType.Fire || type == WarriorType.SoulforceFire)
        {
            toReturn = PARAM_ICON_ELEMENT_FIRE;
        }
        else if (type == WarriorType.Healer)
        {
            toReturn = PARAM_ICON_ELEMENT_SPECIAL;
        }
        else if (type == WarriorType.Water || type == WarriorType.SoulforceWater)
        {
            toReturn = PARAM_ICON_ELEMENT_WATER;
        }
        else if (type == WarriorType.Ice)
        {
            toReturn = PARAM_ICON_ELEMENT_WATER;
        }
        else if (type == WarriorType.Lightning)
        {
            toReturn = PARAM_ICON_ELEMENT_LIGHTING;
        }
        else if (type == WarriorType.Poison)
        {
            toReturn = PARAM_ICON_ELEMENT_STONE;
        }
        else if (type == WarriorType.Shaman)
        {
            toReturn = PARAM_ICON_ELEMENT_SPECIAL;
        }
        else if (type == WarriorType.Stone || type == WarriorType.SoulforceEarth)
        {
            toReturn = PARAM_ICON_ELEMENT_STONE;
        }
        else if (type == WarriorType.Wind || type == WarriorType.SoulforceAir)
        {
            toReturn = PARAM_ICON_ELEMENT_LIGHTING;
        }
        return toReturn;
    }

    /// <summary>
    /// Only starts the slide: the target is -hidePositionX (left) for the master team and
    /// +hidePositionX (right) for the player's team. Update does the movement and data swap. The
    /// header, timer and both team buttons are hidden at the start of the slide.
    /// </summary>
    void ChangeTeam(bool isMasterTeam)
    {
        if(canChangeTeam == false)
        {
            return;
        }
        isChangingTeam = true;
        if (isMasterTeam == true)
        {
            currentPositionLimit = -hidePositionX;
            warriorSlotMovement = WarriorSlotMovement.left;
        }
        else
        {
            currentPositionLimit = hidePositionX;
            warriorSlotMovement = WarriorSlotMovement.right;
        }

        myTeamButton.gameObject.SetActive(false);
        timerLabel.gameObject.SetActive(false);
        masterTeamButton.gameObject.SetActive(false);
        teamNameHeader.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the header and buttons for the team now in CombatDataCenter. The master team shows the
    /// button back to the player's team and a timer that reads free or counts down. The player's
    /// team shows the master team button and hides the timer.
    /// </summary>
    void InitTeam()
    {  
        if (CombatDataCenter.instance.isUsingMasterTeam == true)
        {
            teamNameHeader.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("MASTER_TEAM_MASTER_TEAM");
            teamNameHeader.gameObject.SetActive(true);
            masterTeamButton.gameObject.SetActive(false);
            myTeamButton.gameObject.SetActive(true);
            timerLabel.gameObject.SetActive(true);

            if (_canUseMasterTeam == true)
            {
                timerLabel.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("MASTER_TEAM_HIRE_FREE");
            }
            else
            {
                timerLabel.text = GetTimeTicking();
            }
        }
        else
        {
            teamNameHeader.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("MASTER_TEAM_MY_TEAM");
            teamNameHeader.gameObject.SetActive(true);
            myTeamButton.gameObject.SetActive(false);
            masterTeamButton.gameObject.SetActive(true);
            timerLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called by Update once the row is off screen. It switches the shared team flag and rebuilds
    /// slots and hero for the new team. The row then jumps to the opposite side with a limit of 0,
    /// so the same slide direction brings it back to the centre.
    /// </summary>
    void LoadNewTeam(bool isSwitchToMaster)
    {
        if(isSwitchToMaster == true)
        {
            CombatDataCenter.instance.isUsingMasterTeam = true;
            SetWarriors();
            SetRamaController();
            teamSlotTransform.localPosition = new Vector3(hidePositionX, teamSlotTransform.localPosition.y, teamSlotTransform.localPosition.z);
            currentPositionLimit = 0f;
        }
        else
        {
            CombatDataCenter.instance.isUsingMasterTeam = false;
            SetWarriors();
            SetRamaController();
            teamSlotTransform.localPosition = new Vector3(-hidePositionX, teamSlotTransform.localPosition.y, teamSlotTransform.localPosition.z);
            currentPositionLimit = 0f;
        }
    }

    private bool CanUseMasterTeam()
    {
        return _canUseMasterTeam;
    }

    void CheckIfMasterTeamIsAvailable()
    {
        // Only sets the flag to true; in this class it is cleared only when StartButton uses the
        // master team.
        remainingTime = PlayerData.instance.GetNextMasterTeamTime() - RestAPI.Module.RestAPIController.instance.GetCurrentServerTime();
        if (remainingTime <= targetTimespan)
        {
            _canUseMasterTeam = true;
        }
    }

    public void ResetMasterTeamTimer()
    {
        int unixTimeUseForTimestamp = 0;

        // Next hire is the next midnight of the server's date, e.g. a server time of 14:30 gives
        // 00:00 of the following day; the UNIX conversion drops anything below whole seconds.
        System.DateTime serverTime = RestAPI.Module.RestAPIController.instance.GetServerTime();
        System.DateTime nextDayTimeout = new System.DateTime(serverTime.Year, serverTime.Month, serverTime.Day).AddDays(1);

        unixTimeUseForTimestamp = UNIXTimestamp.GetUNIXTimestampInt(nextDayTimeout);
        System.DateTime newDateTime = UNIXTimestamp.ConvertTimestampToDateTime(unixTimeUseForTimestamp);

        PlayerData.instance.SetNextMasterTeamTime(newDateTime);
        // Duration makes the span positive whichever way the subtraction runs, giving the time
        // left until that midnight.
        remainingTime = RestAPI.Module.RestAPIController.instance.GetCurrentServerTime() - PlayerData.instance.GetNextMasterTeamTime();
        remainingTime = remainingTime.Duration();
        PlayerData.instance.SaveDataToPlayerPref();
	}

    /// <summary>
    /// Any earlier countdown is stopped first so only one one-second timer runs. At zero it marks
    /// the master team free, refreshes the header and starts a new timer, so each later tick takes
    /// this same branch again.
    /// </summary>
    public void SimulateTimeLabel()
    {
        StopSimulateTimeLabel();
        timerObj = TimerAlarm.LazyScheduleTimer(1f, delegate ()
        {
            remainingTime = remainingTime.Subtract(oneSecondTimespan);
            if (remainingTime <= targetTimespan)
            {
                StopSimulateTimeLabel();
                _canUseMasterTeam = true;
                InitTeam();
                // Goes through the static instance rather than this object.
                instance.SimulateTimeLabel();
            }
            else
            {
                timerLabel.text = GetTimeTicking();
            }

        }, false);
    }

    private void StopSimulateTimeLabel()
    {
        if (timerObj != null)
        {
            timerObj.StopTimer();
        }
    }

    string GetTimeTicking()
    {
        // Only the hours, minutes and seconds parts are printed, e.g. 5 h 3 min 9 s gives
        // "05:03:09". Whole days are left out, so a span of exactly one day prints "00:00:00".
        return BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("MASTER_TEAM_NEXT_HIRE") + ": " + string.Format("{0:00}:{1:00}:{2:00}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
    }

	void Update()
    {
        if (isVisible == true)
        {
            UpdateSpriteAnimation();
        }

        // Sliding left moves the row 20 units per frame until x is at or below the limit. At a
        // limit of 0 the slide ends and the master team button row returns; otherwise the row is
        // off screen and LoadNewTeam swaps in the master team.
        if (warriorSlotMovement == WarriorSlotMovement.left)
        {
            if (teamSlotTransform.localPosition.x > currentPositionLimit)
            {
                teamSlotTransform.localPosition = new Vector3(teamSlotTransform.localPosition.x - step, teamSlotTransform.localPosition.y, teamSlotTransform.localPosition.z);
            }
            else
            {
                if(currentPositionLimit == 0f)
                {
                    warriorSlotMovement = WarriorSlotMovement.none;
                    myTeamButton.gameObject.SetActive(true);
                    timerLabel.gameObject.SetActive(true);
                    isChangingTeam = false;
                }
                else
                {
                    LoadNewTeam(true);
                }
            }
        }
        else if(warriorSlotMovement == WarriorSlotMovement.right)
        {
            // Mirror of the left slide, used when returning to the player's team: at a limit of 0
            // only the master team button is shown again, since InitTeam hides the timer for this
            // team.
            if (teamSlotTransform.localPosition.x < currentPositionLimit)
            {
                teamSlotTransform.localPosition = new Vector3(teamSlotTransform.localPosition.x + step, teamSlotTransform.localPosition.y, teamSlotTransform.localPosition.z);
            }
            else
            {
                if (currentPositionLimit == 0f)
                {
                    warriorSlotMovement = WarriorSlotMovement.none;
                    masterTeamButton.gameObject.SetActive(true);
                    isChangingTeam = false;
                }
                else
                {
                    LoadNewTeam(false);
                }
            }
        }
    }
}
