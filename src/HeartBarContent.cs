/*
 * Runs the lobby's heart bar: it shows one sprite per available heart, an overflow count, a refill
 * countdown and notification badges. Awake gathers the heart sprites from the group's sorted
 * children and wires the lobby buttons. Each button first checks isActiveButton, logs a Flurry
 * event and then opens its popup. The static Show and Hide look the bar up by content name and
 * depth, then switch its GameObject on or off.
 */
using Flurry;
using System.Collections.Generic;
using UnityEngine;

public class HeartBarContent : UIContent {

    public static HeartBarContent instance;
    public Transform heartGroup;
    public Transform[] hearts;
    /// <summary>
    /// Badge sprites that ToggleNotificationSprite switches together.
    /// </summary>
    public UISprite[] notificationSprite;
    public UILabel heartAmountLabel;
    public UILabel timeLabel;
    public NGUI_Button plusHeartButton;
    public NGUI_Button mailButton;
    public NGUI_Button gearButton;
    public NGUI_Button questButton;
    public NGUI_Button inviteFBFriendButton;
    public NGUI_Button dailyBonusButton;
    /// <summary>
    /// Last heart count read by SetTimeLabel, cached from HeartController.
    /// </summary>
    int heart;
    Heart heartObject;
    [HideInInspector]
    public bool isActiveButton;

    public static HeartBarContent Show() {
        HeartBarContent content = UIContent.GetContent("HeartBar Content" , 15) as HeartBarContent;
        content.gameObject.SetActive(true);
        return content;
    }

    public static void Hide() {
        HeartBarContent content = UIContent.GetContent("HeartBar Content" , 15) as HeartBarContent;
        content.gameObject.SetActive(false);
    }

    void InitFBButton() {

    }

    void InitHearts() {
        hearts = heartGroup.GetSortedChildsTransformArray();
        for (int i = 0; i < hearts.Length; i++) {
            // Every heart starts hidden until SetHeart decides how many to show.
            hearts[i].gameObject.SetActive(false);
        }

        // Owning any "No Refill" currency hides the plus-heart button for good through
        // RemoveHeart.
        if (BonSinglatonTemplate<VirtualPurse>.instance.currencyDict.ContainsKey("No Refill")) {
            VirtualPurse.Currency currency = BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["No Refill"];
            if (currency.cash > 0) {
                RemoveHeart();
            }
        }
    }

    void InitButton() {

        plusHeartButton.buttonClickedDelegate = delegate () {
            if (!isActiveButton) {
                return;
            }

            // Won't stack a second shop over one that is already open.
            if (ShopContent.GetIsShopIsShowing()) {
                return;
            }

            FlurryController.instance.LogEvent("PARAM_MAP_CLICK_PLUS",
                new Dictionary<string, string> { { "Type", "hearts" } }
            );

            LobbyUIContent.Hide();
            ShopContent.ShowShop(CenteringShopPoint.Heart, null, null);
            // Pushes a restore step so that leaving the shop brings the lobby back.
            BonMonoSinglaton<UIHistoryStack>.instance.AddHistory(delegate () {
                LobbyUIContent.Show();
            });
        };

        gearButton.buttonClickedDelegate = delegate () {
            if (!isActiveButton) {
                return;
            }

            FlurryController.instance.LogEvent("MAP_CLICK_SETTINGS");
            SettingPopup.Show();
        };

        questButton.buttonClickedDelegate = delegate () {
            if (!isActiveButton) {
                return;
            }

            FlurryController.instance.LogEvent("MAP_CLICK_QUEST");
            QuestPopup.Show();
        };

        inviteFBFriendButton.buttonClickedDelegate = delegate () {
            if (!isActiveButton) {
                return;
            }

            FlurryController.instance.LogEvent("MAP_CLICK_SOCIAL");
            Leaderboard.LeaderboardPopup.Show();
        };

        dailyBonusButton.buttonClickedDelegate = delegate () {
            if (!isActiveButton) {
                return;
            }

            FlurryController.instance.LogEvent("MAP_CLICK_DAILYLOGIN");
            DailyBonusPopup.Show(null);
        };
    }

    /// <summary>
    /// Shows the first amount sprites and prints any excess as "+n"; with 5 sprites and amount 7,
    /// all five show and the label reads "+2". An amount of 0 or less shows none and leaves the
    /// label blank.
    /// </summary>
    public void SetHeart(int amount) {
        for (int i = 0; i < hearts.Length; i++) {
            hearts[i].gameObject.SetActive((i < amount));
        }

        if (amount > hearts.Length) {
            heartAmountLabel.text = string.Format("{0}{1}", "+", (amount - hearts.Length));
        } else {
            heartAmountLabel.text = string.Empty;
        }
    }

    public void SetTimeLabel(int min , int second) {
        // At zero time the label reads "00:00" unless hearts are already at or above the maximum,
        // in which case it is blanked because no refill is pending.
        if (second <= 0 && min <= 0) {
            timeLabel.text = "00:00";

            heart = HeartController.instance.heartObject.GetHearth(Heart.HeartType.Hearts);
            if (heart >= HeartController.instance.heartObject.maxHeartAmount) {
                timeLabel.text = string.Empty;
            }
        } else {
            // Pads each part to two digits, so 3 minutes and 7 seconds reads "03:07".
            timeLabel.text = string.Format("{0}{1}:{2}{3}" , (min < 10 ? "0" : string.Empty) , min , (second < 10 ? "0" : string.Empty) , second);
        }
    }

    public void ToggleNotificationSprite(bool flag) {
        foreach (UISprite s in notificationSprite) {
            s.enabled = flag;
        }
    }

    void Awake() {
        // Sprites and buttons are set up here so they are ready before any Start or Show call uses
        // them.
        instance = this;
        InitHearts();
        InitButton();
        InitFBButton();
    }

    public void RemoveHeart() {
        if (plusHeartButton != null) {
            plusHeartButton.gameObject.SetActive(false);
        }
    }
}
