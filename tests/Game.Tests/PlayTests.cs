/*
 * Checks play inside the first level: jumping, each surface type, hazards with retries and energy,
 * checkpoint respawns, the crown reveal and finishing. Scripts use touch to bring the character
 * into contact with a named object, key J and tap as jump input, and where to print positions. The
 * tests then compare the jump counter and the panels in the snapshots that Host.Show takes out.
 * The local Play helper runs the scripts in the first level of a Host.Played profile.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        static string Play(params string[] commands)
        {
            return Host.InFirstLevel(Host.Played(), commands);
        }

        [Fact]
        public void JumpingWorksOnlyWhilePlaying()
        {
            // The first key J and tap come before StartButton and count nothing. After the start,
            // touching ground and tapping counts one jump, and the key J while paused leaves the
            // count at one.
            var output = Play("key J", "tap", "show", "click StartButton", "wait 2", "touch Character(Clone) Ground(Clone)", "tap", "show",
                "click PauseButton", "wait 1", "key J", "show");

            Assert.Contains("JumpsText: 0\n", Host.Show(output, 0));
            Assert.Contains("JumpsText: 1\n", Host.Show(output, 1));
            Assert.Contains("JumpsText: 1\n", Host.Show(output, 2));
        }

        [Fact]
        public void EachSurfaceHoldsTheCharacterForItsJump()
        {
            // Each group touches one surface, jumps and takes a snapshot, so snapshot i must show
            // i+1 jumps.
            var output = Play("click StartButton", "wait 2",
                "touch Character(Clone) Bouncy(Clone)", "key J", "wait 0.2", "show",
                "touch Character(Clone) Wall(Clone)", "key J", "wait 0.2", "show",
                "touch Character(Clone) Sticky(Clone)", "where Character(Clone)", "wait 0.5", "where Character(Clone)", "key J", "wait 0.2", "show",
                "touch Character(Clone) BarrelBody", "wait 0.2", "key J", "wait 0.5", "show", "where Sticky(Clone)");

            for (var i = 0; i < 4; i++)
                Assert.Contains("JumpsText: " + (i + 1) + "\n", Host.Show(output, i));
            // The sticky surface stays where the level puts it, and holds the character until it jumps.
            Assert.Contains("Sticky(Clone) at 9, 2\n", output);
            // The first two matches are the two where commands on the character, taken half a
            // second apart while it touches the sticky surface. Equal positions show that it was
            // held still.
            var held = System.Text.RegularExpressions.Regex.Matches(output, "Character\\(Clone\\) at .*");
            Assert.Equal(held[0].Value, held[1].Value);
            // No surface contact or jump may print an exception.
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AHazardKillsAndTheLevelStartsAgain()
        {
            // One death followed by one retry. It is played twice below, after the first death and
            // retry of the main script.
            string[] dieAndRetry = { "touch Character(Clone) Spikes(Clone)", "wait 1", "click RetryButton", "wait 3" };
            // The run starts with 3 retries. The first retry leaves 2 (snapshot 1), and the two
            // dieAndRetry rounds use up the last 2, so the fourth death shows NoRetries in
            // snapshot 2.
            var output = Play(new[] { "click StartButton", "wait 2", "touch Character(Clone) Spikes(Clone)", "wait 1", "show", "click RetryButton", "wait 3", "show" }
                .Concat(dieAndRetry).Concat(dieAndRetry).Concat(new[] { "touch Character(Clone) Spikes(Clone)", "wait 1", "show", "click ResetButton", "wait 3", "show" }).ToArray());

            Assert.Contains("Canvas/DeadPanel", Host.Show(output, 0));
            // No checkpoint trigger was touched and retries remain, so the first death offers
            // neither of these options.
            Assert.DoesNotContain("DeadPanel/CheckpointAvailable", Host.Show(output, 0));
            Assert.DoesNotContain("DeadPanel/NoRetries", Host.Show(output, 0));
            var again = Host.Show(output, 1);
            Assert.Contains("Canvas/PlayingPanel", again);
            Assert.Contains("RetriesText: 2\n", again);
            // With the retries used up, the level starts again paid with energy.
            Assert.Contains("DeadPanel/NoRetries", Host.Show(output, 2));
            Assert.Contains("Canvas/PlayingPanel", Host.Show(output, 3));
            // Energy is spent twice: once for StartButton and once for the reset after the retries
            // ran out.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, "ResourceSpent \\{type=Energy").Count);
        }

        [Fact]
        public void RespawningAtACheckpointCostsPremiumUnlessUnlimited()
        {
            // The Trigger touch comes before the death, so the dead panel offers the checkpoint.
            string[] dieAfterCheckpoint = { "click StartButton", "wait 2", "touch Character(Clone) Trigger", "wait 1",
                "touch Character(Clone) Spikes(Clone)", "wait 1", "show", "click CheckpointButton", "wait 3", "show" };
            var paid = Play(dieAfterCheckpoint);
            // The same script runs with a profile that owns unlimited checkpoints. It pays
            // nothing, and its dead panel shows the unlimited state.
            var unlimited = Host.InFirstLevel(Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                p.unlimitedCheckpointsShopPackageBought.Set(true);
            }), dieAfterCheckpoint);

            // Without the package, a checkpoint respawn costs 10 premium.
            Assert.Contains("Tracker: ResourceSpent {type=Premium, amount=10, location=CheckpointUse}", paid);
            Assert.Contains("Canvas/PlayingPanel", Host.Show(paid, 1));
            Assert.DoesNotContain("CheckpointAvailable/UnlimitedCheckpoints", Host.Show(paid, 0));
            Assert.DoesNotContain("CheckpointUse", unlimited);
            Assert.Contains("CheckpointAvailable/UnlimitedCheckpoints", Host.Show(unlimited, 0));
            Assert.Contains("Canvas/PlayingPanel", Host.Show(unlimited, 1));
        }

        [Fact]
        public void TheCrownIsRevealedWhenTheSpecialTrophyIsFirstUnlocked()
        {
            // Special trophies are open to a player who has been far enough; the first level already
            // has one of its three normal trophies.
            var data = Host.DataPathWithProfile(p =>
            {
                p.serializedStatistics.specialTrophyUnlocked = true;
                p.serializedLevels.Add(Host.Done("Intro"));
                p.serializedLevels.Add(Host.Done("Level1", 2));
            });
            // Snapshot 0 is the win panel before RevealCrownButton is clicked, and it must not
            // show the crown yet.
            var output = Host.InFirstLevel(data, "click StartButton", "wait 2", "touch Character(Clone) Finish(Clone)", "wait 1", "show",
                "click RevealCrownButton", "wait 1", "show");

            Assert.DoesNotContain("WinPanel/CrownReveal", Host.Show(output, 0));
            Assert.Contains("WinPanel/CrownReveal", Host.Show(output, 1));
        }

        [Fact]
        public void FinishingALevelMarksItDoneAndSelectsTheNext()
        {
            var data = Host.Played();
            string[] finish = { "click StartButton", "wait 2", "touch Character(Clone) Finish(Clone)", "wait 1" };
            // Both runs share the same data. The first run ends with quit, so the second starts
            // from the saved profile with Level1 done.
            var first = Host.InFirstLevel(data, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(finish, new[]
                { "show", "click BackToMapButton", "wait 3", "show", "click MiniGameBackButton", "wait 1", "show", "quit" })));
            var again = Host.InFirstLevel(data, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(finish, new[]
                { "click BackToMapButton", "wait 3", "show" })));

            Assert.Contains("Canvas/WinPanel", Host.Show(first, 0));
            // First-time finish events appear only in the first run. The second run finishes the
            // same level again without them.
            Assert.Contains("Tracker: L001First", first);
            Assert.Contains("Tracker: ResourceReceived {type=Keys, amount=1, location=FirstTimeLevelTrophy}", first);
            // A new trophy opens the mini-game over the map.
            Assert.Contains("layer Screens: MiniGame", Host.Show(first, 1));
            var map = Host.Show(first, 2);
            Assert.Contains("Level1/Done", map);
            Assert.Contains("Level2/Selected", map);
            Assert.Contains("KeysText: 2\n", map);
            Assert.DoesNotContain("L001First", again);
            // On the second run the map comes back with Level1 selected, not the level after it.
            Assert.Contains("Level1/Selected", Host.Show(again, 0));
        }
    }
}
