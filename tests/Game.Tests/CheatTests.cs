/*
 * Checks the cheat menu that the host offers only when started with GAME_CHEATS=1. Each test
 * passes Cheats to Host.RunWith, which sets that variable on the started host process, and
 * compares the result with a run through Host.RunIn, which does not set it.
 */
using Xunit;

namespace Tests
{
    public class CheatTests
    {
        /// <summary>
        /// Name and value for Host.RunWith, which sets it on the host after it has already set LANG
        /// to empty.
        /// </summary>
        static readonly (string, string) Cheats = ("GAME_CHEATS", "1");

        [Fact]
        public void TheCheatGuiButtonOpensTheMenuOnlyWhereCheatsAreAllowed()
        {
            // Printing gui before and after ToggleGuiVisibility shows the menu first hidden, then
            // open, in that order.
            string[] open = { "click PlayButton", "wait 2", "click CheatGuiButton", "wait 1", "show", "gui", "gui ToggleGuiVisibility", "gui" };
            var allowed = Host.RunWith(Cheats, Host.Played(), open);
            var release = Host.RunIn(Host.Played(), open);

            Assert.Contains("Map/CheatGuiActive", Host.Show(allowed, 0));
            Assert.Contains("gui: [ToggleGuiVisibility]\ngui: Configuration\n", allowed);
            Assert.Contains("No active button CheatGuiButton", release);
            Assert.DoesNotContain("Map/CheatsAllowed", Host.Show(release, 0));
            Assert.DoesNotContain("gui: ", release);
        }

        [Fact]
        public void CheatsEditResourcesAndTheConfigurationADecreaseOnlyToTheBalanceAndFinishALevel()
        {
            // Premium starts at 10 from Host.Played. Adding 100 gives 110, taking 100 gives 10,
            // and the second decrease of 100 can take only those 10, which is the spend the
            // tracker reports. Energy falls from 30 by 10 and then by 30, and ends at 0.
            var output = Host.RunWith(Cheats, Host.Played(), "click PlayButton", "wait 2", "click CheatGuiButton", "wait 1", "gui ToggleGuiVisibility",
                "gui PremiumProfile/+100", "gui KeysProfile/+10", "gui EnergyManager/-10", "gui EnergyManager/-30", "gui PremiumProfile/-100", "gui PremiumProfile/-100",
                "gui setEnergyRegenerationSeconds.standardEnergyRegenerationSeconds=60", "gui setEnergyRegenerationSeconds", "show", "gui",
                "gui EnergyManager/+10", "click Level1", "wait 2", "click PlayLevelButton", "wait 3", "gui FinishCurrentLevel", "wait 1", "show");

            Assert.Contains("Tracker: ResourceSpent {type=Premium, amount=10, location=CheatGuiSink}", output);
            Assert.Contains("PremiumText: 0\nEnergyText: 0\n", Host.Show(output, 0));
            Assert.Contains("KeysText: 10\n", Host.Show(output, 0));
            Assert.Contains("gui: standardEnergyRegenerationSeconds: 60\n", output);
            Assert.Contains("Canvas/WinPanel", Host.Show(output, 1));
        }

        [Fact]
        public void ABundledSavegameRestartsTheGameWithIt()
        {
            var output = Host.RunWith(Cheats, Host.Played(), "click PlayButton", "wait 2", "click CheatGuiButton", "wait 1", "gui ToggleGuiVisibility",
                "gui FiveLevelsDone", "wait 3", "show", "click PlayButton", "wait 2", "show");

            // Splitting on the version line gives three parts when that line was printed twice,
            // once at the first start and once at the restart.
            Assert.Equal(3, output.Split("Application version: 1.0").Length);
            Assert.Contains("PremiumText: 500\n", Host.Show(output, 0));
            Assert.Contains("Level5/Done", Host.Show(output, 1));
        }
    }
}
