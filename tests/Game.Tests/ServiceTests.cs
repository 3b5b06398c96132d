using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        [Fact]
        public void ProgressIsReportedToTheGamersNetworkOnlyOnTheMap()
        {
            var output = Host.InFirstLevel(Host.Played(), "click StartButton", "wait 2", "touch Character(Clone) Finish(Clone)", "wait 1", "show",
                "click BackToMapButton", "wait 3");
            var inLevel = output.Substring(0, output.IndexOf("scene: Level", System.StringComparison.Ordinal));

            Assert.Contains("GamersNetwork: achievement PlayerLevel1 10\n", inLevel);
            Assert.DoesNotContain("Trophies200 1\n", inLevel);
            Assert.Contains("GamersNetwork: achievement Trophies200 1\n", output);
            Assert.Contains("GamersNetwork: score Crowns 0\n", output);
        }
    }
}
