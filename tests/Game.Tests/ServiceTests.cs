/*
 * Checks the game's calls to outside services as printed in the output. It covers achievement and
 * score reports, the friend invite tiers and dialog, the rating prompt, and the two-finger hold
 * that opens log sending. State is seeded either through Host.DataPathWithProfile or by writing
 * PlayerPrefs.json into the data path.
 */
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        [Fact]
        public void ProgressIsReportedToTheGamersNetworkOnlyOnTheMap()
        {
            var output = Host.InFirstLevel(Host.Played(), "click StartButton", "wait 2", "touch Character(Clone) Lum(Clone)", "touch Character(Clone) Finish(Clone)", "wait 1", "show",
                "click BackToMapButton", "wait 3");
            // inLevel is everything printed before the snapshot taken in the level, so it holds
            // only what was reported while still playing.
            var inLevel = output.Substring(0, output.IndexOf("scene: Level", System.StringComparison.Ordinal));

            Assert.Contains("GamersNetwork: achievement PlayerLevel1 10\n", inLevel);
            // The trophy achievement and both scores are reported only after BackToMapButton, in
            // the part of the output after that snapshot.
            Assert.DoesNotContain("Trophies200 1\n", inLevel);
            Assert.Contains("GamersNetwork: achievement Trophies200 1\n", output);
            Assert.Contains("GamersNetwork: score Crowns 0\n", output);
            Assert.DoesNotContain("score Jellies", inLevel);
            Assert.Contains("GamersNetwork: score Jellies 1\n", output);
        }

        [Fact]
        public void TheInviteTiersShowWhatTheInvitedFriendsUnlockedAndTheDialogIsAsked()
        {
            var data = Host.Played();
            // The invited friend count is stored as the string "3" under the InvitedFriends key.
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "PlayerPrefs.json"), "{\"InvitedFriends\":\"3\"}");
            var output = Host.RunIn(data, "click PlayButton", "wait 2", "click InviteFriendsButton", "wait 1", "show", "click OpenInviteDialogButton", "wait 1");

            Assert.Contains("Reward2/Unlocked", Host.Show(output, 0));
            Assert.DoesNotContain("Reward3/Unlocked", Host.Show(output, 0));
            Assert.Contains("RemainingPremiumText: 100\n", Host.Show(output, 0));
            Assert.Contains("NativeInviteDialog: invite friends", output);
        }
    

        [Fact]
        public void TheAppIsRatedAfterANewlyFinishedLevelUnlessItWasRatedBefore()
        {
            string[] finishAndShow = { "click StartButton", "wait 2", "touch Character(Clone) Finish(Clone)", "wait 1", "click BackToMapButton", "wait 3", "show" };
            var first = Host.InFirstLevel(Host.Played(), System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(finishAndShow, new[] { "click RateButton", "wait 1" })));
            // This profile has not finished Level1 yet but has already clicked the rating button,
            // so the first finish must not ask again.
            var rated = Host.InFirstLevel(Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                p.serializedStatistics.ratingButtonClicked = true;
            }), finishAndShow);

            Assert.Contains("layer Windows: RatingWindow", Host.Show(first, 0));
            Assert.Contains("AppStoreLink: review page of GooglePlay", first);
            Assert.Contains("Tracker: L001First", rated);
            Assert.DoesNotContain("RatingWindow", Host.Show(rated, 0));
        }

        [Fact]
        public void HoldingTwoFingersStillForThreeSecondsOpensTheLogSending()
        {
            // A one-second hold opens nothing, and the 3.5-second hold opens log sending once,
            // which splits the output into exactly two pieces.
            var output = Host.Run("hold 2 1", "hold 2 3.5");

            Assert.Equal(2, output.Split("UnitySendLog: log sending opened").Length);
        }
    }
}
