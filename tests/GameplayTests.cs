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
    }
}
