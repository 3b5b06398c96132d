/*
 * Checks rewarded and full-screen videos: the key video and its cooldown, the full-screen ad at
 * level start together with the retries video, and the free checkpoint respawn by video. Profiles
 * seeded with Host.DataPathWithProfile set the watch counts and times so that a cooldown has
 * already run out.
 */
using System;
using Xunit;

namespace Tests
{
    public class VideoTests
    {
        [Fact]
        public void AKeyVideoPlaysOnceItsCooldownEndedThenWaitsItsCooldownAgain()
        {
            var data = Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                p.serializedStatistics.rewardedVideoWatchCounts["Key"] = 1;
                // The last key video is 11 minutes old, long enough for the button to be available
                // in snapshot 0.
                p.lastRewardedVideoWatchTimeTicks["Key"] = DateTime.UtcNow.AddMinutes(-11).Ticks;
            });
            var output = Host.RunIn(data, "click PlayButton", "wait 2", "click KeysButton", "wait 1", "show",
                "click KeyVideoButton", "wait 2", "click CollectButton", "wait 2", "click KeysButton", "wait 1", "show", "click KeyVideoButton", "wait 1");

            Assert.Contains("KeysStore/KeyVideoAvailable", Host.Show(output, 0));
            Assert.Contains("KeysText: 1\n", Host.Show(output, 1));
            // After watching, the text counts down in two-digit minutes and seconds, and the
            // second click finds the button inactive.
            Assert.Matches("KeyVideoText: Next video in\n\\d\\dm\\d\\ds\n", Host.Show(output, 1));
            Assert.DoesNotContain("KeyVideoAvailable", Host.Show(output, 1));
            Assert.Contains("No active button KeyVideoButton", output);
        }

        [Fact]
        public void ALevelStartsWithAFullScreenAdAndItsVideoRefillsTheRetriesWithoutEnergy()
        {
            // RetriesVideoButton is clicked from the start panel and starts play with full
            // retries, and no LevelStart energy spend is tracked.
            var output = Host.InFirstLevel(Host.Played(), "click RetriesVideoButton", "wait 2", "show");

            Assert.Contains("AdProvider: full-screen ad LevelStart", output);
            Assert.Contains("RetriesText: 3\n", Host.Show(output, 0));
            Assert.Contains("Canvas/PlayingPanel", Host.Show(output, 0));
            Assert.DoesNotContain("location=LevelStart", output);
        }

        [Fact]
        public void ACheckpointVideoRespawnsForFree()
        {
            // This uses the same checkpoint setup as PlayTests, but respawning through the video
            // button spends no premium.
            var output = Host.InFirstLevel(Host.Played(), "click StartButton", "wait 2", "touch Character(Clone) Trigger", "wait 1",
                "touch Character(Clone) Spikes(Clone)", "wait 1", "click CheckpointVideoButton", "wait 3", "show");

            Assert.Contains("Tracker: VideoForCheckpointsDeliv", output);
            Assert.DoesNotContain("CheckpointUse", output);
            Assert.Contains("Canvas/PlayingPanel", Host.Show(output, 0));
        }
    }
}
