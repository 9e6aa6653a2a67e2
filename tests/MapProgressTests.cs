/*
 * Drives the built host through HostRun to check the map's progress: world unlocks after a run,
 * world switching, quests, rating and ad counters, and hearts. Seeded writes the given ints and
 * strings into a fresh preferences file. It then runs the command groups in order in one host
 * process, usually Login, then ToRun or ShortRun, then steps of the test's own. It returns both
 * the printed output and the save as the run left it. Assertions match added ("+ ") and removed
 * ("- ") object lines, label texts and event names in the output, and keys in the save. Runs use
 * seed 1, which HostRun sets when none is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The map's progress jobs: world unlock after a run, world browsing, quests, ads and rating, hearts.</summary>
    public class MapProgressTests
    {
        /// <summary>
        /// Guest login, then the guide is skipped; every test starts its commands with this so the
        /// map is reached first.
        /// </summary>
        private static readonly string[] Login = { "wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2" };
        /// <summary>
        /// Tab4Play is clicked twice, the second time on the Team Preview the first opens; the tap
        /// after 8 s goes past the intro.
        /// </summary>
        private static readonly string[] ToRun = { "click Tab4Play", "wait 2", "click Tab4Play", "wait 8", "tap" };
        /// <summary>A short run left from the pause menu, and its result closed on the map.</summary>
        private static readonly string[] ShortRun = ToRun.Concat(new[] { "wait 5", "click pauseButton", "wait 1", "click mainMenu", "wait 20", "click closeButton", "wait 5", "wait 5" }).ToArray();
        /// <summary>
        /// Path prefixes of the map panel and the heart bar as the host prints them; assertions
        /// join a child name to them.
        /// </summary>
        private const string Map = "UI Root/_5 Panel/MapSelect Content(Clone)/", Bar = "UI Root/_15 Panel/HeartBar Content(Clone)/";

        /// <summary>Runs the commands on a device whose local save holds the prefs; gives the output and the save after.</summary>
        private static string Seeded(object ints, object strings, out string prefs, params string[][] commands)
        {
            // Each call gets its own temp folder, so no save carries over between calls or tests;
            // Dispose deletes the folder, which is why prefs is read inside the using block.
            using (HostRun host = new HostRun())
            {
                string file = host.PrefsFile;
                // Null ints or strings become an empty object, so both sections are always
                // written; values that are themselves JSON, such as a stage list, stay strings
                // inside it.
                File.WriteAllText(file, JsonSerializer.Serialize(new Dictionary<string, object> { { "ints", ints ?? new { } }, { "strings", strings ?? new { } } }));
                string output = host.Run(commands.SelectMany(c => c).ToArray());
                prefs = File.ReadAllText(file).Replace("\\u0022", "\"");
                return output;
            }
        }

        /// <summary>Stage statuses: the ones before reached complete.</summary>
        private static object Stages(int reached)
        {
            // Thirty entries: Stages(10), for example, gives status 3 to stages 0-9, 1 to stage 10
            // and 0 to stages 11-29, all with progress 0; the list is serialized to one string
            // because the save keeps it under strings.
            return new { PREF_PLAYER_STATUS_DATA = JsonSerializer.Serialize(Enumerable.Range(0, 30).Select(i => new Dictionary<string, object> {
                { "PREF_STAGE_STATUS", i < reached ? 3 : i == reached ? 1 : 0 }, { "PREF_STAGE_PROGRESS", 0 },
                { "PREF_STAGE_IS_MEGABOSS_KILLED", false }, { "PREF_CHEST_STATUS", 0 } })) };
        }

        [Fact]
        public void ReachingStageTenOpensTheDesertWithTheHealerAndTheArrowsBrowseTheWorlds()
        {
            string prefs;
            // okButton closes the warrior unlock popup; the map then switches left and back right,
            // with 6 s for each.
            string output = Seeded(null, Stages(10), out prefs, Login, ShortRun, new[] { "wait 5", "wait 5", "click okButton", "wait 3",
                "click MapSwitchLeft", "wait 6", "click MapSwitchRight", "wait 6" });
            Assert.Contains("+ " + Map + "MapSwitch/worldNameLabel: \"Desert\"", output);
            Assert.Contains("- " + Map + "CloudOverLockWorld/cloudLockDesert_Anim", output);
            Assert.Contains("Warrior Unlock Popup(Clone)/nameLabel: \"Healer\"", output);
            Assert.Contains("\"PREF_PLAYER_WORLD_UNLOCK\": \"{\"Desert\":true,\"Tundra\":false}\"", prefs);
            Assert.Contains("\"PREF_PLAYER__SPECIAL_WARRIOR_UNLOCK\": \"{\"Healer\":true}\"", prefs);
            // Only name labels added after the unlock popup's button goes are counted, so exactly
            // two must follow: Forest after the left switch, Desert after the right one.
            string browsing = output.Substring(output.IndexOf("- UI Root/_90 Popup/main/Warrior Unlock Popup(Clone)/okButton"));
            Assert.Equal(new[] { "Forest", "Desert" }, Regex.Matches(browsing, "\\+ .*worldNameLabel: \"(\\w+)\"")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToArray());
            // The host prints this line when a clicked name has no active object, so its absence
            // means both arrows were there.
            Assert.DoesNotContain("no active object named MapSwitch", output);
        }

        [Fact]
        public void ASaveWithoutItsComboOrStageListKeepsItsHighScoreAndUnlockedWorld()
        {
            const string Score = "{\"HIGHSCORE_FOREST\":1234,\"HIGHSCORE_DESERT\":0,\"HIGHSCORE_TUNDRA\":0}", Worlds = "{\"Desert\":true,\"Tundra\":false}";
            string prefs;
            // No maximum combo (an older save), then no stage list: each is seeded alone on loading.
            Seeded(null, new { PREF_PLAYER_STATUS_DATA = "[{\"PREF_STAGE_STATUS\":1}]", PREF_PLAYER_HIGHSCORE = Score, PREF_PLAYER_WORLD_UNLOCK = Worlds }, out prefs, Login);
            // The stored strings must equal the seeded ones character for character, so loading
            // neither reset nor rewrote them.
            Assert.Contains("\"PREF_PLAYER_HIGHSCORE\": \"" + Score + "\"", prefs);
            Assert.Contains("\"PREF_PLAYER_WORLD_UNLOCK\": \"" + Worlds + "\"", prefs);
            // A second, separate device: this time the combo is present and the stage list is the
            // missing key.
            Seeded(null, new { PREF_PLAYER_MAXIMUM_COMBO = "{\"MAXIMUM_COMBO_FOREST\":7}", PREF_PLAYER_HIGHSCORE = Score, PREF_PLAYER_WORLD_UNLOCK = Worlds }, out prefs, Login);
            Assert.Contains("\"PREF_PLAYER_HIGHSCORE\": \"" + Score + "\"", prefs);
            Assert.Contains("\"PREF_PLAYER_WORLD_UNLOCK\": \"" + Worlds + "\"", prefs);
        }

        [Fact]
        public void QuestCompletedByTheRunsCoinsPaysItsRewardOnceAndANewQuestFollows()
        {
            // The first quest ("Collect 200 coins") stands at 195: the run's coins complete it.
            string quest = JsonSerializer.Serialize(new { Q0001 = new { ID = "Q0001", INDEX = 0, BEGIN = 1, END = 0, PROGRESS = "195" } });
            string prefs;
            // Three claim clicks, two back to back and one after 3 s; only one of them may pay.
            string output = Seeded(null, new { PREF_QUEST = quest }, out prefs, Login, ToRun, new[] { "wait 15", "click pauseButton", "wait 1", "click mainMenu",
                "wait 20", "click closeButton", "wait 5", "wait 5", "click questButton", "wait 2",
                "click questSlot0/claimButton", "click questSlot0/claimButton", "wait 3", "click questSlot0/claimButton", "wait 2" });
            int coins = int.Parse(Regex.Match(prefs, "\"SoftCash\":(\\d+)").Groups[1].Value);
            // Commas are dropped from the last amountLabels0 text printed ("1,295" gives 1295); it
            // must be exactly 100 below the saved SoftCash.
            int before = int.Parse(Regex.Matches(output, "amountLabels0: \"([\\d,]+)\"").Cast<Match>().Last().Groups[1].Value.Replace(",", ""));
            Assert.Equal(before + 100, coins);
            // Only one claim event for Q0001, despite three clicks.
            Assert.Single(Regex.Matches(output, "QUEST_CLICK_CLAIMREWARD \\{quest_id=Q0001"));
            // The next quest has taken slot 0.
            Assert.Contains("+ UI Root/_40 Popup/main/Widget - Quest Popup(Clone)/questSlot0/descriptionLabel: \"Complete 3 zones in one run", output);
            // The finished quest's progress is saved as "200", its goal.
            Assert.Contains("\"PROGRESS\":\"200\"", prefs);
        }

        [Fact]
        public void RatingIsAskedOnTheFifteenthResultAndLaterAnInterstitialOnAnEvenCount()
        {
            string prefs;
            // With appRateCounter at 14, the first result is the fifteenth; the rating popup's
            // Later and the daily bonus popup are closed before the second short run.
            string output = Seeded(new { appRateCounter = 14, AdsCounter = 22 }, null, out prefs, Login, ShortRun,
                new[] { "click laterButton", "wait 2", "click Widget - DailyBonus Popup(Clone)/closeButton", "wait 2" }, ShortRun);
            Assert.Contains("+ UI Root/_80 Popup/main/RateApp - Popup(Clone)", output);
            string second = output.Substring(output.IndexOf("RATEIT_CLICK_LATER"));
            // Dropping the popup's own closing line leaves only a new appearance to find, so the
            // popup must not come back on the second result.
            Assert.DoesNotContain("RateApp - Popup(Clone)\n", second.Replace("- UI Root/_80 Popup/main/RateApp - Popup(Clone)\n", ""));
            Assert.Contains("[Ads] interstitial shown", second);
            Assert.Contains("[Ads] interstitial closed", second);
            // AdsCounter was seeded as 22; after Later, rateAppFrequency is saved as 10.
            Assert.Contains("\"AdsCounter\": 23", prefs);
            Assert.Contains("\"rateAppFrequency\": 10", prefs);
        }

        private static string Hearts(int hearts, long timestamp, out string prefs)
        {
            // hearts.timestamp goes under ints and the purse, with 2000 soft and 10 hard cash,
            // under strings; the run only logs in and prints the screen once.
            return Seeded(new Dictionary<string, object> { { "hearts.timestamp", timestamp } },
                new { VirtualPurse = "{\"SoftCash\":2000,\"HardCash\":10,\"Hearts\":" + hearts + ",\"BonusHearts\":0}" }, out prefs, Login, new[] { "show" });
        }

        [Fact]
        public void PlayWithoutHeartsShowsTheNotEnoughHeartsCaptions()
        {
            string prefs;
            // The purse holds only Hearts 0, so the second Play click meets the shortage.
            string output = Seeded(null, new { VirtualPurse = "{\"Hearts\":0}" }, out prefs, Login, new[] { "click Tab4Play", "wait 2", "click Tab4Play", "wait 3" });
            Assert.Contains("Not Enough Coins Popup(Clone)/descLabel: \"Description Hearts\"", output);
            Assert.Contains("Not Enough Coins Popup(Clone)/buyButtonLabel: \"Heart\"", output);
        }

        [Fact]
        public void HeartsRegainedWhileAwayShowOnTheMapButNeverPastFive()
        {
            // Unix seconds, the unit the seeded hearts.timestamp is given in.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string prefs;
            // Four hearts, ten periods of 1200 s ago: only one fits, and the timer is blank at the cap.
            string output = Hearts(4, now - 12000, out prefs);
            // Only the last printed screen is checked.
            string shown = output.Substring(output.LastIndexOf("scene: "));
            // heart4 is the fifth heart, so five show.
            Assert.Contains(Bar + "heartGroup/heart4\n", shown);
            // A line that ends at timeLabel carries no text.
            Assert.Contains(Bar + "timeLabel\n", shown);
            Assert.Contains("\"Hearts\":5,", prefs);
        }

        [Fact]
        public void QuittingWithHeartsMissingSchedulesTheHeartsNotification()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string prefs;
            // Back key, then yes on the quit prompt.
            string[] quit = { "key back", "wait 1", "click yesButton", "wait 1" };
            string output = Seeded(new Dictionary<string, object> { { "hearts.timestamp", now } },
                new { VirtualPurse = "{\"SoftCash\":2000,\"HardCash\":10,\"Hearts\":3,\"BonusHearts\":0}" }, out prefs, Login, quit);
            // Two hearts missing: the one regenerating now, then one more period of 1200 s.
            Assert.Matches(new Regex(@"\[Notification\] #101001 in (1[2-9]|2[0-4])[0-9]{2} s"), output);
            // The pattern accepts 1200 to 2499 s; with the timestamp at now, two periods come to
            // about 2400 s.
            Assert.Contains("[Application.Quit]", output);
        }
    }
}
