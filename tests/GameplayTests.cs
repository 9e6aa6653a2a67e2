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
        public void PauseStopsTheRunAndResumeClosesThePopup()
        {
            string output = Play("wait 5", "click pauseButton", "wait 1", "click resumeButton", "wait 2");
            Assert.Contains("+ UI Root/_90 Popup/main/Pause Popup(Clone)/resumeButton", output);
            Assert.Contains("- UI Root/_90 Popup/main/Pause Popup(Clone)", output);
        }

        [Fact]
        public void BackToMapFromPauseSavesTheScoreAndShowsTheResult()
        {
            string output = Play("wait 5", "click pauseButton", "wait 1", "click mainMenu", "wait 20", "show");
            Assert.Contains("POST /functions/SaveScore -> 200", output);
            Assert.Contains("scene: MapScene", output.Substring(output.LastIndexOf("scene: ")));
            Assert.Contains("Result Popup(Clone)", output);
        }

        [Fact]
        public void RevivedWithGemsTheRunGoesOnAndTheNextReviveCostsMoreThanHeHas()
        {
            // Seed 1: the hero falls in the third zone's run and again soon after the revive; 10 gems, the first revive costs 5, the second 10.
            string output = Play("wait 108", "click reviveButton", "wait 8", "click reviveButton", "wait 2");
            Assert.Contains("+ " + Popups + "/priceLabel: \"5\"", output);
            Assert.Contains("- " + Popups + "/priceLabel: \"5\"", output);
            Assert.Contains(Popups + "/priceLabel: \"10\"", output);
            Assert.Contains(Popups + "/ownedAmountLabel: \"5\"", output);
            Assert.Contains("+ UI Root/_45 Panel/Shop Content(Clone)", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        [Fact]
        public void CancelOnTheReviveOfferEndsTheRunWithTheResult()
        {
            string output = Play("wait 108", "click cancelButton", "wait 12");
            Assert.Contains("POST /functions/SaveScore -> 200", output);
            Assert.Contains("+ UI Root/_100 Popup/main/Result Popup(Clone)", output);
            Assert.Contains("+ UI Root/_110 Popup/main/Levelup Popup(Clone)", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        [Fact]
        public void TheFirstBossSummonsAMinionColumnOnEachSide()
        {
            // Seed 1: the first zone's boss comes at about 29 s and summons before it shoots; no other minion comes in its round.
            string[] shows = Play("wait 31", "show", "wait 5", "show").Split("\nscene: GamePlay\n");
            int Minions(string screen) => screen.Split('\n').Count(line => line == "enemy(Clone)");
            Assert.Contains("bossLabel: \"Forest Archer\"", shows[shows.Length - 2]);
            Assert.True(Minions(shows[shows.Length - 1]) >= Minions(shows[shows.Length - 2]) + 6);
            Assert.DoesNotContain("[Exception]", string.Join("", shows));
        }

        [Fact]
        public void EarthShieldTakesTheHitThatWouldKillTheHero()
        {
            // Seed 1: the second zone's boss rushes down the right lane at about 73 s; the hero steps into it with the shield up (without it, the rush kills him).
            string output = PlayWithCharm(0, "wait 72", "swipe right", "click btn_shieldCharm", "wait 10");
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
        public void GuidedRunTeachesSwipeAndPickUpThenTheMapShowsTheChestStep()
        {
            const string Guide = "UI Root/_95 Panel/Widget - Tutorial Swipe and Pickup(Clone)/";
            string[] start = { "wait 3", "click GuestLoginButton", "wait 15", "click playButton", "wait 3", "click playButton", "wait 2", "click playButton",
                "wait 10", "swipe right", "swipe left", "swipe right", "wait 3", "click tooltipButton" };
            string[] revives = Enumerable.Range(0, 8).SelectMany(i => new[] { "wait 8", "click reviveButton" }).ToArray();
            using (HostRun host = new HostRun())
            {
                string output = host.Run(start.Concat(revives).Concat(new[] { "wait 30", "wait 30", "click Result Popup(Clone)/closeButton", "wait 10" }).ToArray());
                Assert.Contains("- " + Guide + "swipeTutorial", output);
                Assert.Contains("+ " + Guide + "rescueTutorial/tooltipButton", output);
                Assert.Contains(Popups + "/priceLabel: \"0\"", output);
                Assert.Contains("+ UI Root/_95 Panel/Widget - Tutorial Play Button(Clone)/chestPhase", output);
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
                File.WriteAllText(Path.Combine(host.Folder, "playerprefs.json"),
                    "{\"strings\":{\"PREF_PLAYER_STATUS_DATA\":\"" + ("[" + stages + "]").Replace("\"", "\\\"") + "\"}}");
                string output = host.Run(ToRun.Concat(new[] { "wait 43.3", "show" }).ToArray());
                Assert.Contains(Stars + "/zone2/zoneNumber: \"3\"", output);
                Assert.DoesNotContain(Stars + "/zone3/zoneNumber: ", output);
                Assert.DoesNotContain(Stars + "/zone4/zoneNumber: ", output);
            }
        }
    }
}
