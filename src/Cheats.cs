/*
 * Debug popup whose buttons change the player's state directly: currency top-ups and a reset,
 * hearts, companion units, hero and player levels, forced quest completion and a forced pattern
 * difficulty. Start records the soft and hard currency totals, then wires one anonymous handler
 * per button, and each handler reaches into a game-wide singleton. The difficulty choice lives in
 * static fields, so it outlives the popup, and other code reads it through GetEnforceDificulity.
 * Instance is set in Awake and cleared in OnDestroy, so GetInstance returns a popup only while one
 * is alive.
 */
using UnityEngine;

public class Cheats : BonUI_PopupContent
{
	// -- CONSTANT
	const int PARAM_DEPTH = 90;

	// -- UI
	public NGUI_Button closeButton;
	public NGUI_Button addCoinsButton;
	public NGUI_Button addGemsButton;
	public NGUI_Button addHeartsButton;
	public NGUI_Button resetButton;
	public NGUI_Button addOneStarSoulforceButton;
	public NGUI_Button addTwoStarSoulforceButton;
	public NGUI_Button addThreeStarSoulforceButton;
	public NGUI_Button addPlayerLevelButton;
	public NGUI_Button subtractPlayerLevelButton;
	public NGUI_Button addRamaLevelButton;
	public NGUI_Button addRamaMaxLevelButton;
	public NGUI_Button subtractRamaLevelButton;
	public NGUI_Button clearQuest01;
	public NGUI_Button clearQuest02;
	public NGUI_Button clearQuest03;
	public NGUI_Button patternVeryEasy;
	public NGUI_Button patternEasy;
	public NGUI_Button patternMedium;
	public NGUI_Button patternHard;
	public NGUI_Button patternVeryHard;
	public NGUI_Button patternReset;
	public NGUI_Button addWarriors;
	public NGUI_Button addReviveFeather;
	public NGUI_Button resetMasterTeam;

	// -- BUFFER
	int baseCoins;
	int baseGems;

	/// <summary>
	/// Static, so the forced difficulty survives the popup being closed and destroyed; while false,
	/// callers get their own default back.
	/// </summary>
	static bool isEnforcePattern = false;
	/// <summary>
	/// Read only while isEnforcePattern is true; patternReset clears the flag but leaves this value
	/// unchanged.
	/// </summary>
	static BitmapPatternLoader.PatternDificulity enforceDificulity;

	// -- PROPERTIES
	static Cheats Instance = null;

	/// <summary>
	/// Returns null whenever no popup is alive, because OnDestroy clears the reference; callers
	/// must check before use.
	/// </summary>
	public static Cheats GetInstance()
	{
		return Instance;
	}

	void OnDestroy()
	{
		// Clearing the static reference keeps GetInstance from handing out a destroyed popup.
		Instance = null;
	}

	/// <summary>
	/// Returns the forced choice when one is set, otherwise the caller's value unchanged. Example:
	/// after patternHard, passing E yields H; after patternReset, passing E yields E again.
	/// </summary>
	public static BitmapPatternLoader.PatternDificulity GetEnforceDificulity(BitmapPatternLoader.PatternDificulity defaultDificulity)
	{
		BitmapPatternLoader.PatternDificulity forceDificulity = BitmapPatternLoader.PatternDificulity.None;

		if (isEnforcePattern)
		{
			forceDificulity = enforceDificulity;

		} else
		{
			forceDificulity = defaultDificulity;
		}

		return forceDificulity;
	}

	// -------------------
	// -- STANDARD --
	// -------------------

	void Awake()
	{
		// Set in Awake, before Start wires the buttons, so GetInstance works as soon as the popup
		// exists.
		Instance = this;
	}

	// --------------------
	// -- GENERAL --
	// --------------------

	public static void Show()
	{
		// Opens the popup at PARAM_DEPTH with a vertical-move transition; the cast throws if the
		// returned content is not a Cheats.
		Cheats _cheats = (Cheats)BonUI_PopupContent.Show(PARAM_DEPTH, 9, "Cheats", true, TransitionType.VerticalMove, null);
	}

	public static void Hide()
	{
		// Uses the same PARAM_DEPTH as Show, with no transition.
		BonUI_PopupContent.Hide(PARAM_DEPTH, false, TransitionType.None, null);
	}

	void Start()
	{
		// Captured once when the popup starts, so the reset button aims at the totals held when
		// the popup opened, not at any fixed starting amount.
		baseCoins = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].cash;
		baseGems = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["HardCash"].cash;

		// Assigned with = rather than +=, so this replaces any handler already on the close
		// button; every other button appends its handler.
		closeButton.buttonClickedDelegate = delegate() 
		{ 
			Cheats.Hide();
		};

		addCoinsButton.buttonClickedDelegate += delegate() 
		{ 
			BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].Topup(10000);	
		};

		addGemsButton.buttonClickedDelegate += delegate() 
		{ 
			BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["HardCash"].Topup(50);	
		};

		resetButton.buttonClickedDelegate += delegate() 
		{ 
			// SetCashInitial receives the Start snapshot for both currencies, so the reset target
			// is the pair of totals recorded when the popup opened.
			BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["SoftCash"].SetCashInitial(baseCoins);
			BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["HardCash"].SetCashInitial(baseGems);
		};

		addHeartsButton.buttonClickedDelegate += delegate()
		{
			// Does nothing when no HeartController exists; otherwise it adds 15 hearts and redraws
			// the bar so the change shows at once.
			if(HeartController.instance != null)
			{
				HeartController.instance.AddHeart(15);
				HeartController.instance.UpdateHeartBar();
			}
		};

		// Adds one unit of each of the four soulforce elements at level 9; the two- and three-star
		// buttons below repeat this at levels 19 and 29. The save comes after all four adds, so
		// one write covers the batch.
		addOneStarSoulforceButton.buttonClickedDelegate += delegate()
		{
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceAir, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceEarth, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceFire, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceWater, level = 9});
			CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
		};

		addTwoStarSoulforceButton.buttonClickedDelegate += delegate()
		{
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceAir, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceEarth, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceFire, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceWater, level = 19});
			CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
		};

		addThreeStarSoulforceButton.buttonClickedDelegate += delegate()
		{
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceAir, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceEarth, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceFire, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add(new CombatDataCenter.CompanionUnit(){ type = WarriorType.SoulforceWater, level = 29});
			CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
		};

		addRamaLevelButton.buttonClickedDelegate += delegate()
		{
			// The hero level buttons act on whichever hero HeroData currently holds as
			// CurrentHero.
			HeroData.instance.CurrentHero.AddLevel();
		};

		addRamaMaxLevelButton.buttonClickedDelegate += delegate()
		{
			HeroData.instance.CurrentHero.AddMaxLevel();
		};


		subtractRamaLevelButton.buttonClickedDelegate += delegate()
		{
			HeroData.instance.CurrentHero.SubtractLevel();
		};

		// Each player-level change is followed by an XP bar refresh, so the HUD matches the new
		// level.
		addPlayerLevelButton.buttonClickedDelegate += delegate()
		{
			BonSinglatonTemplate<PlayerData>.instance.playerXpData.AddLevel();
			XPBarManager.instance.Refresh();
		};

		subtractPlayerLevelButton.buttonClickedDelegate += delegate()
		{
			BonSinglatonTemplate<PlayerData>.instance.playerXpData.SubtractLevel();
			XPBarManager.instance.Refresh();
		};

		clearQuest01.buttonClickedDelegate += delegate()
		{
			// Each quest button force-clears one term (Short, Medium or Long), then calls
			// CheckNotification(true) so quest notifications are re-evaluated against the cleared
			// state.
			QuestManager.instance.ForceClearQuest(QuestManager.QuestTerm.Short);
			QuestManager.instance.CheckNotification(true);

		};

		clearQuest02.buttonClickedDelegate += delegate()
		{
			QuestManager.instance.ForceClearQuest(QuestManager.QuestTerm.Medium);
			QuestManager.instance.CheckNotification(true);

		};

		clearQuest03.buttonClickedDelegate += delegate()
		{
			QuestManager.instance.ForceClearQuest(QuestManager.QuestTerm.Long);
			QuestManager.instance.CheckNotification(true);

		};



		// Each pattern button sets the flag and one difficulty; the last button clicked wins
		// because each one overwrites enforceDificulity.
		patternVeryEasy.buttonClickedDelegate += delegate()
		{
			isEnforcePattern = true;
			enforceDificulity = BitmapPatternLoader.PatternDificulity.VE;
		};

		patternEasy.buttonClickedDelegate += delegate()
		{
			isEnforcePattern = true;
			enforceDificulity = BitmapPatternLoader.PatternDificulity.E;
		};

		patternMedium.buttonClickedDelegate += delegate()
		{
			isEnforcePattern = true;
			enforceDificulity = BitmapPatternLoader.PatternDificulity.M;
		};

		patternHard.buttonClickedDelegate += delegate()
		{
			isEnforcePattern = true;
			enforceDificulity = BitmapPatternLoader.PatternDificulity.H;
		};

		patternVeryHard.buttonClickedDelegate += delegate()
		{
			isEnforcePattern = true;
			enforceDificulity = BitmapPatternLoader.PatternDificulity.VH;
		};

		patternReset.buttonClickedDelegate += delegate()
		{
			// Turns forcing off, so GetEnforceDificulity returns each caller's default from then
			// on.
			isEnforcePattern = false;
		};

		addWarriors.buttonClickedDelegate += delegate()
		{
			// Adds 24 companions: the eight warrior types at level 9, then again at 19 and at 29.
			// The Stone entries use the two-argument constructor instead of the initializer. A
			// single save follows all 24 adds.
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit( 9, WarriorType.Stone));
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Poison, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Bomb, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Ice, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Lightning, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Wind, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Fire, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Water, level = 9});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(19, WarriorType.Stone));
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Poison, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Bomb, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Ice, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Lightning, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Wind, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Fire, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Water, level = 19});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(29, WarriorType.Stone));
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Poison, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Bomb, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Ice, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Lightning, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Wind, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Fire, level = 29});
			CombatDataCenter.instance.storedCompanionList.Add( new CombatDataCenter.CompanionUnit(){ type = WarriorType.Water, level = 29});
			CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
		};

		addReviveFeather.buttonClickedDelegate += delegate()
		{
			// The purse key here contains a space and must match the purse's entry exactly.
			BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["Revive Feathers"].Topup(1);
		};

		resetMasterTeam.buttonClickedDelegate += delegate()
		{
			BonSinglatonTemplate<PlayerData>.instance.ResetNextMasterTeamBonusTime();
		};


	}
}
