/*
 * Checks how the profile is created, saved and loaded. A first start builds a fresh profile, quit
 * writes Cloud/Profile.dat under the data path, the next start reads it back, and contents that
 * cannot be read are replaced with a new profile. A fresh profile shows 10 premium and 30 energy,
 * and these tests check those values.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class ProfileTests
    {
        [Fact]
        public void FirstStartCreatesTheInitialProfile()
        {
            var output = Host.Run("show");

            Assert.Contains("No profile exists. Creating new profile.", output);
            Assert.Contains("Tracker: FirstAppLaunch", output);
            Assert.Contains("PremiumText: 10\n", output);
            Assert.Contains("EnergyText: 30\n", output);
        }

        [Fact]
        public void QuitSavesTheProfileAndTheNextStartLoadsIt()
        {
            var data = Host.NewDataPath();
            // quit writes the profile, so the next run on the same data must read it rather than
            // create a new one.
            Host.RunIn(data, "quit");
            Assert.True(File.Exists(Path.Combine(data, "Cloud", "Profile.dat")));

            var output = Host.RunIn(data, "show");

            Assert.Contains("Reading Profile", output);
            Assert.DoesNotContain("Creating new profile", output);
            Assert.DoesNotContain("FirstAppLaunch", output);
            Assert.Contains("PremiumText: 10\n", output);
            Assert.Contains("EnergyText: 30\n", output);
        }

        [Fact]
        public void ADamagedProfileIsReplacedByAFreshOne()
        {
            var data = Host.NewDataPath();
            Directory.CreateDirectory(Path.Combine(data, "Cloud"));
            // Plain text that cannot be deserialized as a profile.
            File.WriteAllText(Path.Combine(data, "Cloud", "Profile.dat"), "no profile");

            var output = Host.RunIn(data, "show");

            Assert.Contains("Error: Deserializing persistent profile failed! Creating new Profile.", output);
            Assert.Contains("PremiumText: 10\n", output);
        }
    }
}
