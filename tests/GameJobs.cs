using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Asteriod_Lander.Tests
{
    /// <summary>
    /// The game's jobs, each played as a new user would, from the first frame of a mission.
    /// </summary>
    public class GameJobs
    {
        public static readonly string[][] SoftLanding =
        {
            new[] { "frames 370", "down Up", "frames 40", "up Up" },
            new[] { "frames 400", "down Up", "frames 60", "up Up" },
            new[] { "frames 550", "down Up", "frames 80", "up Up" },
        };

        public static Play StartedMission1()
        {
            Play play = new Play();
            play.Run("frames 200", "click ButtonStart");
            play.StartMission(1);
            return play;
        }

        private static float LanderY(string screen)
        {
            return float.Parse(Regex.Match(screen, @"Lander\.png at \(-?\d+, (-?\d+)\)").Groups[1].Value);
        }

        [Fact]
        public void IntroGivesWayToTheTitleScreen()
        {
            using Play play = new Play();
            // The first 100 frames still show the intro, so the title's buttons appear only within
            // the second 100; StartedMission1 relies on 200 frames being enough.
            Assert.DoesNotContain("ButtonStart", play.Run("frames 100"));
            string title = play.Run("frames 100");
            Assert.Contains("button ButtonStart: Start", title);
            Assert.Contains("button ButtonInstructions: Instructions", title);
            Assert.Contains("button ButtonHighScore: High score", title);
            Assert.Contains("button ButtonDropFeedback: Feedback", title);
        }

        [Fact]
        public void StartCountsDownThenShowsTheStage()
        {
            using Play play = new Play();
            play.Run("frames 200", "click ButtonStart");
            // Until runs one frame at a time and returns the first screen that shows the text, so
            // this is the countdown's first screen.
            string countdown = play.Until("Prepare for mission 1");
            Assert.Contains("text TextStageNameText: Touchdown", countdown);
            Assert.Matches(@"TextStageCountdownText: \d", countdown);
            // Passing false waits for the countdown text to go, which is the moment StartMission
            // also treats as the first frame of the mission.
            play.Until("Prepare for mission", false);
            string stage = play.Run("frames 1");
            foreach (string picture in new[] { "Asteriod1.png", "LandingPad.png", "Lander.png", "Arrow.png" })
                Assert.Contains(picture, stage);
            Assert.Contains("Fuel: 100%", stage);
            Assert.Contains("Score: 0", stage);
        }

        [Fact]
        public void UpThrustsWithFlameAndSoundAndTheViewFollows()
        {
            using Play play = StartedMission1();
            string flying = play.Run("down Up", "frames 30");
            Assert.Contains("RocketFlame", flying);
            Assert.Contains("sound SoundRocket playing", flying);
            Assert.Contains("Fuel: 98%", flying);
            Assert.True(LanderY(flying) < 0);
            // The lander's world position moves up, to a negative Y, while its screen position
            // stays at (400, 300); that fixed screen spot is how the view following the lander is
            // checked.
            Assert.Matches(@"Lander\.png at \(0, -\d+\), on screen \(400, 300\)", flying);
            Assert.DoesNotContain("RocketFlame", play.Run("up Up", "frames 1"));
            // The pattern accepts 1 to 179 degrees, so ten frames of Right must leave the lander
            // turned clockwise but not yet past 180.
            Assert.Matches(@"Lander\.png .*, turned ([1-9]|[1-9]\d|1[0-7]\d)°", play.Run("down Right", "frames 10"));
            // Thirty frames of Left carry the turn back past zero, and the angle wraps to 300 to
            // 359 rather than going negative.
            Assert.Matches(@"Lander\.png .*, turned (3[0-5]\d)°", play.Run("up Right", "down Left", "frames 30"));
        }

        [Fact]
        public void NoThrustOnceTheFuelIsGone()
        {
            using Play play = StartedMission1();
            string empty = play.Run("down Up", "frames 1700");
            Assert.Contains("Fuel: -0%", empty);
            float y1 = LanderY(play.Run("frames 10")), y2 = LanderY(play.Run("frames 10"));
            // The lander's movement over two successive 10-frame spans, with Up still held, is
            // compared: the second step may differ from the first by at most 2. For example, Y of
            // -900, -880 and -861 gives 19 - 20 = -1, which passes.
            Assert.InRange(y2 - y1 - (y1 - LanderY(empty)), -2, 2);
        }

        [Fact]
        public void SoftLandingsCompleteEachMissionAndTheLastLeadsBackToTheFirst()
        {
            using Play play = StartedMission1();
            play.Run(SoftLanding[0]);
            string bonus = play.Until("Mission completed!");
            Assert.Contains("Bonus 198", play.Until("Bonus"));
            // Holding Up while the bonus is shown must neither burn fuel nor show the flame.
            string bonusWithUp = play.Run("down Up", "frames 30", "up Up");
            Assert.Contains("Fuel: 100%", bonusWithUp);
            Assert.DoesNotContain("RocketFlame", bonusWithUp);
            Assert.Contains("text TextMissionCompletedScore: Score 198", play.Until("Score 198"));
            play.StartMission(2);
            play.Run(SoftLanding[1]);
            play.StartMission(3);
            play.Run(SoftLanding[2]);
            // After mission 3 the game returns to mission 1 but keeps the score: the 589 below is
            // 198 from mission 1 plus 391 from missions 2 and 3.
            Assert.Contains("text TextStageNameText: Touchdown", play.Until("Prepare for mission 1"));
            Assert.Contains("Score: 589", play.Run());
        }

        [Fact]
        public void DoingNothingCrashesTooHard()
        {
            using Play play = StartedMission1();
            string crash = play.Until("Mission Failed!");
            Assert.Contains("Too hard landing", crash);
            Assert.Contains("Images/Explosion/screen1.png", crash);
            // Both Scraps.png and Scraps2.png count, and there must be exactly 6 of them together.
            Assert.Equal(6, Regex.Matches(crash, @"Scraps2?\.png").Count);
            Assert.Contains("button ButtonRestart: Restart", crash);
            Assert.Contains("sound SoundExplosion playing", crash);
        }

        /// <summary>
        /// The other checks a touchdown goes through: turning and thrusting sideways into an
        /// asteroid, and coming down softly but turned more than 0.4 radians.
        /// </summary>
        [Theory]
        [InlineData("You crashed", "frames 20", "down Right", "frames 34", "up Right", "down Left", "frames 34", "up Left", "down Up")]
        [InlineData("Lander tilted too much", "frames 370", "down Up", "frames 40", "up Up", "down Right", "frames 20", "up Right", "down Left", "frames 20", "up Left")]
        public void ACrashTellsItsReason(string reason, params string[] flight)
        {
            using Play play = StartedMission1();
            play.Run(flight);
            Assert.Contains(reason, play.Until("Mission Failed!"));
        }

        [Fact]
        public void RestartBeginsAgainAtMission1AndMainMenuGoesToTheTitle()
        {
            using Play play = StartedMission1();
            play.Run(SoftLanding[0]);
            play.StartMission(2);
            Assert.Contains("Score: 198", play.Run());
            // ButtonRestartCanvas is clicked mid-mission, and the score drops from 198 back to 0.
            string restarted = play.Run("frames 1", "click ButtonRestartCanvas", "frames 1");
            Assert.Contains("Score: 0", restarted);
            play.StartMission(1);
            play.Until("Mission Failed!");
            // Restart must take the game off the failure screen at once, within the screen
            // returned after the click.
            Assert.DoesNotContain("Mission Failed!", play.Run("click ButtonRestart"));
            play.StartMission(1);
            Assert.Contains("button ButtonStart: Start", play.Run("click ButtonMainMenu"));
        }

        [Fact]
        public void InstructionsAndBack()
        {
            using Play play = new Play();
            // The 200 frames get past the intro, so the instructions button exists to click.
            string instructions = play.Run("frames 200", "click ButtonInstructions");
            Assert.Contains("button ButtonBackInstructions: Back", instructions);
            Assert.DoesNotContain("ButtonStart", instructions);
            Assert.Contains("button ButtonStart: Start", play.Run("click ButtonBackInstructions"));
        }
    }
}
