/*
 * Shows a popup presenting a newly received warrior: its stars, name, description, level, attack
 * and element, with the warrior image easing in and an aura easing in after it. Show opens the
 * popup at depth 90, fills the data, starts the animation and appends the caller's close handler a
 * tenth of a second later. Awake has already wired the close button to hide the popup and pop the
 * UI history. Reset shrinks both images to zero so each showing starts hidden.
 */
using UnityEngine;

public class RewardPopup : BonUI_PopupContent
{
    public static RewardPopup controller;
    #region Member
    public UILabel     headerLabel;
    public NGUI_Button closeButton;//use it to play animate warrior frame

    public NGUI_Node   rewardWarrior;
    public NGUI_Node   auraNode;
    public UILabel     rewardName;
    public UILabel     rewardDesc;
    public UILabel     rewardLevel;
    public UILabel     rewardATK;
    public NGUI_Node   rewardElement;

    public Transform starGroup;
    UISprite[]        stars;
    #endregion
    #region variable

    #endregion
    #region methods

    #region initialize function
    static int                                    rewardPanelDepth      = 90;
    bool                                        rewardScaleEasing     = true;

    //change animateWarriorData
    public static void Show(SummonWarriorData.WarriorData unit,NGUI_Button.ButtonClickedDelegate backButtonDelegate = null )
    {
        var popup = BonUI_PopupContent.Show(
                rewardPanelDepth,
                (int)Layer.LAYER_COMPANION,
                "Reward Popup",
                true
        ) as RewardPopup;

        //reward View
        TimerAlarm.LazyTimer(0.1f,()=>
        {
            // Appended after the handler set in Awake, so the hide and history pop run first, then
            // the caller's handler, then the tutorial trigger.
            popup.closeButton.buttonClickedDelegate += backButtonDelegate;
            popup.closeButton.buttonClickedDelegate += ()=>
            {
                Tutorial.TutorialModuleManager.instance.CheckTutorialTrigger(Tutorial.TutorialModuleManager.TutorialTrigger.CloseChestReward);
            };    
        },false);

        popup.UpdateRewardData(unit);


        //animation scale warrior
        popup.AnimateRewardWarrior(popup.rewardWarrior,unit);
    }

    public static void Hide()
    {
        BonUI_PopupContent.Hide(rewardPanelDepth);
    }
    #endregion

    public void AnimateRewardWarrior(NGUI_Node animateItem , SummonWarriorData.WarriorData myUnit )
    {
        // The texture always goes to rewardWarrior, whichever node is passed as animateItem.
        rewardWarrior.uiTexture.mainTexture = SetImageView(myUnit.type,myUnit.starLevel);

        // With rewardScaleEasing true the item grows from zero to full size over 0.7 s; otherwise
        // it slides up from y -205 to -99.5. Either way the finish callback starts the aura.
        if(rewardScaleEasing)
        {
            animateItem.scaleAction.finishEasingDelegate    = ()=>
            {
                FinishAnimateWarrior();
            };
            animateItem.scaleAction.Easing(new Vector3(0f,0f,0f),new Vector3(1f,1f,1f),0.7f,EasingType.EaseInOutCubic);
        }else
        {
            animateItem.moveAction.finishEasingDelegate     = ()=>
            {
                FinishAnimateWarrior();
            };
            animateItem.moveAction.Easing(new Vector3(1f,-205f,0f),new Vector3(1f,-99.5f,0f),0.7f,EasingType.EaseInOutCubic);
        }
    }

    void SetStar(int amount)
    {
        // Enables the first amount stars in sorted child order; 0 or less shows none, and a count
        // above the number of stars shows all.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = i < amount;
        }
    }

    void UpdateRewardData(SummonWarriorData.WarriorData unit)
    {
        SetStar(unit.starLevel);
        rewardName.text     = unit.name;
		rewardElement.GetComponent<UIAnchor>().enabled = true;
		
		// The description uses the warrior's internal level, while the level label shows subLevel.
		var realLevel		= new CombatDataCenter.CompanionUnit((unit.GetInternalLevel()),unit.type);

		WarriorDescriptionLabel.GetWarriorDescriptionSetLabel(rewardDesc,realLevel);
        rewardLevel.text    = Nut_StringLocalize.instance.GetString("WarriorContent_Warrior_Level",unit.subLevel.ToString(),false,rewardLevel);
        rewardATK.text      = Nut_StringLocalize.instance.GetString("WarriorContent_Warrior_AttackPower",string.Empty,false,rewardATK);
        rewardATK.text      = rewardATK.text + " : " + GetAtkWarriorData(unit.type,unit.subLevel,unit.starLevel);
		rewardElement.SpriteName = WarriorContent.ElementImageName(unit.type);
    }

    private string GetAtkWarriorData(WarriorType type ,int level , int star)
    {
        string returnValue  = string.Empty;
        // Attack is looked up at level (subLevel - 1) * starLevel; for example subLevel 3 with 2
        // stars gives level 4, and subLevel 1 gives 0.
        int realLevel       = (level - 1) * star;
        var realStat        = new CombatDataCenter.CompanionUnit(realLevel, type);
        returnValue         = GameStats.GetWarriorData(realStat.type,realStat.level).attackPower.ToString();
        // Healer and Shaman values get a percent sign.
        if(type == WarriorType.Healer || type == WarriorType.Shaman)
        {
            returnValue     += " %";
        }
        return returnValue;
    }

    void FinishAnimateWarrior()
    {
        // Replaces any earlier aura finish callback with an empty one, then grows the aura from
        // zero to full size over 0.5 s.
        auraNode.scaleAction.finishEasingDelegate = () =>
        {

        };
        //play aura animate
        auraNode.scaleAction.Easing(new Vector3(0f,0f,0f),new Vector3(1f,1f,1f),0.5f,EasingType.EaseOutQuad);
    }

    void Initialize()
    {
        controller          = this;
        // Every child of starGroup needs a UISprite, taken in the order
        // GetSortedChildsTransformArray returns, or SetStar fails on a null entry.
        stars               = new UISprite[starGroup.childCount];
        Transform[] sortedTransform       = starGroup.GetSortedChildsTransformArray();
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = sortedTransform[i].GetComponent<UISprite>();
        }
        
    }

    void SetupButtonDelegate()
    {
        closeButton.buttonClickedDelegate   = ()=>
        {
            Hide();
            UIHistoryStack.instance.PopHistory();
        };
    }

    public void SetAmount(UILabel label,int score)
    {
        label.text = "0";
        NumberRunner.isIgnoreTimeScale = true;
        // The label starts at 0 and each intermediate amount NumberRunner reports is written to
        // it.
        NumberRunner.RunNumber(gameObject,score,(_amount)=>{
            label.text = _amount.ToString();
        },()=>{

        },1,0.05f);
    }

    #endregion

    #region MonoBehavior    
    void Awake()
    {
        Initialize();
        SetupButtonDelegate();
    }
    #endregion

    #region override Method
    public override void Reset()
    {
        base.Reset();
        // Zero scale makes the next showing's easing start from hidden.
        auraNode.transform.localScale       = new Vector3(0f,0f,0f);
        rewardWarrior.transform.localScale  = new Vector3(0f,0f,0f);
        rewardDesc.text         = string.Empty;
        rewardLevel.text        = string.Empty;
        rewardATK.text          = string.Empty;
    }

    public override void OnHide()
    {
        base.OnHide();
    }
    #endregion

    #region other method
    private Texture SetImageView(WarriorType type ,int starLevel)
    {
        // The key combines the type number and star level, for example type 3 with 2 stars gives
        // "warriorPose3e2"; keys not in the dictionary fall back to the default pose.
        string key = string.Format("warriorPose{0}e{1}",(int)type,starLevel);
        if(WarriorContent.warriorPoseTextureDict.ContainsKey(key))
        {
            return WarriorContent.warriorPoseTextureDict[key];
        }

        return WarriorContent.warriorPoseTextureDict[WarriorContent.warriorPoseDefaultKey];
    }
    #endregion

}
