/*
 * Checks the level scene by driving the game through Host with scripted commands and asserting on
 * the text it prints. It covers building the level from its data file, the lock and energy checks
 * on entry, and starting, pausing, resetting and leaving a run. Each test collects one output
 * string and takes snapshots out of it with Host.Show by their position among the show commands,
 * so index 0 is the first snapshot. Most tests go through the local Play helper, which runs the
 * commands in the first level of a Host.Played profile.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>
        /// The commands run once the level has been entered, so a script begins on the level's
        /// start panel.
        /// </summary>
        static string Play(params string[] commands)
        {
            return Host.InFirstLevel(Host.Played(), commands);
        }

        [Fact]
        public void EnteringALevelBuildsItFromItsFile()
        {
            var output = Play("show");

            Assert.Contains("Reading Level Level1.ldat", output);
            var level = Host.Show(output, 0);
            Assert.StartsWith("scene: Level\n", level);
            Assert.Contains("Canvas/StartPanel", level);
            Assert.Contains("EnergyCostText: 3\n", level);
        }

        [Fact]
        public void ALockedLevelOrOneWithTooLittleEnergyCannotBeEntered()
        {
            // Level2 is still locked in a plain Host.Played profile, so clicking it and then
            // PlayLevelButton must leave the menu scene in place.
            var output = Host.RunIn(Host.Played(), "click PlayButton", "wait 2", "click Level2", "wait 2", "click PlayLevelButton", "wait 3", "show");
            // This profile has only Intro done and 2 energy stamped with the current time, one
            // below the EnergyCostText of 3 that the first level asks for.
            var tired = Host.InFirstLevel(Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                p.serializedEnergy.energy.Set(2);
                p.serializedEnergy.energyTimestamp = System.DateTime.UtcNow.ToBinary();
            }), "show");

            Assert.StartsWith("scene: MainMenu\n", Host.Show(output, 0));
            Assert.StartsWith("scene: MainMenu\n", Host.Show(tired, 0));
        }

        [Fact]
        public void StartingARunPaysTheLevelAndPlays()
        {
            var output = Play("click StartButton", "wait 2", "show");

            var playing = Host.Show(output, 0);
            Assert.Contains("Canvas/PlayingPanel", playing);
            // A run begins with 3 retries, and ResettingTheLevelStartsItAgain expects one fewer
            // after a reset.
            Assert.Contains("RetriesText: 3\n", playing);
            // The tracked cost is the same 3 that the start panel listed.
            Assert.Contains("Tracker: ResourceSpent {type=Energy, amount=3, location=LevelStart}", output);
        }

        [Fact]
        public void PausingStopsTimeAndResumingReturnsToTheStart()
        {
            // Snapshots 0 and 1 are taken two seconds apart while paused, and snapshot 2 comes
            // after ResumeButton.
            var output = Play("click StartButton", "wait 2", "click PauseButton", "wait 1", "show", "wait 2", "show", "click ResumeButton", "wait 1", "show");

            var paused = Host.Show(output, 0);
            Assert.Contains("layer Windows: Pause", paused);
            Assert.Contains("Canvas/Pause", paused);
            // The run's time stands still while paused.
            Assert.Equal(TimeText(paused), TimeText(Host.Show(output, 1)));
            var resumed = Host.Show(output, 2);
            Assert.Contains("layer Windows: \n", resumed);
            Assert.Contains("Canvas/StartPanel", resumed);
        }

        [Fact]
        public void ResettingTheLevelStartsItAgain()
        {
            // The run has 3 seconds of play before the pause, so a clock below 3 seconds after the
            // reset shows that the time was set back rather than carried on.
            var output = Play("click StartButton", "wait 3", "click PauseButton", "wait 1", "click ResetButton", "wait 3", "show");

            var reset = Host.Show(output, 0);
            Assert.Contains("layer Windows: \n", reset);
            Assert.Contains("Canvas/PlayingPanel", reset);
            // The reset uses one of the 3 retries.
            Assert.Contains("RetriesText: 2\n", reset);
            // TimeText returns text such as "1.2s". The trailing s is trimmed and the rest is
            // parsed with the invariant culture, so the decimal point reads the same under any
            // machine locale.
            Assert.True(float.Parse(TimeText(reset).TrimEnd('s'), System.Globalization.CultureInfo.InvariantCulture) < 3f);
        }

        [Fact]
        public void LeavingTheLevelGoesBackToTheMapWithTheLevelSelectedAndItsTipBadgeEmergesOnceItHasLoaded()
        {
            // Five commands reach the map. Six single-frame steps then each take a snapshot
            // (indices 0 to 5) while loading, and a final wait of 3 gives snapshot 6 once loading
            // is over.
            var output = Play(new[] { "click StartButton", "wait 2", "click PauseButton", "wait 1", "click LeaveButton" }
                .Concat(Enumerable.Repeat(new[] { "frames 1", "show", "look NewTips" }, 6).SelectMany(commands => commands))
                .Concat(new[] { "wait 3", "show", "look NewTips" }).ToArray());

            var map = Host.Show(output, 6);
            Assert.StartsWith("scene: MainMenu\n", map);
            Assert.Contains("layer Screens: Map", map);
            Assert.Contains("Level1/Selected", map);
            // Splitting on "scene: " gives one piece per snapshot. Every piece taken while the
            // loading screen layer was up must lack the badge, and the last piece, taken after
            // loading, must have it.
            var loading = output.Split("scene: ").Where(part => part.Contains("layer LoadingScreen: Loading")).ToList();
            Assert.NotEmpty(loading);
            Assert.All(loading, part => Assert.DoesNotContain("Badge image", part));
            Assert.Contains("Badge image", output.Split("scene: ").Last());
        }

        /// <summary>
        /// Returns the value after the first TimeThisRunText label up to the end of its line, so
        /// "TimeThisRunText: 1.2s\n" gives "1.2s".
        /// </summary>
        static string TimeText(string show)
        {
            var start = show.IndexOf("TimeThisRunText: ", System.StringComparison.Ordinal) + "TimeThisRunText: ".Length;
            return show.Substring(start, show.IndexOf('\n', start) - start);
        }
    }
}
