using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The run (GamePlay scene), reached as a user does: guest login, skip the guide, Play, Start, tap past the intro.</summary>
    public class GameplayTests
    {
        private static readonly string[] ToRun =
        {
            "wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2",
            "click Tab4Play", "wait 2", "click Tab4Play", "wait 8", "tap"
        };

        private static string Play(params string[] commands)
        {
            using (HostRun host = new HostRun())
            {
                return host.Run(ToRun.Concat(commands).ToArray());
            }
        }

        private const string Popups = "UI Root/_90 Popup/main/Revive Popup(Clone)", Stars = "UI Root/_20 Popup/main/Stars Result Popup(Clone)";

        /// <summary>Buys one charm in the shop the empty slot opens, turns it on at the Team Preview and starts the run.</summary>
        private static string PlayWithCharm(int slot, params string[] commands)
        {
            string[] start = { "wait 3", "click GuestLoginButton", "wait 15", "click SkipTutorialButton", "wait 2", "click Tab4Play", "wait 2",
                "click Charm" + slot, "wait 2", "click _Slot -0" + slot + "/Button Currency", "wait 2", "click Shop Content(Clone)/backButton", "wait 2",
                "click Charm" + slot, "wait 1", "click Tab4Play", "wait 8", "tap", "wait 2" };
            using (HostRun host = new HostRun())
            {
                return host.Run(start.Concat(commands).ToArray());
            }
        }

        [Fact]
        public void RunMovesOnAndTheScoreCountsUp()
        {
            string output = Play("wait 10", "show");
            Assert.Contains("scene: GamePlay", output);
            Assert.Matches(new Regex("ScoreLabel Content\\(Clone\\)/labels0: \"[1-9][0-9]*\""), output);
            Assert.DoesNotContain("[Exception]", output);
        }

        [Fact]
        public void MinionsThePlayerPassedGoBackToThePool()
        {
            // Live minions stand at the scene root; the zone behind the player returns those it passed (without it, 15 after 20 s).
            string output = Play("wait 20", "show");
            Assert.Contains("+ enemy(Clone)\n", output);
            Assert.InRange(Regex.Matches(output.Substring(output.LastIndexOf("scene: GamePlay")), "\nenemy\\(Clone\\)\n").Count, 0, 5);
        }

        [Fact]
        public void AMinionThatAppearsNearerThanTheActivatorStripWakesAndIsShot()
        {
            // Seed 1: in the left lane a minion appears about 4.7 ahead, past the strip 7 ahead; it wakes there, the hero shoots it and picks up the
            // coin it drops (left asleep, it could not be hit and ran him down at about 5 s).
            string output = Play("swipe left", "wait 8");
            Assert.Matches(new Regex("coinsLabel: \"[1-9]"), output);
            Assert.DoesNotContain(Popups, output);
        }

        [Fact]
        public void PauseStopsTheRunAndResumeClosesThePopup()
        {
            string output = Play("wait 5", "click pauseButton", "wait 1", "show", "wait 3", "show", "click resumeButton", "wait 2");
            string[] paused = Regex.Matches(output, "\nUI Root/_7 Panel/ScoreLabel Content\\(Clone\\)/labels0: (.*)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(2, paused.Length);
            Assert.Equal(paused[0], paused[1]);
            Assert.Contains("+ UI Root/_90 Popup/main/Pause Popup(Clone)/resumeButton", output);
            Assert.Contains("- UI Root/_90 Popup/main/Pause Popup(Clone)", output);
        }

        [Fact]
        public void BackKeyLeavesTheShopForTheMapAndPausesTheRun()
        {
            // Play is only reached once the key has closed the shop, not with the buy confirmation on it; in the run the key is the pause button's.
            string[] shop = { "click Tab3Shop", "wait 2", "click _Slot -04/Button Currency", "wait 2", "key back", "wait 2",
                "click Info Popup(Clone)/closeButton", "wait 2", "key back", "wait 2" };
            using (HostRun host = new HostRun())
            {
                string output = host.Run(ToRun.Take(5).Concat(shop).Concat(ToRun.Skip(5)).Concat(new[] { "wait 5", "key back", "wait 1" }).ToArray());
                Assert.Contains("+ UI Root/_45 Panel/Shop Content(Clone)\n", output);
                Assert.DoesNotContain("Mini Info Popup", output);
                Assert.Contains("+ UI Root/_90 Popup/main/Pause Popup(Clone)/resumeButton", output);
                Assert.DoesNotContain("[Exception]", output);
            }
        }

        [Fact]
        public void RevivedWithGemsTheHeroClearsTheZoneTheNextReviveCostsMoreThanHeHasTheResultListsTheLootAndTheMapDrawsThePath()
        {
            // Seed 1: the hero clears two zones (the first zone's stars show at about 40-42 s) and falls in the third zone's run; revived, he clears it and falls in the fourth; 10 gems, the first revive costs 5, the second 10; cancel then ends the run.
            // Past level 1 the zone's boss drops loot, which the result lists.
            using (HostRun host = new HostRun())
            {
                File.WriteAllText(host.PrefsFile, "{\"ints\":{\"PlayerXPData_XP\":100}}");
                string output = host.Run(ToRun.Concat(new[] { "wait 41.5", "wait 77.5", "click reviveButton", "wait 46", "click reviveButton", "wait 2",
                    "click Shop Content(Clone)/backButton", "wait 2", "click cancelButton", "wait 15", "click closeButton", "wait 5", "wait 5" }).ToArray());
                Assert.Contains("+ " + Popups + "/priceLabel: \"5\"", output);
                Assert.Contains("+ " + Stars, output);
                Assert.Contains("- " + Stars, output);
                Assert.Contains(Popups + "/priceLabel: \"10\"", output);
                Assert.Contains(Popups + "/ownedAmountLabel: \"5\"", output);
                Assert.Contains("+ UI Root/_45 Panel/Shop Content(Clone)", output);
                Assert.DoesNotContain("[Exception]", output);
                // After the result the flag is hidden, the new dots are drawn, then the flag shows again.
                const string Map = "UI Root/_5 Panel/MapSelect Content(Clone)/DotLineController/";
                string path = output.Substring(output.LastIndexOf("+ UI Root/_100 Popup/main/Result Popup(Clone)"));
                int hidden = path.IndexOf("- " + Map + "flagObject"), dot = path.IndexOf("+ " + Map + "node(Clone)");
                Assert.InRange(hidden, 0, dot);
                Assert.InRange(dot, 0, path.IndexOf("+ " + Map + "flagObject"));
                string prefs = File.ReadAllText(host.PrefsFile).Replace("\\u0022", "\"");
                Assert.Contains("[{\"PREF_STAGE_STATUS\":3,\"PREF_STAGE_PROGRESS\":", prefs);
                Assert.Contains("},{\"PREF_STAGE_STATUS\":1,", prefs);
                Assert.Contains("+ UI Root/_100 Popup/main/Result Popup(Clone)/lootGroup/gridUpper/loot0", output);
            }
        }

        [Fact]
        public void CancelOnTheReviveOfferEndsTheRunWithTheResult()
        {
            // Seed 1: the hero clears four zones and falls in the fifth at about 164 s.
            string output = Play("wait 166", "click cancelButton", "wait 12");
            Assert.Contains("POST /functions/SaveScore -> 200", output);
            Assert.Contains("+ UI Root/_100 Popup/main/Result Popup(Clone)", output);
            Assert.Contains("+ UI Root/_110 Popup/main/Levelup Popup(Clone)", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        [Fact]
        public void TheFirstBossSummonsAMinionColumnOnEachSide()
        {
            // Seed 7: the first zone's boss comes at about 29 s and summons at about 33 s, before it shoots; no other minion comes in its round.
            // (Seed 1's team, grown by then, kills it before it summons.)
            string[] shows;
            using (HostRun host = new HostRun())
            {
                host.Env["GAME_RANDOM_SEED"] = "7";
                shows = host.Run(ToRun.Concat(new[] { "wait 31", "show", "wait 2", "show" }).ToArray()).Split("\nscene: GamePlay\n");
            }
            int Minions(string screen) => screen.Split('\n').Count(line => line == "enemy(Clone)");
            Assert.Contains("bossLabel: \"Forest Archer\"", shows[shows.Length - 2]);
            Assert.True(Minions(shows[shows.Length - 1]) >= Minions(shows[shows.Length - 2]) + 3);
            Assert.DoesNotContain("[Exception]", string.Join("", shows));
        }

        [Fact]
        public void EarthShieldTakesTheHitThatWouldKillTheHero()
        {
            // Seed 1: the second zone's boss rushes down the left lane at about 75 s; the hero steps into it with the shield up (without it, the rush kills him).
            string output = PlayWithCharm(0, "wait 72.5", "swipe left", "click btn_shieldCharm", "wait 10");
            Assert.Contains("RUN_CLICK_SHIELDCHARM", output);
            Assert.Contains("- PlayerPivot/shieldFx", output);
            Assert.DoesNotContain(Popups, output);
            Assert.DoesNotContain("[Exception]", output);
        }

        [Fact]
        public void FireCharmBurnsFiveSecondsAndACharmNotOwnedIsNotOffered()
        {
            string output = PlayWithCharm(2, "click btn_fireCharm", "wait 6", "click btn_shieldCharm");
            Assert.Contains("RUN_CLICK_FIRECHARM", output);
            Assert.Contains("+ PlayerPivot/fireCharm", output);
            Assert.Contains("- PlayerPivot/fireCharm", output);
            Assert.Contains("no active object named btn_shieldCharm", output);
        }
    
        [Fact]
        public void AWarriorMarbleOnTheTrackJoinsTheFrontTeam()
        {
            // Seed 1: marbles come within 20 s; a picked-up warrior lives a few seconds in front of the hero.
            string output = Play(Enumerable.Repeat("wait 1", 20).ToArray());
            Assert.Matches(new Regex("\\+ PlayerPivot/front/companion_[a-z]+\\(Clone\\)\n"), output);
            Assert.Contains("+ GamePlay/GamePlayEventsUI/informationGroup/icon_", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        [Fact]
        public void AClonePickupClonesATopLevelWarriorOfTheTeam()
        {
            // Seed 4: the stone warrior of the top level (internal 29) in the team is still alive when the hero takes a clone orb at about 8 s.
            using (HostRun host = new HostRun())
            {
                host.Env["GAME_RANDOM_SEED"] = "4";
                File.WriteAllText(host.PrefsFile, "{\"strings\":{\"PREF_WARRIOR_DATA\":\"[{\\\"level\\\":29,\\\"type\\\":0,\\\"team\\\":0}]\"}}");
                string output = host.Run(ToRun.Concat(new[] { "wait 10" }).ToArray());
                Assert.Contains("+ PlayerPivot/companion_stone(Clone)(Clone)\n", output);
                Assert.DoesNotContain("[Exception]", output);
            }
        }

        [Fact]
        public void BombsThatMeetNothingExplodeAtTheDeadLineAndGoBackToThePool()
        {
            // Seed 1: five bomb warriors in the team; a bomb that meets nothing explodes at the dead line, so few are out at a time.
            using (HostRun host = new HostRun())
            {
                File.WriteAllText(host.PrefsFile, "{\"strings\":{\"PREF_WARRIOR_DATA\":\"[" + string.Join(",", Enumerable.Range(0, 5).Select(i => "{\\\"level\\\":29,\\\"type\\\":2,\\\"team\\\":" + i + "}")) + "]\"}}");
                string output = host.Run(ToRun.Concat(new[] { "wait 40", "show" }).ToArray());
                Assert.Contains("- GamePlay/BulletPool/bullet_bomb(Clone)\n", output);
                Assert.InRange(Regex.Matches(output, "\nGamePlay/BulletPool/bullet_bomb\\(Clone\\)\n").Count, 0, 5);
                Assert.DoesNotContain("[Exception]", output);
            }
        }

        [Fact]
        public void GuidedFirstSessionRunsThroughEveryModuleToTheEnd()
        {
            const string Guide = "UI Root/_95 Panel/Widget - Tutorial Swipe and Pickup(Clone)/";
            string[] start = { "wait 3", "click GuestLoginButton", "wait 15", "click playButton", "wait 3", "click playButton", "wait 2", "click playButton",
                "wait 10", "swipe right", "swipe left", "swipe right", "wait 3", "click tooltipButton" };
            // Left in the right lane by the guide, the hero falls to the first boss's right column about 37 s after the tooltip (the free revive), then steps back to the
            // middle lane, clears the zone and falls in the next, which ends the guided run.
            string[] revives = new[] { "wait 41", "click reviveButton", "swipe left" }
                .Concat(Enumerable.Range(0, 6).SelectMany(i => new[] { "wait 8", "click reviveButton" })).ToArray();
            string[] map = { "wait 30", "wait 30", "click Result Popup(Clone)/closeButton", "wait 10",
                "click Sprite - Chest(Clone)", "wait 3", "click Display Warrior Popup(Clone)/closeButton", "wait 3",
                "click summonMenuButton", "wait 2", "click summoningBuyButton", "wait 5", "click Warrior Content(Clone)/backButton", "wait 2", "click summoningBackButton", "wait 3",
                "click playButtonPhase/playButton", "wait 3", "click teamSlot", "wait 3", "drag DragableWarrior0 locators1", "wait 1", "click backButtonPhase/backButton", "wait 3",
                "click teamSettingButton", "wait 3", "click fusionPopupButton", "wait 3", "drag DragableWarrior0 locators6", "wait 1", "drag DragableWarrior1 locators0", "wait 1",
                "click Fusion Popup(Clone)/fusionButton", "wait 8", "click Warrior Content(Clone)/backButton", "wait 3", "click Tab0Summon", "wait 2" };
            using (HostRun host = new HostRun())
            {
                string output = host.Run(start.Concat(revives).Concat(map).ToArray());
                Assert.Contains("- " + Guide + "swipeTutorial", output);
                Assert.Contains("+ " + Guide + "rescueTutorial/tooltipButton", output);
                Assert.Contains(Popups + "/priceLabel: \"0\"", output);
                Assert.Contains("TUTORIAL_END\\u0022:true", File.ReadAllText(host.PrefsFile));
                // The last step's event, then the upload of the ended guide, then a map button answers again.
                string after = output.Substring(output.LastIndexOf("TUTORIAL_OLDWARRIORINFO_CLICK_BACK"));
                Assert.Contains("PUT /users/", after);
                Assert.Contains("+ UI Root/_20 Popup/main/Summoning Warrior Popup(Clone)/SummonOne", after);
                string user = Regex.Match(File.ReadAllText(Path.Combine(host.Folder, "server.json")), "\"data\":\"([^\"]+)\"").Groups[1].Value;
                Assert.Contains("\"TUTORIAL_END\":true", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(user)));
            }
        }

        [Fact]
        public void TheWorldStarRowStopsAtTheFirstEarlierZoneWithoutStars()
        {
            // Saved: zones 1-3 and 5 have stars, zone 4 none; the run clears zone 1 (seed 1) and shows the row at about 43 s.
            string stages = string.Join(",", Enumerable.Range(0, 30).Select(i => "{\"PREF_STAGE_STATUS\":" + (i < 5 ? 3 : i == 5 ? 1 : 0)
                + ",\"PREF_STAGE_PROGRESS\":" + (i < 3 ? 2 : i == 4 ? 3 : 0) + ",\"PREF_STAGE_IS_MEGABOSS_KILLED\":false,\"PREF_CHEST_STATUS\":0}"));
            using (HostRun host = new HostRun())
            {
                File.WriteAllText(host.PrefsFile,
                    "{\"strings\":{\"PREF_PLAYER_STATUS_DATA\":\"" + ("[" + stages + "]").Replace("\"", "\\\"") + "\"}}");
                string output = host.Run(ToRun.Concat(new[] { "wait 43", "show" }).ToArray());
                Assert.Contains(Stars + "/zone2/zoneNumber: \"3\"", output);
                Assert.DoesNotContain(Stars + "/zone3/zoneNumber: ", output);
                Assert.DoesNotContain(Stars + "/zone4/zoneNumber: ", output);
            }
        }
    }
}
