/*
 * Runs the warrior summoning popup, where the player pays gold (SoftCash) or gems (HardCash) for
 * one or several warriors. Show opens it, starts the free-summon countdown and starts the rotating
 * warrior preview. The isSummonByGold setter rewrites the labels and prices, and its backing flag
 * is static, so the chosen currency outlives each popup object. The summon buttons lead to
 * CheckIfCashEnoughAndSpend. That method checks roster space and then funds, rolls the warriors
 * and uploads the new state. Only in the upload callback does it spend the currency and play the
 * result through SummonWarriors. UIHistoryStack entries reopen the popup after the result or
 * expansion screens close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Flurry;
using RestAPI.Module;
using Tutorial;
using UnityEngine;

public class SummonWarriorPopup : BonUI_PopupContent
{
    /// <summary>
    /// Layer depth passed to both Show and Hide; Hide only closes this popup if it gets the same
    /// value.
    /// </summary>
    private const int DEPTH_POPUP = 20;
    /// <summary>
    /// Assigned by Show before CheckFreeSummoningTime runs, because that method calls
    /// SimulateTimeLabel through this field; the static Hide clears it.
    /// </summary>
    public static SummonWarriorPopup instance;
    public NGUI_Button backButton;

    /// <summary>
    /// Slot 0 shows the rotating warrior texture; slot 1 is only ever switched off in this file.
    /// </summary>
    public NGUI_Node[] imageViews;
    /// <summary>
    /// Cycled in order by DisplayImage and ChangeImageView; entries 3 and 5 are skipped while the
    /// shaman or the healer is locked.
    /// </summary>
    public Texture[] warriorDemos;

    public UILabel summonTypeLabel;
    public UILabel summonTypeDescLabel;

    public Transform glowerTransform;
    public Transform freeSummonTransform;
    public UILabel freeSummonTimeLabel;

    public NGUI_Button[] summonButtons;
    public UISprite[] summonButtonSprites;
    public UILabel[] summonButtonPriceLabels;

    public NGUI_Button goldSummonButton;
    public NGUI_Button gemSummonButton;
    public NGUI_Button seePercentButton;
    public NGUI_Button manualSummon;

    private bool isGoldStage;
    /// <summary>
    /// Written only by SetupFreeSummon; when true, a single gold summon is priced at zero in
    /// CheckIfCashEnoughAndSpend.
    /// </summary>
    private bool isFreeSummon;
    /// <summary>
    /// Step the local countdown subtracts on each one-second tick.
    /// </summary>
    private readonly TimeSpan oneSecondTimespan = new TimeSpan(0, 0, 0, 1);
    /// <summary>
    /// Zero threshold: a remaining time at or below it means the free summon is due.
    /// </summary>
    private readonly TimeSpan targetTimespan = new TimeSpan(0, 0, 0, 0);

    /// <summary>
    /// Static so the currency choice survives the popup being destroyed and shown again;
    /// SummonOneWarrior reads it through GetIsSummonByGold.
    /// </summary>
    private static bool mIsSummonByGold = true;
    /// <summary>
    /// Remembered tab, set by the gold and gem buttons and by Start; the summon flows read it to
    /// restore isSummonByGold after the result screens.
    /// </summary>
    public SummonStage summonStage = SummonStage.None;

    private TimerObj timerObj;
    /// <summary>
    /// Computed once from server time in CheckFreeSummoningTime, then lowered locally each second
    /// rather than read again from the server.
    /// </summary>
    private TimeSpan remainingTime;
    public enum SummonStage
    {
        None,
        GoldStage,
        GemStage
    }

    public static SummonWarriorPopup Show()
    {
        instance = (SummonWarriorPopup)Show(DEPTH_POPUP, 6, "Summoning Warrior Popup");
        instance.CheckFreeSummoningTime();
        HeartBarContent.Hide();
        // Restarts the preview loop each time the popup opens.
        instance.InitImageDisplay();

        // Hidden here and shown again by the static Hide, so the two must stay paired.
        if (TeamPreviewPopup.instance != null)
        {
            TeamPreviewPopup.instance.HideSpriteWarriors();
        }
        return instance;
    }


    void OnDestroy()
    {
        warriorDemos = null;
    }

    public static bool GetIsSummonByGold()
    {
        return mIsSummonByGold;
    }

    /// <summary>
    /// The setter does more than store the flag: it redraws the whole panel for the chosen
    /// currency, so assigning the current value again is how callers refresh the labels. Index 0 of
    /// goldCost and gemCost is the single-summon price and index 1 the multi-summon price, the same
    /// order the summon buttons use.
    /// </summary>
    public bool isSummonByGold
    {
        get { return mIsSummonByGold; }
        set
        {
            mIsSummonByGold = value;
            if (mIsSummonByGold)
            {
                var goldStage = SummoningDataLoader.Instance().dataSummon.goldCost[0];
                var goldStageMulti = SummoningDataLoader.Instance().dataSummon.goldCost[1];

                // The glow marks a free summon, which only exists in gold mode.
                glowerTransform.gameObject.SetActive(isFreeSummon);

                summonTypeLabel.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("SummonMenu_GoldSummon", string.Empty, false, summonTypeLabel);
                // The localized text holds a literal backslash-n, which is turned into a real line
                // break here.
                summonTypeDescLabel.text =
                        BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("SummonMenu_Description_Detail_Gold", string.Empty, false, summonTypeDescLabel).
                        Replace(@"\n", "\n");

                summonButtonSprites[0].spriteName = "Shop_win0_6";
                summonButtonSprites[1].spriteName = summonButtonSprites[0].spriteName;


                // Only the single-summon button can be free, so only label 0 can show the free
                // text.
                summonButtonPriceLabels[0].text = isFreeSummon ? BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("SummonMenu_FreeSummon", string.Empty, false, null) : goldStage.ToString();
                summonButtonPriceLabels[1].text = goldStageMulti.ToString();

                summonButtonSprites[0].transform.GetComponent<AdjustSpriteDimensionByScale>().Execute();
                summonButtonSprites[1].transform.GetComponent<AdjustSpriteDimensionByScale>().Execute();
            }
            else
            {
                var gemStage = SummoningDataLoader.Instance().dataSummon.gemCost[0];
                var gemStageMulti = SummoningDataLoader.Instance().dataSummon.gemCost[1];

                // Gem summons are never free, so the glow is always off.
                glowerTransform.gameObject.SetActive(false);

                summonTypeLabel.text = BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("SummonMenu_GemSummon", string.Empty, false, summonTypeLabel);
                summonTypeDescLabel.text =
                        BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("SummonMenu_Description_Detail_Gem", string.Empty, false, summonTypeDescLabel).
                        Replace(@"\n", "\n");

                summonButtonSprites[0].spriteName = "Shop_win0_4";
                summonButtonSprites[1].spriteName = summonButtonSprites[0].spriteName;

                summonButtonPriceLabels[0].text = gemStage.ToString();
                summonButtonPriceLabels[1].text = gemStageMulti.ToString();

                summonButtonSprites[0].transform.GetComponent<AdjustSpriteDimensionByScale>().Execute();
                summonButtonSprites[1].transform.GetComponent<AdjustSpriteDimensionByScale>().Execute();
            }
        }
    }

    void InitImageDisplay()
    {
        // Stopping by name first keeps a second Show from running two loops that would each
        // advance imageIndex.
        StopCoroutine("DisplayImage");
        StartCoroutine("DisplayImage");
    }

    /// <summary>
    /// Returns whether a free summon is available now. During the tutorial it always returns false
    /// and hides the timer and the glow without changing isFreeSummon. For example, with the next
    /// free time at 12:00:00 and server time 11:59:30, remainingTime is 30 s, which is above zero,
    /// so the countdown starts.
    /// </summary>
    public bool CheckFreeSummoningTime()
    {
        bool isFree = false;
        if (!TutorialModuleManager.isEndTutorial)
        {
            freeSummonTransform.gameObject.SetActive(isFree);
            glowerTransform.gameObject.SetActive(isFree);
            return isFree;
        }

        // The result is negative once the free time has passed; the <= test also covers an exact
        // match.
        remainingTime = PlayerData.instance.GetNextFreeSummonTime() - RestAPIController.instance.GetCurrentServerTime();

        if (remainingTime <= targetTimespan)
        {
            isFree = true;
            SetupFreeSummon(isFree);
        }
        else
        {
            isFree = false;
            SetupFreeSummon(isFree);
            instance.SimulateTimeLabel();
        }

        return isFree;
    }

    /// <summary>
    /// The timer panel is shown only while the summon is not free, and the glow only while it is.
    /// The price label is rewritten only in gold mode, because the gem price never changes.
    /// </summary>
    void SetupFreeSummon(bool isFree)
    {
        isFreeSummon = isFree;

        freeSummonTransform.gameObject.SetActive(!isFree);
        glowerTransform.gameObject.SetActive(isFree);
        if (isSummonByGold)
        {
            summonButtonPriceLabels[0].text = isFree ? BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("SummonMenu_FreeSummon", string.Empty, false, null) : SummoningDataLoader.Instance().dataSummon.goldCost[0].ToString();
        }
    }

    /// <summary>
    /// Uses the Hours component (0–23), not TotalHours, so a remaining time of 1 day 2 h shows
    /// "2h". 1:05:09 shows as "1h 5m 9s" after the localized prefix.
    /// </summary>
    string GetTimeTicking()
    {
        return BonMonoSinglaton<Nut_StringLocalize>.instance.GetString("SummonMenu_FreeSummon_Time", string.Empty, false, null) + " " + remainingTime.Hours + "h " + remainingTime.Minutes + "m " + remainingTime.Seconds + "s";
    }

    /// <summary>
    /// Stops any earlier timer so only one ticks, draws the label at once, then subtracts a second
    /// on each tick. When the countdown reaches zero it switches to free mode and stops. The local
    /// countdown can drift from server time until CheckFreeSummoningTime runs again.
    /// </summary>
    public void SimulateTimeLabel()
    {
        StopSimulateTimeLabel();
        freeSummonTimeLabel.text = GetTimeTicking();

        timerObj = TimerAlarm.LazyScheduleTimer(1f, delegate
        {
            remainingTime = remainingTime.Subtract(oneSecondTimespan);
            if (remainingTime <= targetTimespan)
            {
                SetupFreeSummon(true);
                StopSimulateTimeLabel();
            }
            else
            {
                freeSummonTimeLabel.text = GetTimeTicking();
            }
        });
    }

    /// <summary>
    /// Called before each restart and from OnHide, so the tick closure stops updating labels once
    /// the popup is hidden.
    /// </summary>
    private void StopSimulateTimeLabel()
    {
        if (timerObj != null)
        {
            timerObj.StopTimer();
        }
    }
    /// <summary>
    /// Shared by DisplayImage, ChangeImageView and SimulateSummoningImage. InitImageDisplay does
    /// not reset it; only StopSimulateSummoningImage does.
    /// </summary>
    int imageIndex = 0;

    /// <summary>
    /// Timer-driven version of the preview: it shows the current image at full alpha, fades to the
    /// next one after 1.5 s, and then again every 3 s.
    /// </summary>
    void SimulateSummoningImage()
    {
        StopSimulateSummoningImage();
        imageViews[1].gameObject.SetActive(false);
        imageViews[0].uiTexture.mainTexture = warriorDemos[imageIndex];
        imageViews[0].alphaAction.node.Alpha = 1;
        // Keeps finishEasingDelegate after the fade-out, because ChangeImageView depends on it
        // firing; ChangeImageView clears it itself.
        imageViews[0].alphaAction.isClearDelegateAfterFinish = false;

        imageTimerObj2 = TimerAlarm.LazyTimer(1.5f, delegate
        {
            ChangeImageView();

            imageTimerObj = TimerAlarm.LazyScheduleTimer(3f, delegate
            {
                ChangeImageView();
            });
        });
    }

    /// <summary>
    /// Each pass fades out in 10 steps of 0.04 s (about 0.4 s), swaps the texture, fades in the
    /// same way and holds for 1.5 s, so each image lasts about 2.3 s.
    /// </summary>
    IEnumerator DisplayImage()
    {
        imageViews[1].gameObject.SetActive(false);

        imageViews[0].uiTexture.alpha = 1f;
        while (true)
        {
            for (int i = 0; i < 10; ++i)
            {
                imageViews[0].uiTexture.alpha -= 1f / 10;
                yield return new WaitForSeconds(0.04f);
            }
            // Ten steps of 0.1 in float may not land exactly on 0, so the value is pinned here and
            // set to 1 after the fade-in.
            imageViews[0].uiTexture.alpha = 0;
            ++imageIndex;
            // The checks run in order, so a skip never cascades. With both warriors locked, 2 goes
            // to 4 and 4 goes to 6; with only the healer locked, 4 goes to 6.
            if (imageIndex == 3 && Nut_WarriorUnlockController.isShamanUnlock==false)
            {
                imageIndex += 1;
            }
            if (imageIndex == 5 && Nut_WarriorUnlockController.isHealerUnlock==false)
            {
                imageIndex += 1;
            }
            // Wraps to the first image, which is never skipped.
            if (imageIndex >= warriorDemos.Length)
            {
                imageIndex = 0;
            }
            imageViews[0].uiTexture.mainTexture = warriorDemos[imageIndex];

            for (int i = 0; i < 10; ++i)
            {
                imageViews[0].uiTexture.alpha += 1f / 10;
                yield return new WaitForSeconds(0.04f);
            }
            imageViews[0].uiTexture.alpha = 1;
            yield return new WaitForSeconds(1.5f);
        }
    }
    

    /// <summary>
    /// Fades out over 0.4 s, then the finish delegate advances the index with the same skip rules,
    /// swaps the texture and fades in. The delegate is cleared afterwards so the end of the fade-in
    /// does not advance the index again.
    /// </summary>
    void ChangeImageView()
    {
        imageViews[0].alphaAction.Easing(1, 0, 0.4f, EasingType.LinearTween);
        imageViews[0].alphaAction.finishEasingDelegate = delegate
        {

            ++imageIndex;
            if (imageIndex == 3 && Nut_WarriorUnlockController.isShamanUnlock == false)
            {
                ++imageIndex;
            }
            if (imageIndex == 5 && Nut_WarriorUnlockController.isHealerUnlock == false)
            {
                ++imageIndex;
            }
            if (imageIndex >= warriorDemos.Length)
            {
                imageIndex = 0;
            }
            imageViews[0].uiTexture.mainTexture = warriorDemos[imageIndex];

            imageViews[0].alphaAction.Easing(0, 1, 0.4f, EasingType.LinearTween);
            imageViews[0].alphaAction.finishEasingDelegate = null;
        };
    }

    /// <summary>
    /// Stops both preview timers and rewinds to the first image.
    /// </summary>
    void StopSimulateSummoningImage()
    {
        if (imageTimerObj != null)
        {
            imageTimerObj.StopTimer();
        }
        if (imageTimerObj2 != null)
        {
            imageTimerObj2.StopTimer();
        }
        imageIndex = 0;
    }


    private TimerObj imageTimerObj;
    private TimerObj imageTimerObj2;

    /// <summary>
    /// Set in Awake to the newest popup object and not cleared by Hide; the controller property
    /// opens a popup only when none has been created.
    /// </summary>
    private static SummonWarriorPopup mController;
    public static SummonWarriorPopup controller
    {
        get
        {
            if (mController == null)
            {
                mController = Show();
            }
            return mController;
        }
    }

    private void InitializeLabels()
    {

    }

    /// <summary>
    /// Replaces the base static Hide. It restores the team preview sprites, closes the layer and
    /// clears instance. The summon flows call Hide(DEPTH_POPUP, false) instead, which leaves both
    /// untouched.
    /// </summary>
    public static new void Hide()
    {
        if (TeamPreviewPopup.instance != null)
        {
            TeamPreviewPopup.instance.ShowSpriteWarriors();
        }
        Hide(DEPTH_POPUP);
        instance = null;
    }

    /// <summary>
    /// After a white flash, a single summon goes to the warrior card. A multi summon pushes a
    /// history entry that reopens the popup on the remembered tab, shows SummonAnimContent and
    /// closes this popup.
    /// </summary>
    void SummonWarriors(int amount)
    {
        FadeScreenUIContent.Show(95).Flash(Color.white, 0.25f, delegate
        {
            if (amount == 1)
            {
                MapSceneSoundController.instance.PlayFanfare("summon");
                SummonOneWarrior();
                // Syncs the static flag with the remembered tab; SummonOneWarrior's history entry
                // reads that flag when it is popped.
                if (summonStage == SummonStage.GoldStage)
                {
                    isSummonByGold = true;
                }else {
                    isSummonByGold = false;
                }
            }
            else
            {
                BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate
                {
                    // Setting isSummonByGold after Show updates the static flag that the reopened
                    // popup uses.
                    Show();
                    if (summonStage == SummonStage.GoldStage)
                    {
                        isSummonByGold = true;
                    }
                    else
                    {
                        isSummonByGold = false;
                    }
                    SummonAnimContent.Hide();
                });
                MapSceneSoundController.instance.PlayFanfare("summon");
                SummonAnimContent.Show(amount);
                Hide(DEPTH_POPUP, false);
            }
        });
    }

    /// <summary>
    /// Same flow as the amount overload, but with warriors already rolled.
    /// CheckIfCashEnoughAndSpend calls it after a successful upload, and units.Length decides
    /// between the card and the animation.
    /// </summary>
    void SummonWarriors(CombatDataCenter.CompanionUnit[] units)
    {
        FadeScreenUIContent.Show(95).Flash(Color.white, 0.25f, delegate
        {
            if (units.Length == 1)
            {
                MapSceneSoundController.instance.PlayFanfare("summon");
                SummonOneWarrior(units[0]);
                if (summonStage == SummonStage.GoldStage)
                {
                    isSummonByGold = true;
                }
                else
                {
                    isSummonByGold = false;
                }
            }
            else
            {
                BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate
                {
                    Show();
                    if (summonStage == SummonStage.GoldStage)
                    {
                        isSummonByGold = true;
                    }
                    else
                    {
                        isSummonByGold = false;
                    }
                    SummonAnimContent.Hide();
                });
                MapSceneSoundController.instance.PlayFanfare("summon");
                SummonAnimContent.Show(units);
                Hide(DEPTH_POPUP, false);
            }
        });
    }

    /// <summary>
    /// Rolls a warrior locally for the current currency. The history entry reads isSummonByGold
    /// only when it is popped, then waits 0.1 s before reopening the popup and restoring the flag.
    /// </summary>
    void SummonOneWarrior()
    {
        BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate
        {
            var cacheIsSummonByGold = isSummonByGold;
            TimerAlarm.LazyTimer(0.1f, delegate
            {
                Show();
                isSummonByGold = cacheIsSummonByGold;
            });
        });
        var warriorData = GetIsSummonByGold() ? SummonWarriorData.GetWarriorFromSummoningByGold() : SummonWarriorData.GetWarriorFromSummoningByGem();
        // Level is (starLevel - 1) * 10 + subLevel - 1: star 2, sub 3 gives 12, and star 1, sub 1
        // gives 0.
        var unit = new CombatDataCenter.CompanionUnit((warriorData.starLevel - 1) * 10 + warriorData.subLevel - 1, warriorData.type);
        // The warrior is stored and saved locally before the card is shown.
        CombatDataCenter.instance.storedCompanionList.Add(unit);
        CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
        WarriorContent.Show(unit, null, null, null, true);
        Hide(DEPTH_POPUP, false);
    }

    /// <summary>
    /// Same as above for a warrior that was already rolled, so nothing is rolled here.
    /// </summary>
    void SummonOneWarrior(CombatDataCenter.CompanionUnit unit)
    {
        BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate
        {
            var cacheIsSummonByGold = isSummonByGold;
            TimerAlarm.LazyTimer(0.1f, delegate
            {
                Show();
                isSummonByGold = cacheIsSummonByGold;
            });
        });

        CombatDataCenter.instance.storedCompanionList.Add(unit);
        CombatDataCenter.instance.SaveDataToGarnoviaPrefs();
        WarriorContent.Show(unit, null, null, null, true);
        Hide(DEPTH_POPUP, false);
    }

    /// <summary>
    /// Has three outcomes. With room in the roster, it checks funds, uploads and then spends. With
    /// no room but enough cash, it offers to expand the slots. With no room and too little cash, it
    /// shows the not-enough-cash popup.
    /// </summary>
    void CheckIfCashEnoughAndSpend(string cashType, int priceAmount, int summonAmount)
    {
        int neededSpace;

        // If it's free summon
        priceAmount = (isFreeSummon && summonAmount == 1 && cashType.Equals("SoftCash")) ? 0 : priceAmount;

        // neededSpace is only used when this returns false.
        if (CombatDataCenter.instance.IsAbleToAddWarriors(summonAmount, out neededSpace))
        {
            var isEnough = VirtualPurse.instance.currencyDict[cashType].CheckIfEnough(priceAmount);
            if (isEnough)
            {
                // The warriors are rolled before the upload, so the server gets exactly the units
                // that will be shown.
                var summonUnits = SummonAnimContent.GetSummonedWarriors(cashType == "SoftCash", summonAmount);
                var virtualPurseData = VirtualPurse.instance.GetPrefData();             

                // Special case for tutorial
                if (!TutorialModuleManager.isEndTutorial)
                {
                    // During the tutorial the first summoned warrior is forced to level 0.
                    summonUnits[0].level = 0;
                }
                (virtualPurseData["VirtualPurse"] as Dictionary<string, object>)[cashType] = VirtualPurse.instance.currencyDict[cashType].cash - priceAmount;

                // A free summon goes through the GetFreeSummon cloud function, which also returns
                // the next free time; paid summons use a plain upload.
                if (isFreeSummon && priceAmount == 0)
                {
                    RestAPIController.instance.CallingCloudFunctionWithUI(false, "GetFreeSummon", delegate(string jsonResult)
                        {
                            if (isFreeSummon && priceAmount == 0)
                            {
                                int timeStamp = 0;
                                // With an empty result, the next free time falls back to midnight
                                // after the server date, e.g. 18:30 on the 15th gives 00:00 on the
                                // 16th.
                                if (string.IsNullOrEmpty(jsonResult))
                                {
                                    var serverTime = RestAPIController.instance.GetServerTime();
                                    var currentDate = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day);
                                    currentDate = currentDate.AddDays(1);
                                    timeStamp = UNIXTimestamp.GetUNIXTimestampInt(currentDate);
                                }
                                else
                                {
                                    // Otherwise "result" must be an integer UNIX timestamp;
                                    // int.Parse throws on anything else.
                                    timeStamp = int.Parse(JSONObject.Parse(jsonResult).GetValue("result").ToString());
                                }
                                var freeSummonTime = UNIXTimestamp.ConvertTimestampToDateTime(timeStamp);
                                PlayerData.instance.SetNextFreeSummonTime(freeSummonTime);
                                PlayerData.instance.SaveDataToPlayerPref();
                                // With a future time this sets isFreeSummon to false and restarts
                                // the countdown.
                                CheckFreeSummoningTime();
                            }
                            // The purse is charged only after the server answers; a free summon
                            // spends 0.
                            VirtualPurse.instance.currencyDict[cashType].Spend(priceAmount);
                            SummonWarriors(summonUnits);
                        },
                        new Dictionary<string, object>
                            {
                                {"playerID", FacebookController.IsLoggedIn() ? RestAPIController.instance.GetFacebookID() : SystemInfo.deviceUniqueIdentifier},
                                {"isFacebookUser", FacebookController.IsLoggedIn() ? "Login" : "NotLogin" },
                                {"data", 
                                    Base64Encryptor.Base64Encode(Json.Serialize(RestAPIController.instance.GetLocalData(new[]
                                    {
                                        CombatDataCenter.GetPrefWarriorDataWithAddition(summonUnits),virtualPurseData,
                                        CombatDataCenter.GetPrefWarriorNumber(summonAmount)
                                    })))
                                }
                            });
                }
                else
                {
                    // The paid path uploads the same three pieces, and spends and shows the
                    // warriors only in the success callback.
                    RestAPIController.instance.UploadDataWithUI(
                        delegate
                        {
                            VirtualPurse.instance.currencyDict[cashType].Spend(priceAmount);
                            SummonWarriors(summonUnits);
                        },
                        new[]
                        {
                            CombatDataCenter.GetPrefWarriorDataWithAddition(summonUnits),virtualPurseData,
                            CombatDataCenter.GetPrefWarriorNumber(summonAmount)
                        }
                    );
                }
            }
            else
            {
                // keyID picks which currency the popup names.
                MapSceneController.ShowNotEnoughCashPopup(VirtualPurse.instance.currencyDict[cashType].keyID);
            }

            // Logged whether or not the cash was enough. Any amount other than 1 is logged as the
            // 5-warrior type.
            FlurryController.instance.LogEvent("SUMMON_CLICK_SUMMONWARRIOR",
                SummonEvent.GetParameterDictionary(cashType.Equals("SoftCash") ? (summonAmount.Equals(1) ? SummonEvent.SummonType.coin_1_warrior : SummonEvent.SummonType.coin_5_warrior)
                                                                                                            : (summonAmount.Equals(1) ? SummonEvent.SummonType.gem_1_warrior : SummonEvent.SummonType.gem_5_warrior)
                                                    , isEnough));

        }
        else if (VirtualPurse.instance.currencyDict[cashType].CheckIfEnough(priceAmount))
        {
            // Both branches show the same popup; the second argument is the inverted expandable
            // flag, false here and true in the else branch.
            if (CombatDataCenter.instance.IsWarriorSlotsExpandable(neededSpace))
            {
                // When popped, this entry hides the expansion popup after 0.1 s.
                BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate
                {
                    TimerAlarm.LazyTimer(0.1f, ExpandingSpacePopup.Hide);
                });
                ExpandingSpacePopup.Show(neededSpace,
                    !CombatDataCenter.instance.IsWarriorSlotsExpandable(neededSpace),
                    delegate
                    {
                        // Expansion costs HardCash equal to neededSpace, e.g. 3 slots cost 3.
                        var isCashEnough = VirtualPurse.instance.currencyDict["HardCash"].CheckIfEnough(neededSpace);
                        if (isCashEnough)
                        {
                            // Checked again at click time, since slot limits can change while the
                            // popup is open.
                            if (CombatDataCenter.instance.IsWarriorSlotsExpandable(neededSpace))
                            {
                                var virtualPurseData = VirtualPurse.instance.GetPrefData();
                                var slotData = CombatDataCenter.GetPrefWarriorSlot(neededSpace);

                                // Unlike the summon path, cash is spent locally before the upload,
                                // and the snapshot is overwritten with the balance after spending.
                                VirtualPurse.instance.currencyDict["HardCash"].Spend(neededSpace);
                                (virtualPurseData["VirtualPurse"] as Dictionary<string, object>)["HardCash"] =
                                    VirtualPurse.instance.currencyDict["HardCash"].cash;

                                // Slots are added only once the upload succeeds.
                                RestAPIController.instance.UploadDataWithUI(delegate { 
                                    CombatDataCenter.instance.ExpandingMoreSlots(neededSpace);
                                }, new[] { virtualPurseData, slotData });
                            }
                            else
                            {
                                ExpandingSpacePopup.Hide();
                            }
                        }
                        else
                        {
                            MapSceneController.ShowNotEnoughCashPopup(VirtualPurse.instance.currencyDict["HardCash"].keyID);
                        }
                        FlurryController.instance.LogEvent("TEAM_CLICK_EXPAND", new Dictionary<string, string>(){{"enough_money", isCashEnough.ToString()}});
                    },
                    delegate
                    {
                        // Fusion route: opens the fusion popup and pushes an entry that reopens
                        // this popup afterwards.
                        FusionPopup.Show();
                        FlurryController.instance.LogEvent("EXPAND_CLICK_FUSION");

                        BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate
                        {
                            Show();
                        });
                    },
                    delegate
                    {
                        // Closing pops the history stack.
                        BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
                    });
            }
            else
            {
                // The non-expandable case reuses the same callbacks but does not log the expand
                // event.
                BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate
                {
                    TimerAlarm.LazyTimer(0.1f, ExpandingSpacePopup.Hide);
                });
                ExpandingSpacePopup.Show(neededSpace,
                    !CombatDataCenter.instance.IsWarriorSlotsExpandable(neededSpace),
                    delegate
                    {
                        if (VirtualPurse.instance.currencyDict["HardCash"].CheckIfEnough(neededSpace))
                        {
                            if (CombatDataCenter.instance.IsWarriorSlotsExpandable(neededSpace))
                            {
                                var virtualPurseData = VirtualPurse.instance.GetPrefData();
                                var slotData = CombatDataCenter.GetPrefWarriorSlot(neededSpace);

                                VirtualPurse.instance.currencyDict["HardCash"].Spend(neededSpace);
                                (virtualPurseData["VirtualPurse"] as Dictionary<string, object>)["HardCash"] =
                                    VirtualPurse.instance.currencyDict["HardCash"].cash;

                                RestAPIController.instance.UploadDataWithUI(delegate
                                {
                                    CombatDataCenter.instance.ExpandingMoreSlots(neededSpace);
                                }, new[] { virtualPurseData, slotData });
                            }
                            else
                            {
                                ExpandingSpacePopup.Hide();
                            }
                        }
                        else
                        {
                            MapSceneController.ShowNotEnoughCashPopup(VirtualPurse.instance.currencyDict["HardCash"].keyID);
                        }
                        
                    },
                    delegate
                    {
                        FusionPopup.Show();
                        FlurryController.instance.LogEvent("EXPAND_CLICK_FUSION");

                        BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate
                        {
                            Show();
                        });
                    },
                    delegate
                    {
                        BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
                    });
            }
        }
        else
        {
            // No room and too little cash for the summon itself.
            MapSceneController.ShowNotEnoughCashPopup(VirtualPurse.instance.currencyDict[cashType].keyID);
        }
    }

    /// <summary>
    /// Wired once per popup object, from Start.
    /// </summary>
    void SetupButtonDelegate()
    {
        backButton.buttonClickedDelegate = delegate
        {
            CoinsAndCashStatusBar.Show();
            FlurryController.instance.LogEvent("SUMMON_CLICK_BACK");
            // The static Hide restores the team preview before the history pop.
            Hide();
            BonMonoSinglaton<UIHistoryStack>.instance.PopHistory();
        };

        goldSummonButton.buttonClickedDelegate = delegate
        {
            // The setter redraws the panel, and summonStage remembers the tab for the summon
            // flows.
            isSummonByGold = true;
            summonStage = SummonStage.GoldStage;
        };

        gemSummonButton.buttonClickedDelegate = delegate
        {
            isSummonByGold = false;
            summonStage = SummonStage.GemStage;
        };

        // Single summon: SoftCash in gold mode and HardCash otherwise, with the price read from
        // the loader at click time.
        summonButtons[0].buttonClickedDelegate = delegate
        {
            CheckIfCashEnoughAndSpend(
                isSummonByGold ? "SoftCash" : "HardCash",
                isSummonByGold ? SummoningDataLoader.Instance().dataSummon.goldCost[0] : SummoningDataLoader.Instance().dataSummon.gemCost[0],
                SummonWarriorData.summonAmount[0]);

            FlurryController.instance.LogEvent(summonStage.Equals(SummonStage.GoldStage) ? "SUMMON_CLICK_COINSUMMON" : "SUMMON_CLICK_GEMSUMMON");
        };

        summonButtons[1].buttonClickedDelegate = delegate
        {
            CheckIfCashEnoughAndSpend(
                isSummonByGold ? "SoftCash" : "HardCash",
                isSummonByGold ? SummoningDataLoader.Instance().dataSummon.goldCost[1] : SummoningDataLoader.Instance().dataSummon.gemCost[1],
                SummonWarriorData.summonAmount[1]);

            FlurryController.instance.LogEvent(
                summonStage.Equals(SummonStage.GoldStage) ? "SUMMON_CLICK_COINSUMMON" : "SUMMON_CLICK_GEMSUMMON");
        };

        seePercentButton.buttonClickedDelegate = delegate
        {
            // 0 requests the gold odds and 1 the gem odds.
            SummonProbabilityPopup.Show(isSummonByGold ? 0 : 1);
        };

        manualSummon.buttonClickedDelegate = delegate
        {
            SummonWarriorTestPopup.Show();
        };
    }

    private void Awake()
    {
        // The latest popup becomes the one returned by controller.
        mController = this;
        InitializeLabels();
    }

    private void Start()
    {
        SetupButtonDelegate();
        // Sets the default tab without calling the setter; Reset is what refreshes the labels.
        summonStage = SummonStage.GoldStage;
    }

    public override void Reset()
    {
        base.Reset();
        // Each reset forces gold mode and overwrites the static flag.
        isSummonByGold = true;
    }

    public override void OnHide()
    {
        base.OnHide();
        // Stops the countdown only; the preview coroutine keeps its own lifetime.
        StopSimulateTimeLabel();
    }
}
