/*
 * Checks energy, premium, keys and the player level on profiles from Profile, which also sets how
 * long ago energy last changed. Each run is a separate host process, and later runs on the same
 * data path see what an earlier run saved.
 */
using System;
using Xunit;

namespace Tests
{
    public class EconomyTests
    {
        /// <summary>
        /// The energy timestamp is now minus secondsSinceEnergyChange, stored with
        /// DateTime.ToBinary. With 0, energy has just changed, so nothing has regenerated yet.
        /// Rewards are queued by their ids for the main menu.
        /// </summary>
        static string Profile(int premium, int energy, double secondsSinceEnergyChange = 0, params Reward[] ungathered)
        {
            return Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                p.serializedResources.premium1.Set(premium);
                p.serializedEnergy.energy.Set(energy);
                p.serializedEnergy.energyTimestamp = DateTime.UtcNow.AddSeconds(-secondsSinceEnergyChange).ToBinary();
                Host.Queue(p, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(ungathered, r => r.rewardId)));
            });
        }

        [Fact]
        public void EnergyRegeneratesWhileAwayUpToTheMaximum()
        {
            var partly = Host.RunIn(Profile(10, 5, 650), "click EnergyButton", "wait 1", "show");
            // 100000 s at 300 s an energy would give about 333 energy, but regeneration stops at
            // 20.
            var longAway = Host.RunIn(Profile(10, 5, 100000), "show");
            // A fresh data path has no profile file. It shows 30 energy, above the regeneration
            // cap, with no timed refill running.
            var full = Host.Run("wait 5", "show");

            // 5 energy plus 650 / 300 = 2 whole periods gives 7.
            Assert.Contains("EnergyText: 7\n", partly);
            // 650 s at 300 s an energy leaves 50 s of the next period done, less the seconds that the run takes.
            Assert.Matches("NextEnergyText: Next energy in 04m(0\\d|10)s", partly);
            Assert.Contains("EnergyText: 20\n", longAway);
            Assert.Contains("EnergyText: 30\n", full);
            Assert.DoesNotContain("TimedEnergyRefill", full);
        }

        [Fact]
        public void RefillingEnergyCostsPremiumAndDoesNothingWhenFull()
        {
            var output = Host.RunIn(Profile(100, 5), "click EnergyButton", "wait 1", "click RefillEnergyButton", "wait 2", "show",
                "click CollectButton", "click EnergyButton", "wait 1", "click RefillEnergyButton", "wait 2", "show");

            var refilled = Host.Show(output, 0);
            // The refill costs 30 premium, from 100 to 70, and fills energy to 20. The second
            // refill, with energy already full, spends nothing.
            Assert.Contains("PremiumText: 70\n", refilled);
            Assert.Contains("EnergyText: 20\n", refilled);
            Assert.Contains("layer Windows: RewardWindow", refilled);
            Assert.Contains("PremiumText: 70\n", Host.Show(output, 1));
        }

        [Fact]
        public void BuyingKeysCostsPremiumAndFailsWithoutEnough()
        {
            var output = Host.RunIn(Profile(150, 5), "click KeysButton", "wait 1", "click BuyKeysButton", "show", "click BuyKeysButton", "show");

            // One purchase costs 100 premium, from 150 to 50, and gives 3 keys. The second
            // purchase, with 50 left, throws InvalidOperationException, which the host prints, and
            // keys stay at 3.
            Assert.Contains("PremiumText: 50\n", Host.Show(output, 0));
            Assert.Contains("KeysText: 3\n", Host.Show(output, 0));
            Assert.Contains("Exception: System.InvalidOperationException", output);
            Assert.Contains("KeysText: 3\n", Host.Show(output, 1));
        }

        [Fact]
        public void AQueuedRewardWaitsAcrossARestartAndIsGrantedInTheMenu()
        {
            var data = Profile(10, 5, 0, new Reward("KEY_2"));
            // Before PlayButton is pressed, the queued KEY_2 is not yet granted.
            var first = Host.RunIn(data, "show", "quit");
            var second = Host.RunIn(data, "click PlayButton", "wait 3", "show", "click CollectButton", "quit");
            // The grant was saved by quit, so the third run shows 2 keys and no reward window.
            var third = Host.RunIn(data, "click PlayButton", "wait 3", "show");

            Assert.Contains("KeysText: 0\n", first);
            var granted = Host.Show(second, 0);
            Assert.Contains("layer Windows: RewardWindow", granted);
            Assert.Contains("RewardHeader: Keys\n", granted);
            Assert.Contains("KeysText: 2\n", granted);
            Assert.Contains("KeysText: 2\n", third);
            Assert.DoesNotContain("RewardWindow", third);
        }

        [Fact]
        public void JelliesRaiseThePlayerLevelAndQueueItsReward()
        {
            var output = Host.RunIn(Profile(10, 5, 0, new Reward("JELLIES_60")), "click PlayButton", "wait 3", "show", "click CollectButton", "wait 3", "show");

            var jellies = Host.Show(output, 0);
            // 60 jellies pass the 50 needed at level 1, leaving 10 of level 2's 100. The level-up
            // reward adds 10 gems, taking premium from 10 to 20.
            Assert.Contains("PlayerLevelText: 2\n", jellies);
            Assert.Contains("PlayerJelliesText: 10/100\n", jellies);
            var levelUp = Host.Show(output, 1);
            Assert.Contains("RewardHeader: Gems\n", levelUp);
            Assert.Contains("RewardPlayerLevel: 2\n", levelUp);
            Assert.Contains("PremiumText: 20\n", levelUp);
        }
    }
}
