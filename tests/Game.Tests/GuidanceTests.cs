/*
 * Follows tips and tutorials through one played profile. Tips appear in the host output as they
 * are added, the news screen marks them read, and a tutorial seen once is not shown again.
 */
using Xunit;

namespace Tests
{
    public class GuidanceTests
    {
        [Fact]
        public void TipsAreAddedUnreadWithTheirBadgeAsTheirRequirementsAreMetReadInTheNewsAndTheLevelShowsOne()
        {
            // The checkpoint tip must appear only after the first level scene has loaded.
            var output = Host.RunIn(Host.Played(), "click PlayButton", "wait 2", "show", "click NewsButton", "wait 1", "show", "click CloseNewsButton", "wait 1",
                "click NewsButton", "wait 1", "show", "click CloseNewsButton", "wait 1", "click Level1", "wait 2", "click PlayLevelButton", "wait 3", "show",
                "click StartButton", "wait 2", "touch Character(Clone) Finish(Clone)", "wait 1");
            // Cuts the output at the first level scene. IndexOf returns -1 when no level loaded,
            // and Substring then throws.
            var beforeLevel = output.Substring(0, output.IndexOf("scene: Level", System.StringComparison.Ordinal));

            Assert.Contains("TipManager added new Tip: LC_ProTipJump -- read: False", beforeLevel);
            Assert.DoesNotContain("LC_ProTipCheckpoint", beforeLevel);
            Assert.Contains("Map/NewTips", Host.Show(output, 0));
            Assert.Contains("TipText: Jump off a wall to reach higher", Host.Show(output, 1));
            Assert.Contains("LC_ProTipJump/New", Host.Show(output, 1));
            // Once the news have been closed, the tips are read.
            Assert.Contains("TipText: Jump off a wall to reach higher", Host.Show(output, 2));
            Assert.DoesNotContain("LC_ProTipJump/New", Host.Show(output, 2));
            Assert.DoesNotContain("Map/NewTips", Host.Show(output, 2));
            Assert.Contains("ProTipText: Jump off a wall to reach higher", Host.Show(output, 3));
            Assert.Contains("TipManager added new Tip: LC_ProTipCheckpoint -- read: False", output);
        }

        [Fact]
        public void ATutorialIsShownOnceAndThenCountsAsCompleted()
        {
            // The second touch of Barrier, after CloseTutorialButton and a restart, must leave the
            // playing panel on screen.
            var output = Host.InFirstLevel(Host.Played(), "click StartButton", "wait 2", "touch Character(Clone) Barrier", "wait 0.5", "show",
                "click CloseTutorialButton", "wait 1", "click StartButton", "wait 1", "touch Character(Clone) Barrier", "wait 0.5", "show");

            Assert.Contains("TutorialText: A higher player level breaks this barrier", Host.Show(output, 0));
            Assert.Contains("Canvas/PlayingPanel", Host.Show(output, 1));
            Assert.DoesNotContain("Canvas/Tutorial", Host.Show(output, 1));
        }
    }
}
