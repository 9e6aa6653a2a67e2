/*
 * Exercises the Map scene's world banner, daily bonus calendar, settings, quit prompt, Facebook
 * logout, tournament leaderboard and heart requests, and checks run results back on the map. Login
 * builds the command array with the chosen login button after an initial wait. Guest and Facebook
 * run it once on a fresh host, while Player makes a HostRun against the shared game server, with a
 * device id and, optionally, a Facebook identity set through Env. Tests that need later logins
 * call Run again on the same host. In the heart test, two players exchange requests through that
 * server. Count tallies occurrences for exact-count assertions.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The map's world, calendar, social, settings and quit jobs, driven from the program's start.</summary>
    public class MapWorldTests
    {
        private const string Skip = "click SkipTutorialButton";
        /// <summary>
        /// Prefix of the status bar's coin label. Tests append the expected quoted amount.
        /// </summary>
        private const string Bar = "_15 Panel/CoinsAndCash Status Bar(Clone)/amountLabels0: ";

        /// <summary>
        /// The button name is appended after "click ". The three leading commands shift the
        /// caller's commands to index 3.
        /// </summary>
        private static string[] Login(string button, string[] commands)
        {
            string[] all = new string[commands.Length + 3];
            all[0] = "wait 3";
            all[1] = "click " + button;
            all[2] = "wait 15";
            commands.CopyTo(all, 3);
            return all;
        }

        private static string Guest(params string[] commands)
        {
            using (HostRun host = new HostRun()) return host.Run(Login("GuestLoginButton", commands));
        }

        private static string Facebook(params string[] commands)
        {
            using (HostRun host = new HostRun()) return host.Run(Login("FBloginButton", commands));
        }

        /// <summary>A player on the shared server with its own device (and Facebook user with one friend).</summary>
        private static HostRun Player(string device, string fbUser = null, string friend = null)
        {
            // With fbUser null the Facebook variables stay unset. When fbUser is given, friend is
            // stored as passed.
            HostRun host = new HostRun(GameServer.Server.Start());
            host.Env["GAME_DEVICE_ID"] = device;
            if (fbUser != null)
            {
                host.Env["GAME_FB_USER_ID"] = fbUser;
                host.Env["GAME_FB_USER_NAME"] = "Player " + fbUser;
                host.Env["GAME_FB_FRIENDS"] = friend;
            }
            return host;
        }

        [Fact]
        public void DailyBonusPaysDayOneOnceADay()
        {
            // A fixed device id on the shared server, so the daily bonus state follows this id
            // across the three runs.
            using (HostRun host = Player("mapworld-daily"))
            {
                host.Run(Login("GuestLoginButton", new[] { Skip, "wait 2" }));
                // This second login should show the daily bonus and pay day one.
                string second = host.Run(Login("GuestLoginButton", new[] { "wait 4" }));
                Assert.Contains("DailyBonus Popup(Clone)/labelDaysLeft: \"Days Left: 11\"", second);
                // Day one pays 500, taking the coins from 2,000 to 2,500.
                Assert.Contains(Bar + "\"2,500\"", second);
                // A third login the same day shows no calendar and leaves the coins at 2,500.
                string third = host.Run(Login("GuestLoginButton", new[] { "wait 4", "show" }));
                Assert.DoesNotContain("DailyBonus Popup(Clone)", third);
                Assert.Contains(Bar + "\"2,500\"", third);
            }
            // The calendar opened and closed before the day turns pays nothing when it turns.
            using (HostRun host = new HostRun())
            {
                host.Run(Login("GuestLoginButton", new[] { Skip, "wait 2" }));
                // The next daily time is set 60 seconds ahead. The 80 second wait below outlasts
                // it while the calendar is closed.
                host.SetSavedNumber("PREF_NEXT_FREE_DAILY", System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
                string output = host.Run(Login("GuestLoginButton", new[] { "wait 4", "click dailyBonusButton", "wait 2",
                    "click Widget - DailyBonus Popup(Clone)/closeButton", "wait 80" }));
                // The timer ran down to zero minutes, yet no payment followed.
                Assert.Contains("DailyBonus Popup(Clone)/labelTimer: \"Next Reward: 00:00:", output);
                Assert.DoesNotContain(Bar + "\"2,500\"", output);
            }
        }

        [Fact]
        public void BannerOpensOnlyAfterTheTutorialAndShowsTheWorld()
        {
            // The first FlagButton click comes before the tutorial skip and must open nothing.
            // Only the click after the skip counts.
            string output = Guest("click FlagButton", "wait 1", Skip, "wait 2", "click FlagButton", "wait 2", "click MapSwitchRight");
            // Exactly one banner appearance, from the click after the skip.
            Assert.Equal(1, Count(output, "+ UI Root/_100 Popup/main/Banner Popup(Clone)\n"));
            Assert.Contains("Banner Popup(Clone)/currentWorldLabel: \"Forest\"", output);
            Assert.Contains("Banner Popup(Clone)/highScoreValueLabel: \"0\"", output);
            // Banner locator node 4 shows the level text "Lv 10".
            Assert.Contains("Banner Popup(Clone)/locatorNodes4: \"Lv 10\"", output);
            // Only the first world is open: no arrow leads to another.
            Assert.Contains("no active object named MapSwitchRight", output);
        }

        [Fact]
        public void SettingsSaveSoundAndSensitivityAndSwitchToThai()
        {
            using (HostRun host = new HostRun())
            {
                // Picks sensitivity index 2, turns sound effects off and switches to Thai before
                // opening the banner.
                string output = host.Run(Login("GuestLoginButton", new[] { Skip, "wait 2", "click gearButton", "wait 1",
                    "click sensitivityButtons2", "click sfxButton", "click languageButton", "wait 1", "click thaiButton",
                    "click Language Popup(Clone)/closeButton", "click Setting Popup(Clone)/closeButton", "wait 1", "click FlagButton", "wait 2" }));
                // A guest login offers no Facebook logout button in settings.
                Assert.DoesNotContain("FBlogoutButton", output);
                Assert.Contains("SETTINGS_CLICK_TURNOFF_SOUND", output);
                // The world name appears in Thai once the language is switched.
                Assert.Contains("Banner Popup(Clone)/currentWorldLabel: \"ป่า\"", output);
                string prefs = File.ReadAllText(host.PrefsFile);
                // The prefs must store the sound effects flag as 0 and the sensitivity index as 2.
                Assert.Matches("isSFXEnable[^0-9]+0", prefs);
                Assert.Matches("sensitivityIndex[^0-9]+2", prefs);
            }
        }

        [Fact]
        public void ChosenThaiIsTheLanguageOfTheNextLogin()
        {
            using (HostRun host = new HostRun())
            {
                // The hero upgrade's upload carries the purse, and with it the language.
                File.WriteAllText(host.PrefsFile, TitleTests.HeroAtTen);
                host.Run(Login("GuestLoginButton", new[] { Skip, "wait 2", "click gearButton", "wait 1", "click languageButton", "wait 1", "click thaiButton",
                    "click Language Popup(Clone)/closeButton", "click Setting Popup(Clone)/closeButton", "wait 1",
                    "click Tab2Hero", "wait 1", "click upgradeButton", "wait 1", "click yesButton", "wait 2" }));
                // The next login, with no language clicks, still shows the Thai world name.
                string output = host.Run(Login("GuestLoginButton", new[] { "click FlagButton", "wait 2" }));
                Assert.Contains("Banner Popup(Clone)/currentWorldLabel: \"ป่า\"", output);
            }
        }

        [Fact]
        public void QuitAsksFirstAndTheBackKeyWorksOnlyAfterTheTutorial()
        {
            // The first back key press comes before the tutorial skip. Then the quit button is
            // refused with noButton, and the back key followed by yesButton quits.
            string output = Guest("key back", "wait 1", Skip, "wait 2", "click quitButton", "wait 1", "click noButton", "wait 1",
                "key back", "wait 1", "click yesButton", "wait 1");
            // Two prompts, from quitButton and the later back key, show that the first back key
            // opened none.
            Assert.Equal(2, Count(output, "+ UI Root/_90 Popup/main/Mini Info Popup(Clone)\n"));
            Assert.Contains("MAP_CLICK_NOENDSESSION", output);
            // Only the final yes quits the application.
            Assert.Equal(1, Count(output, "[Application.Quit]"));
        }

        [Fact]
        public void FacebookLogOutWipesProgressAndReloadsTitle()
        {
            string output = Facebook(Skip, "wait 2", "click gearButton", "wait 1", "click FBlogoutButton", "wait 10");
            Assert.Contains("[Facebook] logged out 100001", output);
            // Checks are limited to the output after the logout message. If the message is
            // missing, IndexOf returns -1 and Substring throws.
            Assert.Contains("+ scene: Title", output.Substring(output.IndexOf("logged out")));
            Assert.Contains("+ UI Root/FBmanager/FBloginButton", output.Substring(output.IndexOf("logged out")));
        }

        [Fact]
        public void TournamentListsThePlayerShowsTheirTeamAndInviteSendsARequest()
        {
            // Opens the leaderboard, invites from the friend tab, then goes back to the forest tab
            // and views a player's team.
            string output = Facebook(Skip, "wait 2", "click inviteFBFriendButton", "wait 3", "click FriendTab", "wait 1", "click inviteButton", "wait 1",
                "click ForestTab", "wait 1", "click teamViewButton", "wait 2");
            Assert.Contains("POST /functions/GetTournamentLeaderboard -> 200", output);
            // The first player slot, index 0, lists the test user.
            Assert.Contains("0Widget - TournamentPlayerSlot(Clone)/nameLabel: \"TEST USER\"", output);
            Assert.Contains("[Facebook] request to me: title=Come play with me!", output);
            Assert.Contains("+ UI Root/_100 Popup/main/Banner Popup(Clone)/currentWorldLabel: \"Forest\"", output);
            Assert.Contains("Banner Popup(Clone)/heroLabel: \"RAMA\"", output);
        }

        [Fact]
        public void FriendAsksForAHeartOnceAndGetsTheGiftBack()
        {
            // Each player names the other as its one Facebook friend, on separate devices but the
            // same server.
            using (HostRun giver = Player("mapworld-giver", "200001", "200002"))
            using (HostRun asker = Player("mapworld-asker", "200002", "200001"))
            {
                // Each first launch skips the guide, each second one takes the daily bonus; the requests show after that.
                giver.Run(Login("FBloginButton", new[] { Skip, "wait 2" }));
                giver.Run(Login("FBloginButton", new[] { "wait 4" }));
                string ask = asker.Run(Login("FBloginButton", new[] { Skip, "wait 2", "click inviteFBFriendButton", "wait 3",
                    "click FriendTab", "wait 1", "click heartButton", "wait 2", "click heartButton", "wait 2" }));
                // Only one heart request reaches the giver.
                Assert.Equal(1, Count(ask, "[Facebook] request to 200001: title=Please give me a heart!"));
                // The giver's third login finds the ask and accepts it.
                string accept = giver.Run(Login("FBloginButton", new[] { "wait 4", "click acceptButton", "wait 3" }));
                Assert.Contains("HeartSlot(Clone)/descriptionLabel: \"Request Askheart Description\"", accept);
                Assert.Contains("- UI Root/_90 Popup/main/Widget - Heart Request Popup(Clone)\n", accept);
                // The asker's second launch, which per the note above takes the daily bonus, so
                // the gift shows on the next one.
                asker.Run(Login("FBloginButton", new[] { "wait 4" }));
                string gift = asker.Run(Login("FBloginButton", new[] { "wait 4", "click acceptButton", "wait 3" }));
                Assert.Contains("HeartSlot(Clone)/descriptionLabel: \"Request Giveheart Description\"", gift);
                Assert.Contains("HEARTREQUEST_CLICK_ACCEPT", gift);
            }
        }

        [Fact]
        public void ClosingTheDailyBonusLooksForTheFriendsHeartRequests()
        {
            using (HostRun host = new HostRun())
            {
                host.Run(Login("FBloginButton", new[] { Skip, "wait 2" }));
                // Closes the daily bonus on the second login, after the first login skipped the
                // tutorial.
                string output = host.Run(Login("FBloginButton", new[] { "wait 4", "click Widget - DailyBonus Popup(Clone)/closeButton", "wait 3" }));
                // The pending request lookup must come after the close click marker, not before
                // it.
                Assert.Contains("POST /functions/GetPendingRequest", output.Substring(output.IndexOf("DAILYLOGIN_CLICK_CLOSE")));
            }
        }

        [Fact]
        public void AfterARunTheMapSavesProgressCountsTowardsAdsAndShowsTheSpentHeart()
        {
            using (HostRun host = new HostRun())
            {
                // Starts a run from the preview, taps once, leaves through pause and main menu,
                // closes the result and opens the banner on the map.
                string output = host.Run(Login("GuestLoginButton", new[] { Skip, "wait 2", "click Tab4Play", "wait 2", "click Tab4Play",
                    "wait 8", "tap", "wait 5", "click pauseButton", "wait 1", "click mainMenu", "wait 20",
                    "click Result Popup(Clone)/closeButton", "wait 10", "click FlagButton", "wait 2", "show" }));
                // Only the text after the last map scene load is checked, so it reflects the map
                // after the run.
                string map = output.Substring(output.LastIndexOf("scene: MapScene"));
                Assert.Contains("PUT /users/", output.Substring(output.IndexOf("RESULTSCREEN_CLICK_CLOSE")));
                Assert.Matches("Banner Popup\\(Clone\\)/highScoreValueLabel: \"[1-9][0-9]*\"", map);
                // The first result on this account is a record, so its high score group appears.
                Assert.Contains("+ UI Root/_100 Popup/main/Result Popup(Clone)/highScoreGroup\n", output);
                // Heart 3 is shown but heart 4 is not, so the run spent a heart.
                Assert.Contains("heartGroup/heart3", map);
                Assert.DoesNotContain("heartGroup/heart4", map);
                // The heart refill timer reads between 19:00 and 19:59.
                Assert.Matches("HeartBar Content\\(Clone\\)/timeLabel: \"19:[0-5][0-9]\"", map);
                // The finished run is counted once towards the app rate counter in the prefs.
                Assert.Matches("appRateCounter[^0-9]+1", File.ReadAllText(host.PrefsFile));
            }
        }

        [Fact]
        public void ALowerRunAfterARecordClosedEarlyKeepsTheRecord()
        {
            using (HostRun host = new HostRun())
            {
                var commands = new System.Collections.Generic.List<string> { Skip, "wait 2", "click Tab4Play", "wait 2", "click Tab4Play",
                    "wait 8", "tap", "wait 25", "click pauseButton", "wait 1", "click mainMenu" };
                // The record's result is closed before its count-up reaches the record check.
                for (int i = 0; i < 40; i++) { commands.Add("wait 0.2"); commands.Add("click Result Popup(Clone)/closeButton"); }
                // The second run waits 5 seconds instead of 25 before pausing, so it should score
                // lower than the first.
                commands.AddRange(new[] { "wait 10", "click Tab4Play", "wait 2", "click Tab4Play", "wait 8", "tap", "wait 5",
                    "click pauseButton", "wait 1", "click mainMenu", "wait 20", "click Result Popup(Clone)/closeButton", "wait 10",
                    "click FlagButton", "wait 2", "show" });
                string output = host.Run(Login("GuestLoginButton", commands.ToArray()));
                // Only the output from the second result popup's appearance onward is checked.
                string second = output.Substring(output.LastIndexOf("+ UI Root/_100 Popup/main/Result Popup(Clone)\n"));
                // The high score shown in the second result is taken as the record kept from the
                // first run.
                string best = System.Text.RegularExpressions.Regex.Match(second, "Result Popup\\(Clone\\)/highScoreLabel: \"([0-9,]+)\"").Groups[1].Value;
                // The lower run shows no record group.
                Assert.DoesNotContain("Result Popup(Clone)/highScoreGroup", second);
                // The banner keeps the first run's record.
                Assert.Contains("Banner Popup(Clone)/highScoreValueLabel: \"" + best + "\"", second);
                // The second run's own score differs from the record.
                Assert.DoesNotContain("Result Popup(Clone)/scoreLabel: \"" + best + "\"", second);
            }
        }

        /// <summary>
        /// Searches resume one character after each hit, so overlapping matches count. For example,
        /// "aa" occurs twice in "aaa".
        /// </summary>
        private static int Count(string text, string part)
        {
            int n = 0;
            for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) n++;
            return n;
        }
    }
}
