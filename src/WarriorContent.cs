/*
 * Shows the detail screen for one companion warrior. Show(unit, ...) fetches the shared content,
 * fills in name, pose image, element icon, stars, level, attack power and description, and wires
 * the back, sell and Facebook buttons. Pose textures come from a static dictionary loaded once
 * from Resources and shared with GetStandWarriorTexture, with a default key for unknown
 * combinations. Hide deactivates the content after a short timer but pops the UI history at once.
 * The static instance is set in Start and cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarriorContent : UIContent 
{
	public static WarriorContent instance;
	
	public UILabel nameLabel;
	public NGUI_Node imageView;
	public NGUI_Node shadow;

	private const string PARAM_ICON_FIRE = "ico_fire";
	private const string PARAM_ICON_WATER = "ico_water";
	private const string PARAM_ICON_LIGHTING = "ico_lightning";
	private const string PARAM_ICON_STONE = "ico_stone";
	private const string PARAM_ICON_SPECIAL = "ico_special";

	private const int DEPTH_POPUP = 105;
	private const string STRING_KEY = "Warrior Content";

    static Dictionary<string, Texture> mWarriorPoseTextureDict;
    public static Dictionary<string, Texture> warriorPoseTextureDict
    {
        get
        {
            // Loads every asset under UI/WarriorsPose on first access and keys it by asset name. A
            // non-texture asset is stored as null, and two assets with the same name make Add
            // throw.
            if (mWarriorPoseTextureDict == null)
            {
                Object[] objects = Resources.LoadAll("UI/WarriorsPose");
                mWarriorPoseTextureDict = new Dictionary<string, Texture>();
                for (int i = 0; i < objects.Length; i++)
                {
                    mWarriorPoseTextureDict.Add(objects[i].name, (objects[i] as Texture));

                }
            }
            return mWarriorPoseTextureDict;
        }
    }
    public static string warriorPoseDefaultKey = "warriorPose0e1";

    public static Texture GetStandWarriorTexture(WarriorType type, int starLevel)
    {
        // Keys combine the enum's integer value and the star level, so type value 3 with star
        // level 2 gives "warriorPose3e2". If the default key is missing too, the indexer throws.
        string warriorKey = string.Format("warriorPose{0}e{1}", (int)type, starLevel);
        if (warriorPoseTextureDict.ContainsKey(warriorKey))
            return warriorPoseTextureDict[warriorKey];
        return warriorPoseTextureDict[warriorPoseDefaultKey];  //특이한 키가 입력됐으면 기본이미지 반환
    }

	public Transform starGroup;
	UISprite[] stars;
	public UISprite elementImage;
	public UILabel levelLabel;
	public UILabel descLabel;
	public NGUI_Button backButton;
	public NGUI_Button fbButton;
	public NGUI_Button sellButton;
	public UILabel sellPriceLabel;
	public UILabel powerDescLabel;
	public GameObject particleObject;
	
	public UIWidget headerContainer;

	public List<NGUI_Button.ButtonClickedDelegate> backButtonDelegate_List = new List<NGUI_Button.ButtonClickedDelegate>();
	
	public static WarriorContent Show()
	{
		WarriorContent ui = GetContent(STRING_KEY, DEPTH_POPUP) as WarriorContent;
		ui.gameObject.SetActive(true);
		return ui;
	}

	public static void Hide()
	{
        // Deactivation waits 0.2 s, while the history pop below happens at once.
        TimerAlarm.LazyTimer(0.2f, () => {
            WarriorContent ui = GetContent (STRING_KEY, DEPTH_POPUP) as WarriorContent;
		    ui.Deactivate ();
        });
        BonMonoSinglaton<UIHistoryStack>.instance.PopHistory( );
	}

	public static void Show(CombatDataCenter.CompanionUnit unit, NGUI_Button.ButtonClickedDelegate backButtonDelegate = null, NGUI_Button.ButtonClickedDelegate sellButtonDelegate = null, NGUI_Button.ButtonClickedDelegate faceBookButtonDelegate = null, bool showParticle = true)
	{
		WarriorContent ui = Show();
		
		ui.nameLabel.text = SummonWarriorData.GetWarriorName(unit.type, unit.starLevel);
        ui.SetImageView(unit.type, unit.starLevel);
		ui.AnimateImageView ();
		ui.particleObject.SetActive(showParticle);
		
		ui.SetStar(unit.starLevel);
		
		ui.levelLabel.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("WarriorContent_Warrior_Level", unit.displayLevel.ToString(), false, ui.levelLabel);
		ui.powerDescLabel.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("WarriorContent_Warrior_AttackPower", string.Empty, false, ui.powerDescLabel);
		ui.powerDescLabel.text += " : " + GameStats.GetWarriorData(unit.type, unit.level).attackPower.ToString();

		ui.nameLabel.transform.SetLocalPositionX(25);
		
		ui.elementImage.spriteName = ElementImageName(unit.type);

	    // The header sizes to the name plus a fixed 73-unit margin, so the label must already hold
	    // the new name.
	    ui.headerContainer.width = ui.nameLabel.width + 73;

        WarriorDescriptionLabel.GetWarriorDescriptionSetLabel(ui.descLabel, unit);
		
		if (backButtonDelegate != null)
		{
			// Assignment replaces handlers from an earlier Show, since the same content object is
			// reused, and the later += calls then extend this fresh chain.
			ui.backButton.buttonClickedDelegate = backButtonDelegate;
		}
		else
		{
			ui.backButton.buttonClickedDelegate = Hide;
		}

        // 확률지급 소환수를 인접 소환수로 바꾸면서 튜토리얼 트리거 등장위치 변경
        ui.backButton.buttonClickedDelegate +=  () => 
		    { 
			Tutorial.TutorialModuleManager.instance.CheckTutorialTrigger(Tutorial.TutorialModuleManager.TutorialTrigger.ClickBackFromBuySummon);
		};

        // 연결된 delegate가 존재하면 추가해준다
		if (ui.backButtonDelegate_List.Count > 0)
		{
			// Queued delegates are attached once and the list is cleared, so they apply only to
			// the next Show.
			for (int i = 0; i < ui.backButtonDelegate_List.Count; i++)
			{
				ui.backButton.buttonClickedDelegate += ui.backButtonDelegate_List[i];
			}
			ui.backButtonDelegate_List.Clear();
		}
		
		// The handler is assigned, but the button is hidden at the end of Show.
		ui.fbButton.buttonClickedDelegate = faceBookButtonDelegate;
		
		if (sellButtonDelegate != null)
		{
			ui.sellPriceLabel.text = FusionManager.GetSellingCost(unit.level, unit.type).ToString();
			ui.sellButton.gameObject.SetActive(true);
			ui.sellButton.buttonClickedDelegate = sellButtonDelegate;
			// After the caller's sell handler runs, the screen closes.
			ui.sellButton.buttonClickedDelegate += Hide;
		}
		else
		{
			ui.sellPriceLabel.text = "-";
			ui.sellButton.gameObject.SetActive(false);
		}
		ui.fbButton.gameObject.SetActive(false);
	}

	public void SetStar(int amount)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			// Lights the first amount stars in cached order. An amount above the star count shows
			// all of them, and zero or less shows none.
			stars[i].enabled = i < amount;
		}
	}

    public void SetImageView(WarriorType type, int starLevel)
    {
        string warriorKey = string.Format("warriorPose{0}e{1}", (int)type, starLevel);
        if (warriorPoseTextureDict.ContainsKey(warriorKey))
            imageView.uiTexture.mainTexture = warriorPoseTextureDict[warriorKey];
        else
            imageView.uiTexture.mainTexture = warriorPoseTextureDict[warriorPoseDefaultKey];  //특이한 키가 입력됐으면 기본이미지 표시

        shadow.uiTexture.mainTexture = imageView.uiTexture.mainTexture;
    }

	public void AnimateImageView()
	{
		imageView.transform.localScale = Vector3.zero;
		// Scales the pose up from zero to full size over 0.37 s each time Show runs.
		imageView.scaleAction.Easing(Vector3.one, 0.37f, EasingType.EaseOutQuad);
	}

	public static string ElementImageName(WarriorType type)
	{
		// Types not listed below fall back to the stone icon.
		string imageName = PARAM_ICON_STONE;
	    switch (type)
		{
		case WarriorType.Rock:
		case WarriorType.Poison:
			imageName = PARAM_ICON_STONE;
			break;
		case WarriorType.Bomb:
		case WarriorType.Fire:
			imageName = PARAM_ICON_FIRE;
			break;
		case WarriorType.Lightning:
		case WarriorType.Wind:
			imageName = PARAM_ICON_LIGHTING;
			break;
		case WarriorType.Ice:
		case WarriorType.Water:
			imageName = PARAM_ICON_WATER;
			break;
		case WarriorType.Shaman:
		case WarriorType.Healer:
			imageName = PARAM_ICON_SPECIAL;
			break;
		}
		
		return imageName;
	}

	void Awake()
	{
		particleObject.SetActive(false);
		// Stars are cached in the order GetSortedChildsTransformArray returns, which decides which
		// stars SetStar lights first.
		stars = new UISprite[starGroup.childCount];
		Transform[] starTransforms = starGroup.GetSortedChildsTransformArray();
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i] = starTransforms[i].GetComponent<UISprite>();
		}
	}
	
	void Start()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
