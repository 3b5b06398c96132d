/*
 * Checks the in-app shop: failed purchases and restores, a paid purchase, and restoring owned
 * packages on a new install. Purchases run through Host.Run fail, while Host.RunHere with the
 * Approve setting lets them succeed. The tests of this class share a named collection.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit does not run tests of the same collection in parallel, so the RunHere runs in this
    /// class follow one another.
    /// </summary>
    [Collection("Host in this process")]
    public class ShopTests
    {
        /// <summary>
        /// Names a type, a member and the value that RunHere is given for it. Runs that receive it
        /// have their purchases succeed.
        /// </summary>
        static readonly (string, string, object) Approve = ("TordeRel.InAppStore.InAppStore", "approvePurchasesForTests", true);
        /// <summary>
        /// Opens the premium shop from the map, buys the small coin pack and ends with a snapshot.
        /// </summary>
        static readonly string[] BuySmallCoins = { "click PlayButton", "wait 2", "click PremiumButton", "wait 1", "click Buy_coins_small", "wait 2", "show" };

        [Fact]
        public void AnUnpaidPurchaseShowsItsErrorUntilDismissed()
        {
            var output = Host.Run(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(BuySmallCoins, new[] { "click ConfirmErrorButton", "wait 1", "show" })));

            Assert.Contains("PurchaseErrorText: Purchase failed!", Host.Show(output, 0));
            // Premium stays at the 10 a fresh profile has.
            Assert.Contains("PremiumText: 10\n", Host.Show(output, 0));
            Assert.DoesNotContain("CoinsShop/PurchaseError", Host.Show(output, 1));
            Assert.Contains("Tracker: PremiumShopEntered1st {ShopEnteredFromWhere=Map", output);
        }

        [Fact]
        public void AnUnpaidRestoreFails()
        {
            var output = Host.Run("click PlayButton", "wait 2", "click CharactersButton", "wait 1", "click PremiumButton", "wait 1", "click RestorePurchasesButton", "wait 1", "show");

            Assert.Contains("Purchase of  failed: Restore failed", output);
            Assert.Contains("PurchaseErrorText: Purchase failed!", Host.Show(output, 0));
            Assert.Contains("Tracker: PremiumShopEntered {ShopEnteredFromWhere=CharacterScreen}", output);
        }

        [Fact]
        public void APaidPurchaseGrantsItsPackageOnce()
        {
            var output = Host.RunHere(Host.NewDataPath(), Approve, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(BuySmallCoins, new[] { "click CollectButton", "wait 3", "show", "quit" })));

            Assert.DoesNotContain("CoinsShop/PurchaseError", Host.Show(output, 0));
            // The fresh 10 premium plus the pack's 100 gives 110 after CollectButton.
            Assert.Contains("PremiumText: 110\n", Host.Show(output, 1));
        }

        [Fact]
        public void ARestoreOnANewInstallOwnsTheBoostAndUnlimitedCheckpointsAgain()
        {
            var bought = Host.Played();
            Host.RunHere(bought, Approve, "click PlayButton", "wait 2", "click PremiumButton", "wait 1", "click Buy_max_energy_boost", "wait 2",
                "click CollectButton", "wait 2", "click PremiumButton", "wait 1", "click Buy_unlimited_checkpoints", "wait 2", "quit");
            var reinstalled = Host.Played();
            // The purchase record of the first install is copied, so the restore on the new
            // install finds both packages.
            File.Copy(Path.Combine(bought, "StorePurchases.txt"), Path.Combine(reinstalled, "StorePurchases.txt"));
            var restored = Host.RunHere(reinstalled, Approve, "click PlayButton", "wait 2", "click PremiumButton", "wait 1", "click RestorePurchasesButton", "wait 2", "quit");

            var profile = Host.SavedProfile(reinstalled);
            bool boost, checkpoints;
            profile.serializedEnergy.maxEnergyBonusShopPackageBought.Get(out boost);
            profile.unlimitedCheckpointsShopPackageBought.Get(out checkpoints);
            Assert.True(boost && checkpoints);
            // The restore shows only in the profile flags; no energy boost purchase event is
            // tracked in that run.
            Assert.DoesNotContain("EnergyShopMaxEnergyBoost", restored);
        }
    }
}
