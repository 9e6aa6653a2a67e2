/*
 * Shows a warrior's details popup. Show opens it at depth 90, fills the name, ability text, stats
 * and description from the companion unit, and wires the close, sell and favorite buttons from
 * optional caller handlers. SetWarriorProperty picks labels, icons and backgrounds by warrior
 * type, and handles any type whose name contains Soulforce with fusion XP values instead of combat
 * stats. SetFavoriteWarriors toggles the stored favorite flag and RefreshFavorite mirrors it,
 * hiding the sell group while a warrior is a favorite.
 */
using UnityEngine;
using System;

public class DisplayWarriorPopup : BonUI_PopupContent {
	const int DEPTH_POPUP = 90;
	const string STRING_KEY = "Display Warrior Popup";

	const string PARAM_ICON_FIRE = "ico_fire";
	const string PARAM_ICON_WATER = "ico_water";
	const string PARAM_ICON_STONE = "ico_stone";
	const string PARAM_ICON_LIGHTING = "ico_lightning";
	const string PARAM_ICON_SPECIAL = "ico_special";

	const string PARAM_ABILITY_NONE = "Ability_None";

	public GameObject sellGameObjectGroup;

	public NGUI_Button closeButton;
	public NGUI_Button okButton;
	public NGUI_Button sellButton;
	public NGUI_Button favoriteButton;

	public UILabel warriorNameLabel;
	public UILabel powerDescLabel;

	public UILabel attackPowerLabel;
	public UILabel attackDescriptionLabel;
	public UILabel descriptionLabel;
    public UILabel sellPriceLabel;

	public UILabel descriptionHeaderLabel;

	// [sprite]
	public UISprite elementSprite;

	public UILabel target;
	public UILabel atkSpeedLabel;

	public UILabel levelLabel;

	public XpBarUI xpBar;

	public NGUI_Node imageView;
	
	public Bon_UIGrid grid;

	public Transform[] stars;

	public Transform[] iconSoulFoce;
	public Transform groupSellButton;

	// [sprite]
	public UISprite iconAbility;
	public UISprite iconAttakPower;
	public UISprite bgBackTexture;

	public UISprite favoriteTexture;

	/// <summary>
	/// Each Show resets this to false; it is set true once the favorite toggle is used during that
	/// showing.
	/// </summary>
	public static bool isClickFavorite = false;

	/// <summary>
	/// storeIndex is read only when a favorite handler is passed, and must then index
	/// storedCompanionList.
	/// </summary>
	public static void Show(int storeIndex, CombatDataCenter.CompanionUnit unit, NGUI_Button.ButtonClickedDelegate sellButtonDelegate = null, NGUI_Button.ButtonClickedDelegate onCloseButtonClicked = null, NGUI_Button.ButtonClickedDelegate onFavoriteButtonClicked = null, WarriorType warriorType = WarriorType.None, bool isHideOnConfirmSell = true){
		DisplayWarriorPopup content = BonUI_PopupContent.Show(DEPTH_POPUP, 5, STRING_KEY, true, TransitionType.ScaleUp) as DisplayWarriorPopup;
		content.warriorNameLabel.text = SummonWarriorData.GetWarriorName(unit.type, unit.starLevel).ToUpper();
		content.powerDescLabel.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString(GetLabelKeyByUnitType(unit.type), string.Empty, false, content.powerDescLabel);
		content.SetWarriorProperty(unit);

		content.xpBar.SetPercent(unit.storedXPPercent);

		isClickFavorite = false;

		WarriorDescriptionLabel.GetWarriorDescriptionSetLabel(content.descriptionLabel, unit);

		// The caller's close handler runs before Hide; with none, the button only hides.
		if(onCloseButtonClicked != null){
			content.closeButton.buttonClickedDelegate = onCloseButtonClicked;
			content.closeButton.buttonClickedDelegate += Hide;
		}else
			content.closeButton.buttonClickedDelegate = Hide;
		
		// Without a sell handler the whole sell group is hidden; with one, the price comes from
		// the unit's level and type.
		if(sellButtonDelegate != null){
            content.sellPriceLabel.text = FusionManager.GetSellingCost(unit.level, unit.type).ToString();

			content.sellButton.gameObject.SetActive(true);
			content.sellButton.buttonClickedDelegate = sellButtonDelegate;
			// Passing false leaves the popup open after the sell handler runs.
			if(isHideOnConfirmSell){
				content.sellButton.buttonClickedDelegate += Hide;
			}
		}else{
			content.sellGameObjectGroup.SetActive(false);
		}

		if(onFavoriteButtonClicked != null){
			content.favoriteButton.gameObject.SetActive(true);
			content.RefreshFavorite(CombatDataCenter.instance.storedCompanionList[storeIndex].isFavorite);
			content.favoriteButton.buttonClickedDelegate = onFavoriteButtonClicked;
		}else{
			content.favoriteButton.gameObject.SetActive(false);
		}
	}
	
	public static void Hide(){
		BonUI_PopupContent.Hide(DEPTH_POPUP, true, TransitionType.None);
	}

	/// <summary>
	/// Flips the stored favorite flag for storedIndex and logs the click, then RefreshFavorite
	/// redraws the favorite sprite and sell group from the saved value.
	/// </summary>
	public void SetFavoriteWarriors(int storedIndex, bool isFromChest){
		isClickFavorite = true;

		CombatDataCenter cdc = CombatDataCenter.instance;
		if(cdc.storedCompanionList[storedIndex].isFavorite){
			cdc.SetFavorite(storedIndex, false);
			favoriteTexture.spriteName = "Favourite_DontPress";
			groupSellButton.gameObject.SetActive(false);

			Flurry.FlurryController.instance.LogEvent("WARRIORINFO_CLICK_FAVORITE_ON");
		}else{
			groupSellButton.gameObject.SetActive(true);
			favoriteTexture.spriteName = "Favourite_Press";
			cdc.SetFavorite(storedIndex, true);
			Flurry.FlurryController.instance.LogEvent("WARRIORINFO_CLICK_FAVORITE_OFF");
		}

		RefreshFavorite(cdc.storedCompanionList[storedIndex].isFavorite);
	}

	public void RefreshFavorite(bool isFavorite){
		// A favorite shows the pressed sprite and hides the sell group; a non-favorite shows the
		// plain sprite and the sell group.
		favoriteTexture.spriteName = isFavorite? "Favourite_Press":"Favourite_DontPress";
		groupSellButton.gameObject.SetActive(!isFavorite);
	}

	/// <summary>
	/// Healer and Shaman get their own keys, any of the four Soulforce types gets the fusion XP
	/// key, and every other type falls back to attack power.
	/// </summary>
	static string GetLabelKeyByUnitType(WarriorType type){
		string key = string.Empty;

		if(type == WarriorType.Healer){
			key = "DisplayWarrior_PopUp_Revive";
		}else if(type == WarriorType.Shaman){
			key = "DisplayWarrior_PopUp_Team Boost";
		}
		else if(type == WarriorType.SoulforceAir || type == WarriorType.SoulforceEarth || 
		        type == WarriorType.SoulforceFire || type == WarriorType.SoulforceWater){
			key = "SOULFORCE_FUSIONXP";
		}else{
			key = "DisplayWarrior_PopUp_AttackPower";
		}

		return key;
	}

	/// <summary>
	/// Each awakened popup replaces the static Instance, so it points to the most recent one.
	/// </summary>
	void Awake(){
		Instance = this;
	}
	
	public static DisplayWarriorPopup Instance = null;

	public void SetWarriorProperty(CombatDataCenter.CompanionUnit unit){
		Nut_StringLocalize empty = BonMonoSinglaton<Nut_StringLocalize>.instance;
		WarriorType type = unit.type;
		string _element = string.Empty;
		string iconType = string.Empty;
		string abilityType = string.Empty;
		string attackPowerKey = "DisplayWarrior_PopUp_Ground";
		string windKey = "DisplayWarrior_PopUp_Wind";

		imageView.uiTexture.mainTexture = WarriorContent.GetStandWarriorTexture(unit.type, unit.starLevel);

		// These icons show only for regular warriors and are hidden for Soulforce types.
		for(int j = 0; j < iconSoulFoce.Length; j++){
			iconSoulFoce[j].gameObject.SetActive(!type.ToString().Contains("Soulforce"));
		}


		// Star j is shown when j is below starLevel; a 3-star unit with five star slots shows
		// stars 0 to 2.
		for(int j = 0; j < stars.Length; j++){
			stars[j].gameObject.SetActive(j < unit.starLevel);
		}

		// Regular warriors read attack power and speed for their type and level from GameStats.
		// The branch below then sets the element icon, the ability icon and the target text.
		if(!type.ToString().Contains("Soulforce")){	// All now warriors
			GameStats.WarriorStatus status = GameStats.GetWarriorData(unit.type, unit.level);
			attackPowerLabel.text = status.attackPower.ToString();
			atkSpeedLabel.text = status.attackSpeed.ToString();
			atkSpeedLabel.text = GameStats.GetWarriorData(unit.type, unit.level).attackSpeed.ToString();

			empty.LocalizingText(descriptionHeaderLabel, "DisplayWarrior_PopUp_SpecialAbility");
			empty.LocalizingText(attackDescriptionLabel, "DisplayWarrior_PopUp_AttackPower");

			iconAttakPower.spriteName = "Info_Icon_Atk";
			_element = "Info_BG";
                
			// Bomb, Fire, Lightning and Wind overwrite the localized target with a combined
			// ground/wind text built from both keys.
			if (type == WarriorType.Bomb) {
				iconType = PARAM_ICON_FIRE;
				abilityType = "Ability_Bomb";
				empty.LocalizingText(target, attackPowerKey);
				target.text = (empty.GetString(attackPowerKey)) + "/" + (empty.GetString(windKey));
			} else if (type == WarriorType.Fire) {
				iconType = PARAM_ICON_FIRE;
				abilityType = PARAM_ABILITY_NONE;
				empty.LocalizingText(target, attackPowerKey);
				target.text = (empty.GetString(attackPowerKey)) + "/" + (empty.GetString(windKey));
			} else if (type == WarriorType.Healer) {
				// Healer and Shaman show their buff multiplier as a percentage instead, such as
				// 1.25 shown as 125, and a dash for attack speed.
				attackPowerLabel.text = (status.GetBuffMultiplier() * 100f).ToString();
				iconType = PARAM_ICON_SPECIAL;
				abilityType = "Ability_Revive";
				empty.LocalizingText(target, attackPowerKey);
				atkSpeedLabel.text = "-";
			} else if (type == WarriorType.Ice) {
				iconType = PARAM_ICON_WATER;
				abilityType = "Ability_Slow";
				empty.LocalizingText(target, attackPowerKey);
			} else if (type == WarriorType.Lightning) {
				iconType = PARAM_ICON_LIGHTING;
				abilityType = "Ability_lighting";
				empty.LocalizingText(target, attackPowerKey);
				target.text = empty.GetString(attackPowerKey) + "/" + empty.GetString(windKey);
			} else if (type == WarriorType.Poison) {
				iconType = PARAM_ICON_STONE;
				abilityType = "Ability_Posion";
				empty.LocalizingText(target, attackPowerKey);
			} else if (type == WarriorType.Shaman) {
				attackPowerLabel.text = (status.GetBuffMultiplier() * 100f).ToString();
				iconType = PARAM_ICON_SPECIAL;
				abilityType = "Ability_PowerUp";
				empty.LocalizingText(target, attackPowerKey);    
				atkSpeedLabel.text = "-";
			} else if (type == WarriorType.Stone) {	
				iconType = PARAM_ICON_STONE;
				abilityType = PARAM_ABILITY_NONE;
				empty.LocalizingText(target, attackPowerKey);
			} else if (type == WarriorType.Water) {
				iconType = PARAM_ICON_WATER;
				abilityType = PARAM_ABILITY_NONE;
				empty.LocalizingText(target, attackPowerKey);
			} else if (type == WarriorType.Wind) {
				iconType = PARAM_ICON_LIGHTING;
				abilityType = PARAM_ABILITY_NONE;
				empty.LocalizingText(target, attackPowerKey);
				target.text = (empty.GetString(attackPowerKey)) + "/" + (empty.GetString(windKey));
			}
		}else{	//Soulforce
			// Soulforce items show fusion XP read from baseXp at level + 1, so baseXp needs at
			// least level + 2 entries; for level 0 it shows baseXp[1].
			attackPowerLabel.text = FusionDataLoader.GetInstance().soulForceDataFusion.baseXp[unit.level + 1].ToString();

			iconAttakPower.spriteName = "Icon_Fusion64";
			empty.LocalizingText(descriptionHeaderLabel, "SOULFORCE_DESCRIPTION_HEADER");
			empty.LocalizingText(attackDescriptionLabel, "SOULFORCE_FUSION_XP");

			// Each Soulforce element gets its own background and element icon, and uses the none
			// sprite for its ability icon.
			if (type == WarriorType.SoulforceFire) {
				_element = "Bg_Fire";
				iconType = PARAM_ICON_FIRE;
				abilityType = PARAM_ABILITY_NONE;
			} else if (type == WarriorType.SoulforceEarth) {
				_element = "Bg_Earth";
				iconType = PARAM_ICON_STONE;
				abilityType = PARAM_ABILITY_NONE;
			} else if (type == WarriorType.SoulforceAir) {
				_element = "Bg_Nature";
				iconType = PARAM_ICON_LIGHTING;
				abilityType = PARAM_ABILITY_NONE;
			} else if (type == WarriorType.SoulforceWater) {
				_element = "Bg_Water";
				iconType = PARAM_ICON_WATER;
				abilityType = PARAM_ABILITY_NONE;
			}
		}

		// A type matched by no branch leaves the icon and ability sprite names empty; regular
		// warriors always use the Info_BG background.
		bgBackTexture.spriteName = _element;
		levelLabel.text = string.Empty + unit.displayLevel;
		elementSprite.spriteName = iconType;
		iconAbility.spriteName = abilityType;
		// Re-lays out the grid after its labels and icons change.
		grid.Reposition();
	}

	void Destroy(){
		Instance = null;
	}
}
