/*
 * Walks the main menu's layers: the Screens layer swaps TapToStart for Map, the Windows layer
 * opens Options over the still visible map, and BackButton empties it.
 */
using Xunit;

namespace Tests
{
    public class LayerTests
    {
        [Fact]
        public void ButtonsOpenScreensAndWindowsAndGoBack()
        {
            // Only Options gets a wait, because the other screens change at once.
            var output = Host.RunIn(Host.Played(), "show", "click PlayButton", "show", "click OptionsButton", "wait 1", "show",
                "click BackButton", "show", "click ShopButton", "show");

            Assert.Contains("layer Screens: TapToStart", Host.Show(output, 0));
            Assert.Contains("Canvas/TapToStart", Host.Show(output, 0));
            Assert.Contains("layer Screens: Map", Host.Show(output, 1));
            Assert.Contains("Canvas/Map", Host.Show(output, 1));
            Assert.DoesNotContain("Canvas/TapToStart", Host.Show(output, 1));
            Assert.Contains("layer Windows: Options", Host.Show(output, 2));
            // The map stays visible behind the window, with its new-tips badge.
            Assert.Contains("Canvas/Map, Map/NewTips, ", Host.Show(output, 2));
            Assert.Contains("Canvas/Options", Host.Show(output, 2));
            Assert.Contains("layer Windows: \n", Host.Show(output, 3));
            Assert.DoesNotContain("Canvas/Options", Host.Show(output, 3));
            // The disabled shop button changes nothing.
            Assert.Equal(Host.Show(output, 3), Host.Show(output, 4));
        }
    }
}
