/*
 * Drives the Map scene's team features end to end: each test builds a list of script commands for
 * a HostRun, runs them, and asserts on the text that Run returns. Map puts the guest login and
 * tutorial skip in front of a test's commands, and WithWarrior puts a summon sequence in front of
 * those, so a test's own commands always run after both. Some tests first write the host's
 * PrefsFile, directly or through ChestSave, to start from a prepared save. Calling Run twice on
 * one host checks what the next login keeps. The chest sale test uses two hosts that share a
 * server URL and a device id.
 */
using Xunit;

namespace Tests
{
    /// <summary>The team jobs of the Map scene (preview, charms, summon odds, team, details, fusion, storage, chest).</summary>
    public class MapTeamTests
    {
        /// <summary>
        /// Path prefixes of the two popups, joined to child names to build the expected output
        /// lines.
        /// </summary>
        private const string Preview = "TeamPreview Popup(Clone)/";
        private const string Team = "Team Setting Popup(Clone)/";

        /// <summary>Guest login, tutorial skipped, then the commands.</summary>
        private static string Map(params string[] commands)
        {
            // The host is disposed once Run returns, so each Map call starts from a fresh HostRun.
            using (HostRun host = new HostRun())
            {
                // The five extra slots hold the login commands copied to index 0, and the test's
                // commands start at index 5. For example, two commands give an array of 7.
                string[] all = new string[commands.Length + 5];
                new[] { "wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2" }.CopyTo(all, 0);
                commands.CopyTo(all, 5);
                return host.Run(all);
            }
        }

        /// <summary>As Map, with the day's free gold summon taken first (one warrior, closed again).</summary>
        private static string WithWarrior(params string[] commands)
        {
            // Eight is the length of the summon prefix below. If that array changes, this size and
            // the CopyTo offset after it must change with it.
            string[] all = new string[commands.Length + 8];
            new[] { "click Tab0Summon", "wait 1", "click SummonOne", "wait 3", "click backButton", "wait 1",
                "click Summoning Warrior Popup(Clone)/backButton", "wait 1" }.CopyTo(all, 0);
            commands.CopyTo(all, 8);
            return Map(all);
        }

        [Fact]
        public void PreviewSwitchesToTheMasterTeamAndBack()
        {
            string output = Map("click Tab4Play", "wait 2", "click masterTeamButton", "wait 3", "click myTeamButton", "wait 3");
            Assert.Contains("+ UI Root/_18 Popup/main/" + Preview + "teamNameHeader: \"Master Team\"", output);
            Assert.Contains("+ UI Root/_18 Popup/main/" + Preview + "timerLabel: \"Hire Free\"", output);
            Assert.Contains("+ UI Root/_18 Popup/main/" + Preview + "attackPowerLabel: \"310\"", output);
            // The last "My Team" header must come after the first "Master Team", so the switch
            // back happened after the switch to the master team. The earlier assertion already
            // requires "Master Team", so IndexOf does not return -1 here.
            Assert.True(output.LastIndexOf("teamNameHeader: \"My Team\"") > output.IndexOf("Master Team"));
        }

        [Fact]
        public void SummonOddsAreShown()
        {
            string output = Map("click Tab0Summon", "wait 1", "click seePercentButton", "wait 1");
            // "\\n" in C# is a backslash followed by n, so the label text is matched with its line
            // breaks written out as escapes in the output.
            Assert.Contains("Summon Probability Popup(Clone)/labels1: \"Star Level\\n1      90%\\n2      10%", output);
        }

        [Fact]
        public void DraggedWarriorJoinsTheTeamAndThePreviewShowsIt()
        {
            // Drags the summoned warrior onto team slot locators1, closes the team popup and opens
            // the play preview, which should show the slot filled.
            string output = WithWarrior("click Tab1Team", "wait 2", "drag DragableWarrior0 locators1", "wait 1", "click closeButton", "wait 1", "click Tab4Play", "wait 2");
            Assert.Contains(Team + "dragableWarriorPanel/DragableWarrior9", output);
            Assert.Contains(Team + "warriorHolderController/WarriorUINode(Clone)/Selected", output);
            Assert.Contains(Preview + "slotReference1/levelIcon", output);
            // Any "[Exception]" marker anywhere in the output fails the test.
            Assert.DoesNotContain("[Exception]", output);
        }
    

        [Fact]
        public void BoughtCharmIsSwitchedOnAndTakenIntoTheRun()
        {
            // The empty charm slot opens the shop; back in the preview the bought charm is switched on.
            string output = Map("click Tab4Play", "wait 2", "click Charm0", "wait 2", "click _Slot -00/Button Currency", "wait 2",
                "click Shop Content(Clone)/backButton", "wait 2", "click Charm0", "wait 1", "click Tab4Play", "wait 10");
            // Clicking the empty charm slot must bring up the shop panel before the charm is
            // bought there.
            Assert.Contains("+ UI Root/_45 Panel/Shop Content(Clone)", output);
            Assert.Contains(Preview + "charmButtonGroup/Charm0/2amount: \"1\"", output);
            Assert.Contains("+ GamePlay/btn_shieldCharm", output);
        }

        [Fact]
        public void SoldWarriorLeavesTheRosterForItsPrice()
        {
            // Selects the summoned warrior, sells it and confirms with yesButton.
            string output = WithWarrior("click Tab1Team", "wait 2", "click DragableWarrior0", "wait 1", "click sellButton", "wait 1", "click yesButton", "wait 2");
            // Reads the first sellPriceLabel in the output. If there is none, the group value is
            // empty and int.Parse throws, which fails the test.
            int price = int.Parse(System.Text.RegularExpressions.Regex.Match(output, "sellPriceLabel: \"(\\d+)\"").Groups[1].Value);
            // The expected coins are the 2,000 starting coins plus the price, formatted with
            // invariant group separators. For example, a price of 150 gives "2,150". The test
            // assumes WithWarrior's free summon leaves the 2,000 untouched.
            Assert.Contains("amountLabels0: \"" + (2000 + price).ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"", output);
            // After the sale the roster page count reads 0 of 8 slots.
            Assert.Contains("+ UI Root/_20 Popup/main/" + Team + "pageAmountLabel: \"0/8\"", output);
        }

        [Fact]
        public void FusionFeedsTheMaterialIntoTheBaseForCoins()
        {
            // After WithWarrior's free summon, a second paid SummonOne here gives two warriors.
            // One is dragged to the fusion base slot and the other to the material slot before
            // fusing.
            string output = WithWarrior("click Tab0Summon", "wait 1", "click SummonOne", "wait 3", "click backButton", "wait 1",
                "click Summoning Warrior Popup(Clone)/backButton", "wait 1", "click Tab1Team", "wait 2", "click fusionButton", "wait 2",
                "drag DragableWarrior0 locators6", "wait 1", "drag DragableWarrior1 locators0", "wait 1", "click Fusion Popup(Clone)/fusionButton", "wait 8");
            // Only the output after the FUSION_CLICK_FUSION marker is checked. If the marker is
            // missing, IndexOf returns -1 and Substring throws.
            string fused = output.Substring(output.IndexOf("FUSION_CLICK_FUSION"));
            // The second summon brought the coins to 1,000. The expected line is the "- " entry
            // for that balance, once the fusion changes it.
            Assert.Contains("- UI Root/_15 Panel/CoinsAndCash Status Bar(Clone)/amountLabels0: \"1,000\"", fused);
            Assert.Contains("+ UI Root/_105 Panel/Warrior Content(Clone)/levelLabel", fused);
        }

        [Fact]
        public void TheBaseDraggedOntoASoulforceMaterialStaysTheBase()
        {
            using (HostRun host = new HostRun())
            {
                // The warrior list is itself a JSON string stored inside "strings", hence the
                // doubled escaping. The save holds two level 0 warriors, of types 0 and 11.
                System.IO.File.WriteAllText(host.PrefsFile, "{\"strings\":{\"PREF_WARRIOR_DATA\":\"[{\\\"level\\\":0,\\\"type\\\":0},{\\\"level\\\":0,\\\"type\\\":11}]\"}}");
                // Commands are listed here instead of using Map because the prefs file must be
                // written on this same host before Run.
                string output = host.Run("wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2", "click Tab1Team", "wait 2",
                    "click fusionButton", "wait 2", "drag DragableWarrior0 locators6", "wait 1", "drag DragableWarrior1 locators0", "wait 1",
                    "drag DragableWarrior14 locators0", "wait 1");
                // The fusion window must show "Level 2". The next assertion requires that no "- "
                // line ever removes it from the Fusion popup, so the base keeps it after the third
                // drag.
                Assert.Contains("fusionDataDisplayWindow/levelLabel: \"Level 2\"", output);
                Assert.DoesNotContain("- UI Root/_20 Popup/main/Fusion Popup(Clone)/fusionDataDisplayWindow/levelLabel: \"Level 2\"", output);
                Assert.DoesNotContain("[Exception]", output);
            }
        }

        [Fact]
        public void StorageIsExpandedForAGem()
        {
            string output = Map("click Tab1Team", "wait 2", "click slotExpanderButton", "wait 1", "click expandButton", "wait 2");
            // Gems drop to 9 from the starting 10 shown in the status bar after login.
            Assert.Contains("+ UI Root/_15 Panel/CoinsAndCash Status Bar(Clone)/amountLabels1: \"9\"", output);
            // Once the expansion is paid for, no line for the Expanding popup's fusionButton
            // should appear.
            Assert.DoesNotContain("Expanding Popup(Clone)/fusionButton", output);
            // Storage grows from 8 to 9 slots.
            Assert.Contains("+ UI Root/_20 Popup/main/" + Team + "pageAmountLabel: \"0/9\"", output);
        }

        [Fact]
        public void ChestWarriorSoldAtOnceIsGoneFromTheServerCopyToo()
        {
            // Both hosts below use this server URL and one new device id, so the second host sees
            // what the first one left on the server.
            string url = GameServer.Server.Start();
            // Guid "N" format is 32 hex digits with no hyphens, so this device id is not shared
            // with other test runs.
            string device = "device-" + System.Guid.NewGuid().ToString("N");
            using (HostRun first = new HostRun(url, device))
            using (HostRun second = new HostRun(url, device))
            {
                // With 5 stages cleared, only stage 0's chest is unlocked (stage 9 is not below
                // 5), so one chest sprite is on the map.
                ChestSave(first, 5, "");
                // Opens the chest, then sells the warrior it gives and confirms at once.
                string output = first.Run("wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2",
                    "click Sprite - Chest(Clone)", "wait 3", "click sellButton", "wait 1", "click yesButton", "wait 3");
                Assert.Contains("+ UI Root/_90 Popup/main/Display Warrior Popup(Clone)/warriorNameLabel", output);
                int price = int.Parse(System.Text.RegularExpressions.Regex.Match(output, "sellPriceLabel: \"(\\d+)\"").Groups[1].Value);
                // The second host logs in without the tutorial skip and opens the team roster,
                // which should load the server copy.
                output = second.Run("wait 3", "click GuestLoginButton", "wait 15", "click Tab1Team", "wait 2");
                // The first host's prefs are read after the second run. The coin total is taken
                // from SoftCash, without group separators.
                string prefs = System.IO.File.ReadAllText(first.PrefsFile);
                // The expected value is the 2,000 starting coins plus the sale price, written as
                // plain digits to match the JSON number.
                Assert.Equal((2000 + price).ToString(), System.Text.RegularExpressions.Regex.Match(prefs, "SoftCash[^:]*:([0-9]+)").Groups[1].Value);
                Assert.Contains(Team + "pageAmountLabel: \"0/8\"", output);
            }
        }

        /// <summary>A save (preferences file) with stages 0 to cleared-1 cleared and their chests (stages 0 and 9) unlocked, and the given ints and strings.</summary>
        private static void ChestSave(HostRun host, int cleared, string ints, string strings = "")
        {
            // Builds 30 stage entries. Status is 3 below cleared, 1 at cleared and 0 beyond, and
            // the chest status is 2 only at stages 0 and 9 when they are below cleared. For
            // example, cleared 5 gives statuses 3,3,3,3,3,1,0,… with only stage 0's chest at 2,
            // while cleared 10 unlocks chests 0 and 9.
            string stages = string.Join(",", System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, 30), i =>
                "{\"PREF_STAGE_STATUS\":" + (i < cleared ? 3 : i == cleared ? 1 : 0) + ",\"PREF_STAGE_PROGRESS\":0,\"PREF_STAGE_IS_MEGABOSS_KILLED\":false,\"PREF_CHEST_STATUS\":" + ((i == 0 || i == 9) && i < cleared ? 2 : 0) + "}"));
            // The stage array is stored as a JSON string, so its quotes are escaped. The ints text
            // goes into the ints object as given. The strings text goes in front of
            // PREF_PLAYER_STATUS_DATA, so a non-empty value must end with a comma, as the storage
            // test's does.
            System.IO.File.WriteAllText(host.PrefsFile,
                "{\"ints\":{" + ints + "},\"strings\":{" + strings + "\"PREF_PLAYER_STATUS_DATA\":\"" + ("[" + stages + "]").Replace("\"", "\\\"") + "\"}}");
        }

        [Fact]
        public void OpenedChestLeavesTheOtherChestClosedAfterTheNextLogin()
        {
            using (HostRun host = new HostRun())
            {
                // Clearing 10 stages unlocks both chests, at stages 0 and 9.
                ChestSave(host, 10, "");
                host.Run("wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2", "click Sprite - Chest(Clone)", "wait 3");
                // A second Run on the same host is the next login. The tutorial is not skipped
                // again here.
                string output = host.Run("wait 3", "click GuestLoginButton", "wait 15");
                // Exactly one chest still shows its aura after the relog.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "Sprite - Chest\\(Clone\\)/aura"));
            }
        }

        [Fact]
        public void StorageBoughtFromAFullChestSpendsTheGemForTheNextLoginToo()
        {
            using (HostRun host = new HostRun())
            {
                // The save starts with zero warrior slots, so the chest's warrior finds storage
                // full. The hero is at level 10 so the upgrade can be bought.
                ChestSave(host, 5, "\"PREF_WARRIOR_SLOTS\":0", "\"PREF_HERO_DATA\":\"{\\\"level\\\":[10]}\",");
                // Opens the chest, pays a gem to expand storage, then upgrades the hero.
                host.Run("wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2", "click Sprite - Chest(Clone)", "wait 2",
                    "click expandButton", "wait 3", "click Tab2Hero", "wait 1", "click upgradeButton", "wait 1", "click yesButton", "wait 2");
                string output = host.Run("wait 3", "click GuestLoginButton", "wait 15", "click Tab1Team", "wait 2");
                // The next login must still show 9 gems and one slot, so the gem spent on
                // expansion stayed spent.
                Assert.Contains("CoinsAndCash Status Bar(Clone)/amountLabels1: \"9\"", output);
                Assert.Contains(Team + "pageAmountLabel: \"0/1\"", output);
            }
        }

        [Fact]
        public void OpenedChestTakesNoSecondTap()
        {
            using (HostRun host = new HostRun())
            {
                ChestSave(host, 5, "");
                string output = host.Run("wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2", "click Sprite - Chest(Clone)",
                    "wait 3", "click Display Warrior Popup(Clone)/closeButton", "wait 3", "click Sprite - Chest(Clone)", "wait 3");
                // Only one "+ " line for the warrior name label, so the second tap on the chest
                // opened nothing.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "\\+ .*Display Warrior Popup\\(Clone\\)/warriorNameLabel"));
                // The script reports that the chest sprite is no longer an active object it can
                // click.
                Assert.Contains("no active object named Sprite - Chest(Clone)", output);
            }
            // Saying no to selling the chest's warrior leaves the chest opened too.
            using (HostRun host = new HostRun())
            {
                ChestSave(host, 5, "");
                string output = host.Run("wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2", "click Sprite - Chest(Clone)",
                    "wait 3", "click sellButton", "wait 1", "click Confirm Sell Popup(Clone)/closeButton", "wait 1", "click Sprite - Chest(Clone)", "wait 3");
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "\\+ .*Display Warrior Popup\\(Clone\\)/warriorNameLabel"));
                Assert.Contains("no active object named Sprite - Chest(Clone)", output);
            }
        }

        [Fact]
        public void FavouriteCannotBeSoldFusionNeedsAMaterialAndExpansionNeedsGems()
        {
            // The warrior is marked as favourite, then opened again for a sale attempt. Fusion is
            // then tried with only a base and no material.
            string output = WithWarrior("click Tab1Team", "wait 2", "click DragableWarrior0", "wait 1", "click favoriteButton", "wait 1",
                "click Display Warrior Popup(Clone)/closeButton", "wait 1", "click DragableWarrior0", "wait 1", "click sellButton", "wait 1",
                "click Display Warrior Popup(Clone)/closeButton", "wait 1", "click fusionButton", "wait 2", "drag DragableWarrior0 locators6", "wait 1",
                "click Fusion Popup(Clone)/fusionButton", "wait 2");
            // No sellButton is found for the favourite warrior.
            Assert.Contains("no active object named sellButton", output);
            // Fusion without a material never reaches its click marker.
            Assert.DoesNotContain("FUSION_CLICK_FUSION", output);
            // The 2,000 coins are never shown as removed, so nothing was spent.
            Assert.DoesNotContain("- UI Root/_15 Panel/CoinsAndCash Status Bar(Clone)/amountLabels0: \"2,000\"", output);

            // All ten gems go on a gold pack; the next storage slot then asks for gems and adds none.
            output = Map("click Tab3Shop", "wait 2", "click _Slot -03/Button Currency", "wait 1", "click yesButton", "wait 2",
                "click Shop Content(Clone)/backButton", "wait 2", "click Tab1Team", "wait 2", "click slotExpanderButton", "wait 1", "click expandButton", "wait 2");
            // The gold pack took all ten gems.
            Assert.Contains("amountLabels1: \"0\"", output);
            Assert.Contains("Not Enough Coins Popup(Clone)/descLabel: \"Description Gems\"", output);
            // The slot count never reaches 9, so no storage was added.
            Assert.DoesNotContain("pageAmountLabel: \"0/9\"", output);
        }
    }
}
