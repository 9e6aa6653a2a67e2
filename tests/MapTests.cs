/*
 * Checks Map scene features after a guest login: status bar, gold, gem, multi and numpad test
 * summons, hero upgrade, shop, heart bar popups and the licence check on real money gems. Map
 * calls Saved with no prefs. Both put the same three login commands in front of a test's commands,
 * and Saved first writes the given prefs text to the host's preferences file so a test can start
 * from a prepared save. These helpers do not skip the tutorial, so tests that need it list
 * SkipTutorialButton themselves. Tests that run one host twice check what the next login keeps.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The Map scene jobs, driven from the program's start through the guest login.</summary>
    public class MapTests
    {
        private static string Map(params string[] commands) { return Saved(null, commands); }

        /// <summary>As Map, on a device whose save holds prefs (when given).</summary>
        private static string Saved(string prefs, params string[] commands)
        {
            using (HostRun host = new HostRun())
            {
                // The file must be written before Run. With null prefs the file is left as the
                // host made it.
                if (prefs != null) System.IO.File.WriteAllText(host.PrefsFile, prefs);
                // Three extra slots hold the two waits and the login click, and the test's
                // commands start at index 3.
                string[] all = new string[commands.Length + 3];
                all[0] = "wait 3";
                all[1] = "click GuestLoginButton";
                all[2] = "wait 15";
                commands.CopyTo(all, 3);
                return host.Run(all);
            }
        }

        [Fact]
        public void LobbyStatusBarAndMapShowAfterLogin()
        {
            // "show" is the last command, after the login sequence.
            string output = Map("show");
            Assert.Contains("scene: MapScene", output);
            Assert.Contains("CoinsAndCash Status Bar(Clone)/lvlLabel: \"1\"", output);
            Assert.Contains("amountLabels0: \"2,000\"", output);
            Assert.Contains("MapSwitch/worldNameLabel: \"Forest\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        [Fact]
        public void GoldSummonSpendsCoinsAndShowsTheWarrior()
        {
            string output = Map("click Tab0Summon", "wait 1", "click SummonOne", "wait 3");
            // A gold summon takes the coins from 2,000 to 1,000 here, in a test that does not skip
            // the tutorial.
            Assert.Contains("amountLabels0: \"1,000\"", output);
            Assert.Contains("Warrior Content(Clone)/levelLabel: \"Level 1\"", output);
        }

        [Fact]
        public void FreeSummonTakenIsNotOfferedAgainOnTheNextLoginNorAfterAPaidSummon()
        {
            using (HostRun host = new HostRun())
            {
                // The paid summon's upload carries the next free time the free summon set.
                host.Run("wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2", "click Tab0Summon", "wait 1", "click SummonOne", "wait 3",
                    "click backButton", "wait 1", "click SummonOne", "wait 3");
                // Second Run on the same host, so this is the next login, and the tutorial is not
                // skipped again.
                string output = host.Run("wait 3", "click GuestLoginButton", "wait 15", "click Tab0Summon", "wait 1");
                Assert.DoesNotContain("summonButtonPriceLabels0: \"Free Summon\"", output);
                Assert.Contains("freeSummonTimeLabel: \"Free Summon Time ", output);
            }
        }

        [Fact]
        public void FreeSummonIsOfferedAgainOnceItsTimeHasPassed()
        {
            using (HostRun host = new HostRun())
            {
                host.Run("wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2", "click Tab0Summon", "wait 1", "click SummonOne", "wait 3");
                // The next free time, in the save and on the server, moved to three hours ago.
                host.SetSavedNumber("PREF_NEXT_FREE_SUMMON", System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3 * 3600);
                string output = host.Run("wait 3", "click GuestLoginButton", "wait 15", "click Tab0Summon", "wait 1");
                Assert.Contains("summonButtonPriceLabels0: \"Free Summon\"", output);
                Assert.DoesNotContain("freeSummonTimeLabel: \"Free Summon Time ", output);
            }
        }

        [Fact]
        public void MultiSummonShowsItsWarriorsAndEachOpensItsDetails()
        {
            // The purse is a JSON string inside "strings", with 10,000 coins and 10 gems.
            string output = Saved("{\"strings\":{\"VirtualPurse\":\"{\\\"SoftCash\\\":10000,\\\"HardCash\\\":10,\\\"Hearts\\\":5,\\\"BonusHearts\\\":0}\"}}",
                "click SkipTutorialButton", "wait 2", "click Tab0Summon", "wait 1",
                "click SummonMulti", "wait 3", "click locator1/slotButton", "wait 2", "click backButton", "wait 2", "click locator5/slotButton", "wait 2");
            // 10,000 − 4,500 leaves 5,500, so the multi summon is charged 4,500 coins.
            Assert.Contains("amountLabels0: \"5,500\"", output);
            // Opens the details of the warriors in locator slots 1 and 5, going back in between.
            Assert.Contains("Summon Anim Content(Clone)/locatorGroup/WarriorUINodeTexture(Clone)/elementLabel: \"Fire\"", output);
            Assert.Contains("+ UI Root/_105 Panel/Warrior Content(Clone)/nameLabel: \"Spark\"", output);
            Assert.Contains("+ UI Root/_105 Panel/Warrior Content(Clone)/nameLabel: \"Aqua\"", output);
        }

        [Fact]
        public void TestSummonAddsAWarriorOfTheLevelsTypedOnTheNumpad()
        {
            // Types 3 into the first numpad field and 7 into the second, then summons and closes
            // the received warrior popup.
            string output = Map("click SkipTutorialButton", "wait 2", "click Tab0Summon", "wait 1", "click manualSummon", "wait 1",
                "click plusButtons0", "wait 1", "click digitButtons3", "click okButton", "wait 1", "click plusButtons1", "wait 1", "click digitButtons7",
                "click okButton", "wait 1", "click summonButton", "wait 2", "click Receive Warrior Popup(Clone)/closeButton", "wait 2");
            // The two typed numbers appear in the label in order, as "Level 3 : 7".
            Assert.Contains("Receive Warrior Popup(Clone)/levelLabel: \"Level 3 : 7\"", output);
            // The added warrior takes one of the 8 roster slots.
            Assert.Contains("Team Setting Popup(Clone)/pageAmountLabel: \"1/8\"", output);
        }

        [Fact]
        public void GemSummonWithTooFewGemsOffersTheShopAndSpendsNothing()
        {
            string output = Map("click Tab0Summon", "wait 1", "click gemSummonButton", "click SummonMulti", "wait 2");
            Assert.Contains("Not Enough Coins Popup(Clone)/descLabel", output);
            // Every gem label in the output reads "10", so the failed gem summon spent nothing.
            Assert.All(Regex.Matches(output, "amountLabels1: \"([^\"]*)\"").Cast<Match>(), m => Assert.Equal("10", m.Groups[1].Value));
            Assert.DoesNotContain("Warrior Content(Clone)", output);
        }

        [Fact]
        public void SkipTutorialThenHeroUpgradeIsSavedAndPaidInCoins()
        {
            // Starts from the save text that TitleTests.HeroAtTen provides, and upgrades the hero
            // after skipping the tutorial.
            string output = Saved(TitleTests.HeroAtTen, "click SkipTutorialButton", "wait 2", "click Tab2Hero", "wait 1", "click upgradeButton", "wait 1", "click yesButton", "wait 2");
            // The upgrade triggers a PUT to a users path.
            Assert.Contains("PUT /users/", output);
            Assert.Contains("Info Popup(Clone)/detailLabel", output);
            // The upgrade costs 1,000 of the 2,000 coins.
            Assert.Contains("_15 Panel/CoinsAndCash Status Bar(Clone)/amountLabels0: \"1,000\"", output);
        }

        [Fact]
        public void ShopSellsGoldForGemsAndCharmsForCoins()
        {
            // Buys the gold pack with gems and confirms, then buys a charm with coins.
            string output = Map("click SkipTutorialButton", "wait 2", "click Tab3Shop", "wait 2",
                "click _Slot -03/Button Currency", "wait 1", "click yesButton", "wait 2", "click _Slot -00/Button Currency", "wait 2", "show");
            // 2,000 + 1,000 from the gold pack gives 3,000, and the charm then costs 500, leaving
            // 2,500.
            Assert.Contains("_15 Panel/CoinsAndCash Status Bar(Clone)/amountLabels0: \"3,000\"", output);
            Assert.Contains("_15 Panel/CoinsAndCash Status Bar(Clone)/amountLabels0: \"2,500\"", output);
            Assert.Contains("_Slot -00/Label - Amount: \"1\"", output);
        }

        [Fact]
        public void HeartBarOpensSettingsQuestsAndLeaderboard()
        {
            string output = Map("click SkipTutorialButton", "wait 2", "click gearButton", "wait 1", "click questButton", "wait 1", "click inviteFBFriendButton", "wait 2");
            Assert.Contains("Setting Popup(Clone)/optionsMid: \"Mid\"", output);
            Assert.Contains("_40 Popup/main/Widget - Quest Popup(Clone)", output);
            Assert.Contains("_90 Popup/main/Widget - Leaderboard Popup(Clone)", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        [Fact]
        public void QuestPopupClosesByItsButtonAndTheLeaderboardByTheBackKey()
        {
            string output = Map("click SkipTutorialButton", "wait 2", "click questButton", "wait 2", "click Widget - Quest Popup(Clone)/closeButton", "wait 2",
                "click inviteFBFriendButton", "wait 3", "key back", "wait 2", "click questButton", "wait 2", "key back", "wait 2");
            // The trailing "\n" makes the match end at the line end, so child paths of the popup
            // are not counted. Exactly two removals are expected, one for each time the popup was
            // opened.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, "- UI Root/_40 Popup/main/Widget - Quest Popup\\(Clone\\)\n").Count);
            // The leaderboard is removed by the back key.
            Assert.Contains("- UI Root/_90 Popup/main/Widget - Leaderboard Popup(Clone)\n", output);
            // The back key must close the open popup without also bringing up the quit prompt.
            Assert.DoesNotContain("Mini Info Popup(Clone)", output);
        }

        [Fact]
        public void RealMoneyGemsAreRefusedWithoutALicence()
        {
            string output = Map("click SkipTutorialButton", "wait 2", "click Tab3Shop", "wait 2", "click _Slot -08/Button Currency", "wait 3", "show");
            // Buying gems for real money is refused with a licence message, and gems stay at 10.
            Assert.Contains("Invalid License key format", output);
            Assert.Contains("_15 Panel/CoinsAndCash Status Bar(Clone)/amountLabels1: \"10\"", output);
        }
    }
}
