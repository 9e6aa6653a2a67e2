/*
 * Drives one quest row in the quest popup: it shows the description, reward and progress, and
 * fires Animator triggers for completion, claiming and spawning. SetupQuestData resets the row and
 * records the reward type and amount. ClaimReward later pays that reward into the virtual purse
 * inside an upload callback. SpawnNewMission asks the open popup for the next quest for the same
 * slot index. A private flag blocks repeat claims until the row is set up again or respawned.
 */
using System;
using System.Globalization;
using UnityEngine;
using RestAPI.Module;

[RequireComponent(typeof(Animator))]
public class QuestSlotContent : GarnoviaMonoBehaviour
{
    private const string PARAM_SPRITE_NAME_COIN = "UI_win0_1";
    private const string PARAM_SPRITE_NAME_GEM = "UI_win0_6";
    private const string PARAM_SPRITE_NAME_FEATHER = "Wing_item128";
    private const string PARAM_TRIGGER_CLAIM = "Claim";
    private const string PARAM_TRIGGER_SPAWN = "Spawn";
    private const string PARAM_TRIGGER_COMPLETE = "Complete";

    public int questSlotIndex;
    public Font defaultTHFont;
    public UIFont defaultENFont;
    public UILabel buttonLabel;
    public UILabel progressLabel;
    public UILabel descriptionLabel;
    public UILabel rewardAmountLabel;
    public UISprite rewardSprite;
    public UISprite backgroundSprite;
    public UISprite buttonBackgroundSprite;
    public UISprite progressForegroundSprite;
    public UISprite progressBackgroundSprite;
    public UISprite glowSprite;
    public UIProgressBar progressBar;
    public Transform groupTransform;
    public QuestPopup questPopup;
    /// <summary>
    /// Reward amount and type are cached by SetupQuestData so ClaimReward can pay them out later.
    /// </summary>
    private int _rewardAmount;
    /// <summary>
    /// True from the first claim press until SetupQuestData or SpawnNewMission resets it.
    /// </summary>
    private bool _isAlreadyClaim;
    private Quest.QRewardType _qRewardType;
    private Transform _cacheTransform;
    private Animator _animator;

    private void Awake()
    {
        _cacheTransform = transform;
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        _isAlreadyClaim = false;
    }

    public void ClaimReward()
    {
        // The flag is set as soon as a claim starts, before the quest is cleared.
        if (_isAlreadyClaim)
        {
            return;
        }
        _isAlreadyClaim = true;

        // The quest is cleared in the manager right away, while the payout and the Claim trigger
        // happen only inside the callback given to UploadDataWithUI.
        QuestManager.instance.ClearQuest(questSlotIndex);

        #region REST log

        RestAPIController.instance.UploadDataWithUI(() =>
        {
            // Add reward
            if (_qRewardType.Equals(Quest.QRewardType.Coin))
            {
                VirtualPurse.instance.currencyDict["SoftCash"].Topup(_rewardAmount, false);
            }
            else if (_qRewardType.Equals(Quest.QRewardType.Gem))
            {
                VirtualPurse.instance.currencyDict["HardCash"].Topup(_rewardAmount, false);
            }
            else
            {
                // Any reward type other than Coin or Gem, such as Feather, is paid as Revive
                // Feathers.
                VirtualPurse.instance.currencyDict["Revive Feathers"].Topup(_rewardAmount, false);
            }

            _isAlreadyClaim = true;
            // The Claim animation starts only after the reward has been added.
            _animator.SetTrigger(PARAM_TRIGGER_CLAIM);
        });

        #endregion
    }

    public void SpawnNewMission()
    {
        _animator.SetTrigger(PARAM_TRIGGER_SPAWN);
        // This goes through the static popup instance, so the popup must be open. RefreshMission
        // then calls SetupQuestData or RemoveQuestSlot on this same slot.
        QuestPopup.instance.RefreshMission(questSlotIndex);
        _isAlreadyClaim = false;
    }

    public void RemoveQuestSlot()
    {
        // A disabled background is the signal SetupQuestData checks to turn the row back on.
        backgroundSprite.enabled = false;
        groupTransform.gameObject.SetActive(false);
    }

    public void SetupQuestData(IQuestProgress questProgress, Quest.QRewardType qRewardType, string descriptionID, int rewardAmount)
    {
        // Each time new data arrives, the row is restored to full scale and reopened for claiming.
        _cacheTransform.localScale = Vector3.one;
        _isAlreadyClaim = false;
        if (!backgroundSprite.enabled)
        {
            backgroundSprite.enabled = true;
            groupTransform.gameObject.SetActive(true);
        }

        // English uses the bitmap font, and every other language uses the true-type font.
        if (Language.CurrentLanguage().Equals(LanguageCode.EN))
        {
            descriptionLabel.bitmapFont = defaultENFont;
        }
        else
        {
            descriptionLabel.trueTypeFont = defaultTHFont;
        }

        descriptionLabel.text = Language.Get(descriptionID);
        rewardAmountLabel.text = rewardAmount.ToString(CultureInfo.InvariantCulture);

        #region Setup reward

        _rewardAmount = rewardAmount;
        _qRewardType = qRewardType;
        // A reward type outside these three cases leaves the previous sprite in place.
        switch (qRewardType)
        {
            case Quest.QRewardType.Gem:
                rewardSprite.spriteName = PARAM_SPRITE_NAME_GEM;
                break;
            case Quest.QRewardType.Coin:
                rewardSprite.spriteName = PARAM_SPRITE_NAME_COIN;
                break;
            case Quest.QRewardType.Feather:
                rewardSprite.spriteName = PARAM_SPRITE_NAME_FEATHER;
                break;

        }

        #endregion

        #region Setup progress UI

        // The row starts in progress mode; SetProgress swaps to the claim button if the quest is
        // already complete.
        progressForegroundSprite.enabled = true;
        progressBackgroundSprite.enabled = true;
        buttonLabel.enabled = false;
        buttonBackgroundSprite.enabled = false;

        #endregion
        SetProgress(questProgress);
    }

    public void SetProgress(IQuestProgress questProgress)
    {
        progressLabel.text = questProgress.GetProgressString();
        progressBar.value = questProgress.GetProgressFloat();
        progressBar.ForceUpdate();

        // A complete quest hides the progress bar and label, shows the claim button and fires
        // Complete. This happens on every call, so calling again with a complete quest fires the
        // trigger again.
        if (questProgress.IsComplete())
        {
            progressForegroundSprite.enabled = false;
            progressBackgroundSprite.enabled = false;
            buttonLabel.enabled = true;
            buttonBackgroundSprite.enabled = true;
            progressLabel.enabled = false;
            _animator.SetTrigger(PARAM_TRIGGER_COMPLETE);
        }
        else
        {
            progressLabel.enabled = true;
        }

        // The glow shows only for complete quests.
        glowSprite.enabled = (questProgress.IsComplete());
    }
}
