/*
 * Drives the game through Play command scripts to check what it exchanges with play.Site: high
 * scores read and posted, feedback sent, and features reported. Each test builds a Play, may seed
 * play.Site.HighScores, then issues commands such as frames, click, type and press, and asserts on
 * the screen text those commands return.
 */
using System.Collections.Generic;
using Xunit;

namespace Asteriod_Lander.Tests
{
    /// <summary>
    /// High scores, feedback and tracking, through the site's stand-in.
    /// </summary>
    public class SiteJobs
    {
        /// <summary>
        /// Adds entries named P1 to Pcount with scores score+1 to score+count, so Seed(play, 1,
        /// 499) gives P1 500; a count of 0 adds nothing but still visits the page.
        /// </summary>
        private static void Seed(Play play, int count, int score)
        {
            for (int i = 1; i <= count; i++)
                play.Site.HighScores.Add(new KeyValuePair<string, int>("P" + i, score + i));
            // The title's High score page downloads the list, as the game's start did.
            play.Run("frames 200", "click ButtonHighScore", "frames 1", "click ButtonBack");
        }

        [Fact]
        public void AHighScoreCrashAsksForTheNameAndSendsIt()
        {
            using Play play = GameJobs.StartedMission1();
            // Landing mission 1 earns the 198 points that the crash in mission 2 then offers for
            // the list.
            play.Run(GameJobs.SoftLanding[0]);
            play.StartMission(2);
            Assert.Contains("text box textBoxHighScorePlayerName: [Enter your name]", play.Until("Mission Failed!"));
            // Saving while the placeholder is still in the box posts nothing; pressing the box
            // clears it, and saving the empty name posts nothing either.
            play.Run("click ButtonSaveHighScore", "frames 2");
            Assert.Contains("text box textBoxHighScorePlayerName: []", play.Run("press textBoxHighScorePlayerName"));
            play.Run("click ButtonSaveHighScore", "frames 2");
            Assert.Empty(play.Site.HighScores);
            // Only a typed name is posted, paired with the score, and the list shown afterwards no
            // longer has the name box.
            play.Run("type textBoxHighScorePlayerName Ada Lovelace", "click ButtonSaveHighScore");
            string list = play.Until("1. Ada Lovelace 198");
            Assert.Equal(new KeyValuePair<string, int>("Ada Lovelace", 198), Assert.Single(play.Site.HighScores));
            Assert.DoesNotContain("textBoxHighScorePlayerName", list);
        }

        [Fact]
        public void ACrashWithoutAHighScoreShowsTheListAtOnce()
        {
            using Play play = new Play();
            // With one seeded score of 500, crashing in mission 1 goes straight to the High scores
            // list without asking for a name.
            Seed(play, 1, 499);
            play.Run("click ButtonStart");
            play.StartMission(1);
            string crash = play.Until("Mission Failed!");
            Assert.DoesNotContain("textBoxHighScorePlayerName", crash);
            Assert.Contains("text: High scores", crash);
            play.Until("1. P1 500");
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(10, false)]
        public void TheBonusScreenFlashesHighScoreWhenTheScoreWouldEnterTheList(int listed, bool flashes)
        {
            using Play play = new Play();
            // With no entries the score enters the list and the text flashes; ten entries of 1001
            // to 1010 fill the list with scores above 198, so it does not.
            Seed(play, listed, 1000);
            play.Run("click ButtonStart");
            play.StartMission(1);
            play.Run(GameJobs.SoftLanding[0]);
            play.Until("Bonus 198");
            // Two 60-frame runs are joined so the text is caught in both its bold and plain form
            // as it flashes.
            string shown = play.Run("frames 60") + play.Run("frames 60");
            Assert.Equal(flashes, shown.Contains("text TextMissionCompletedHighScoreInProgress: High score! (bold)"));
            Assert.Equal(flashes, shown.Contains("text TextMissionCompletedHighScoreInProgress: High score!\n"));
        }

        [Fact]
        public void TheHighScorePageShowsTheTenBestAndKeepsThemWhenTheSiteIsGone()
        {
            using Play play = new Play();
            // Eleven scores of 1 to 11 are seeded; the page lists only the ten best, P11 down to
            // P2, so P1 is left out.
            Seed(play, 11, 0);
            string page = play.Run("click ButtonHighScore");
            Assert.Contains("text TextHighScores: 1. P11 11\n    2. P10 10\n", page);
            Assert.Contains("10. P2 2\nbutton ButtonBack: Back", page);
            Assert.Contains("button ButtonStart: Start", play.Run("click ButtonBack"));
            // After the site is disposed, reopening the page still shows the list from the earlier
            // download.
            play.Site.Dispose();
            Assert.Contains("1. P11 11", play.Run("click ButtonHighScore", "frames 2"));
        }

        [Fact]
        public void FeedbackReachesTheSiteWhenSent()
        {
            using Play play = new Play();
            // Sending with an empty feedback box posts nothing.
            play.Run("frames 200", "click ButtonDropFeedback", "click ButtonSendFeedback", "frames 2");
            Assert.Empty(play.Site.Feedback);
            play.Run("type textBoxFeedback More levels, please", "click ButtonSendFeedback", "frames 2");
            Assert.Equal("More levels, please", Assert.Single(play.Site.Feedback));
            Assert.Contains("button ButtonStart: Start", play.Run("click ButtonBackFeedback"));
        }

        [Fact]
        public void TheStartAndEachCompletedMissionAreReportedWithTheHost()
        {
            using Play play = GameJobs.StartedMission1();
            // Starting mission 1 has already reported START once, with the host.
            Assert.Equal(new[] { "START\t127.0.0.1" }, play.Site.Features);
            play.Run(GameJobs.SoftLanding[0]);
            play.Until("Mission completed!");
            // The report is checked one frame after the completion message, and LEVEL_1_COMPLETED
            // follows START.
            play.Run("frames 1");
            Assert.Equal(new[] { "START\t127.0.0.1", "LEVEL_1_COMPLETED\t127.0.0.1" }, play.Site.Features);
        }
    }
}
