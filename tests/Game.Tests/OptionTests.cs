/*
 * Checks the options window, the system language and the back key. It covers the volume and
 * notification settings and how they persist across runs, texts chosen by the system language, and
 * Escape closing windows, pausing a level and asking before the game quits. Tests of persistence
 * reuse one data path for two runs and compare the second run's output, or Host.SavedProfile, with
 * what the first run set.
 */
using Xunit;

namespace Tests
{
    public class OptionTests
    {
        [Fact]
        public void AVolumeIsAppliedToItsCategoryAndKeptAcrossARestartWhereTheMusicPlays()
        {
            var data = Host.Played();
            // MusicSlider is set to 0.3 twice with a snapshot in between, so the second setting
            // changes nothing.
            var output = Host.RunIn(data, "click PlayButton", "wait 2", "click OptionsButton", "wait 1", "set MusicSlider 0.3", "set EffectSlider 0.6",
                "show", "set MusicSlider 0.3", "show");
            // The restart enters the first level with the same data and no commands, so any volume
            // lines in its output come from the saved options.
            var restarted = Host.InFirstLevel(data);

            Assert.Contains("AudioController: play menu_music", output);
            Assert.Contains("AudioController: Music volume 0.3\n", output);
            // Piece 2 of the split is everything after the second snapshot marker, where 0.3 was
            // set again. No volume line there means an unchanged value is not applied a second
            // time.
            Assert.DoesNotContain("volume", output.Split("scene: ")[2]);
            // On start both saved volumes are applied in this order, before the level music plays.
            Assert.Contains("AudioController: Music volume 0.3\nAudioController: Effects volume 0.6\n", restarted);
            Assert.Contains("AudioController: play level_music", restarted);
        }
    

        [Fact]
        public void NotificationsAreTurnedOffAndOnAndTheOptionIsSaved()
        {
            var data = Host.Played();
            // The profile is read right after the first run to capture the off value, because the
            // second run on the same data overwrites it.
            Host.RunIn(data, "click PlayButton", "wait 2", "click OptionsButton", "wait 1", "set NotificationsToggle false");
            var off = Host.SavedProfile(data).serializedOptions.showNotifications;
            Host.RunIn(data, "click PlayButton", "wait 2", "click OptionsButton", "wait 1", "set NotificationsToggle true");

            Assert.False(off);
            Assert.True(Host.SavedProfile(data).serializedOptions.showNotifications);
        }
    

        [Fact]
        public void TheSystemLanguageSelectsItsTexts()
        {
            // LANG is set to a German locale for this run. The game must then report German and
            // find every text it looks up.
            var output = Host.RunWith(("LANG", "de_DE.UTF-8"), Host.Played(), "click PlayButton", "wait 2", "click KeysButton", "wait 1", "show",
                "click CloseKeysStoreButton", "wait 1", "click InviteFriendsButton", "wait 1", "show");

            Assert.Contains("SystemLanguage=German", output);
            Assert.Contains("KeyVideoText: Video ansehen", Host.Show(output, 0));
            Assert.Contains("InvitedFriendsText: Freunde eingeladen\n", Host.Show(output, 1));
            Assert.DoesNotContain("Unknown textID", output);
        }
    

        [Fact]
        public void TheBackKeyClosesAWindowPausesALevelAndQuitsFromTheMapAfterConfirmation()
        {
            // Escape first closes the options window. On the bare map it then opens the exit
            // confirmation, and its ExitButton quits.
            var map = Host.RunIn(Host.Played(), "click PlayButton", "wait 2", "click OptionsButton", "wait 1", "show", "key Escape", "wait 1", "show",
                "key Escape", "wait 1", "show", "click ExitButton", "wait 1", "show");
            // In a running level, Escape opens the pause window instead.
            var level = Host.InFirstLevel(Host.Played(), "click StartButton", "wait 2", "key Escape", "wait 1", "show");

            Assert.Contains("VersionText: 1.0\n", Host.Show(map, 0));
            Assert.Contains("layer Windows: \n", Host.Show(map, 1));
            Assert.Contains("layer Windows: ExitConfirmation", Host.Show(map, 2));
            // Four pieces mean three snapshots: the show after ExitButton printed no scene because
            // the game had already quit.
            Assert.Equal(4, map.Split("scene: ").Length);
            Assert.Contains("layer Windows: Pause", Host.Show(level, 0));
        }
    }
}
