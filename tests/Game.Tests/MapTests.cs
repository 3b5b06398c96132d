/*
 * Checks the map screen of the main menu: which nodes it lists, the state each one shows, what
 * clicking locked, unlocked, barrier and chest nodes does, and the opening story. Profiles come
 * from Host.Played, with levels optionally marked done through Host.Done. Each test opens the map
 * with PlayButton before asserting on the snapshots that Host.Show takes out of the output.
 */
using Xunit;

namespace Tests
{
    public class MapTests
    {
        [Fact]
        public void TheMapShowsTheNodesOfBothPackagesAndTheirStates()
        {
            // With Level1 done, the next node Level2 is unlocked, while Level3 further on stays
            // locked.
            var output = Host.RunIn(Host.Played(Host.Done("Level1")), "click PlayButton", "wait 2", "show");

            var map = Host.Show(output, 0);
            foreach (var node in new[] { "Intro", "Level1", "Level2", "Chest1", "Gate1", "Level3", "Level4", "Level5" })
                Assert.Contains("Label: " + node + "\n", map);
            Assert.Contains("Intro/Done", map);
            Assert.Contains("Level1/Done", map);
            Assert.Contains("Level2/Unlocked", map);
            Assert.DoesNotContain("Level2/Done", map);
            Assert.DoesNotContain("Level3/Unlocked", map);
            // The spacer row of the level table, which has no name, adds no node.
            Assert.DoesNotContain("Label: \n", map);
        }

        [Fact]
        public void AnUnlockedLevelOpensItsInfoWindowAndALockedOneDoesNothing()
        {
            // Level2 is locked in a plain Host.Played profile, so snapshot 0 shows no window.
            // Clicking the unlocked Level1 then opens its info window in snapshot 1.
            var output = Host.RunIn(Host.Played(), "click PlayButton", "wait 2", "click Level2", "wait 1", "show", "click Level1", "wait 2", "show");

            Assert.Contains("layer Windows: \n", Host.Show(output, 0));
            var info = Host.Show(output, 1);
            Assert.Contains("layer Windows: LevelInfo", info);
            Assert.Contains("LevelName: Level1\n", info);
            // A level that was never finished has no best time to show.
            Assert.Contains("BestTime: ---\n", info);
        }

        [Fact]
        public void ATrophyBarrierOpensOnlyWithEnoughTrophies()
        {
            // Numbers after a level name give its trophies, so few holds one trophy and enough
            // holds three. The chest is done in both, which leaves the trophy count as the only
            // difference.
            var few = Host.Played(Host.Done("Level1", 1), Host.Done("Level2"), Host.Done("Chest1"));
            var enough = Host.Played(Host.Done("Level1", 1, 2), Host.Done("Level2", 1), Host.Done("Chest1"));

            var shut = Host.Show(Host.RunIn(few, "click PlayButton", "wait 2", "click Gate1", "wait 2", "show"), 0);
            var open = Host.Show(Host.RunIn(enough, "click PlayButton", "wait 2", "click Gate1", "wait 2", "show"), 0);

            Assert.Contains("Gate1/Unlocked", shut);
            Assert.DoesNotContain("Gate1/Done", shut);
            Assert.Contains("Gate1/Done", open);
            // Opening the barrier also moves the selection on to Level3.
            Assert.Contains("Level3/Selected", open);
        }

        [Fact]
        public void TheFirstStoryShowsAndClosingItSelectsTheNextLevel()
        {
            // Host.Run starts without a profile, so Intro is not yet done and its story window is
            // open on the map.
            var output = Host.Run("click PlayButton", "wait 2", "show", "click CloseStoryButton", "wait 2", "show");

            var story = Host.Show(output, 0);
            Assert.Contains("layer Windows: Story", story);
            Assert.Contains("StoryText: Once upon a time...", story);
            var closed = Host.Show(output, 1);
            Assert.Contains("layer Windows: \n", closed);
            Assert.Contains("Intro/Done", closed);
            Assert.Contains("Level1/Selected", closed);
        }

        [Fact]
        public void AMapChestIsDoneAndHandsOnItsReward()
        {
            // With Level1 and Level2 done, clicking the chest marks it done and tracks 50 premium
            // received.
            var output = Host.RunIn(Host.Played(Host.Done("Level1"), Host.Done("Level2")), "click PlayButton", "wait 2", "click Chest1", "wait 2", "show");

            Assert.Contains("Chest1/Done", Host.Show(output, 0));
            Assert.Contains("Tracker: ResourceReceived {type=Premium, amount=50", output);
        }
    }
}
