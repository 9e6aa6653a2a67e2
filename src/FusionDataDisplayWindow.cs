/*
 * Fills the fusion info window: the warrior image, stars, level label, XP bar and stat labels. Its
 * text comes from Nut_StringLocalize keys. Awake stores the window in the static instace field for
 * other scripts to reach.
 */
using UnityEngine;

public class FusionDataDisplayWindow : MonoBehaviour {

	public NGUI_Node imageView;

	public UIWidget[] stars;

	public UILabel levelLabel;

	public XpBarUI xpBar;

	public UILabel fusionTypeLabel;

	public UILabel detailLabel;


	public UILabel statHeader;
	public UILabel statCurrentNum;
	public UILabel statFutureNum;

	public GameObject aura;
	public GameObject resultLevelBar;

	public string[] elementTypeLocalizeKeycode;
	public static FusionDataDisplayWindow instace = null;

	void Awake () {
		instace = this;
	}

	public void SetExpPercent(float percent)
	{
		xpBar.SetPercent(percent);
	}

	public void SetFusionType(bool isFusion){

		if(isFusion)
			fusionTypeLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Button_Fusion", string.Empty, false, fusionTypeLabel);
		else
			fusionTypeLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Button_Evolution", string.Empty, false, fusionTypeLabel);
	}

	public void SetStatText(WarriorType type ,string currentNum , string futureNum){

		aura.SetActive(true);
		resultLevelBar.SetActive(true);

		if(type == WarriorType.Healer){
			statHeader.text = Nut_StringLocalize.instance.GetString("FusionMenu_Revive", string.Empty, false , statHeader);
		}else if(type == WarriorType.Shaman){
			statHeader.text = Nut_StringLocalize.instance.GetString("FusionMenu_TeamBoost", string.Empty, false , statHeader);
		}else if(type == WarriorType.None){
			statHeader.text = string.Empty;
			levelLabel.text = string.Empty;
			aura.SetActive(false);
			resultLevelBar.SetActive(false);
		}else{
			statHeader.text = Nut_StringLocalize.instance.GetString("FusionMenu_AttackPower", string.Empty, false , statHeader);
		}
		statCurrentNum.text 	= currentNum;
		statFutureNum.text 		= futureNum;

		Nut_StringLocalize.instance.LocalizingText(detailLabel, GetElementTypeLocalizeKeycode(type));
	}

	/// <summary>
	/// Negative types map to the empty key. Otherwise the enum value indexes
	/// elementTypeLocalizeKeycode, so the array order must match the enum values.
	/// </summary>
	string GetElementTypeLocalizeKeycode(WarriorType _type){
		if(_type < 0){
			return "FusionMenu_Type_Empty";
		}
		
		return elementTypeLocalizeKeycode[(int)_type];
	}

	public void SetImageViewActive(bool isActive){
		imageView.gameObject.SetActive(isActive);
	}

	public void SetImageView(WarriorType type, int starLevel){
		// The key is built as, e.g., type 2 with star level 3 giving "warriorPose2e3". Missing
		// keys fall back to warriorPoseDefaultKey.
		string keyStr = "warriorPose" + ((int) type) + "e" + starLevel;

		if(WarriorContent.warriorPoseTextureDict.ContainsKey(keyStr)){
			imageView.uiTexture.mainTexture = WarriorContent.warriorPoseTextureDict[keyStr];
		}else{
			imageView.uiTexture.mainTexture = WarriorContent.warriorPoseTextureDict[WarriorContent.warriorPoseDefaultKey];
		}
	}

	public void SetStar(int amount){
		for(int i = 0 ; i < stars.Length ;i ++){
			// The first amount stars are enabled: 0 or less shows none, and the star count or more
			// shows all.
			stars[i].enabled = (i < amount);
		}
	}

	public void SetLevel(int level){
		// A negative level stands for max level and shows the max-level text instead of a number.
		if(level < 0){
			levelLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Level_Max", string.Empty, false , levelLabel);
			return;
		}
		levelLabel.text = Nut_StringLocalize.instance.GetString("FusionMenu_Level", level.ToString(), false , levelLabel);
	}
}
