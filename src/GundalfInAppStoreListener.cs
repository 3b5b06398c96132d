/*
 * Applies completed in-app purchases to the game. Once its services are ready, it subscribes to
 * the purchaser's package event, and it unsubscribes when destroyed. Each purchase is routed by
 * package type to grant coins, a one-time max energy boost, or unlimited checkpoints; any other
 * type is ignored.
 */
using System.Collections;
using TordeRel;

public class GundalfInAppStoreListener : InitializationBehaviour
{
	private Purchaser purchaser;
	private EnergyManager energyManager;
	private Profile profile;
	
	protected override IEnumerable AwakeEx()
    {
		yield return WaitAll (
			base.AwakeEx(),
			GetService (ref purchaser),
			GetService (ref energyManager),
			GetService (ref profile)
		);
		purchaser.IAPPackagePurchased += OnIAPPackagePurchased;
	}
	
	protected override void OnDestroyEx (){
		// Skips unsubscribing when no purchaser was obtained, so no handler was attached.
		if( purchaser != null)
			purchaser.IAPPackagePurchased -= OnIAPPackagePurchased;
		base.OnDestroyEx ();
	}
	
	private void OnIAPPackagePurchased( IAPPackageConfiguration iAPPackageConfiguration, bool restorePurchase, int revenueInCents, string itemId, string receipt, string signature)
	{
		switch(iAPPackageConfiguration.iapPackageType)
		{
			case IAPPackageConfiguration.IAPPackageType.COINS:
				CoinPackagePurchased(iAPPackageConfiguration.amount);
				break;
			case IAPPackageConfiguration.IAPPackageType.MENERGYBOOST:
				MaxEnergyBoostPackagePurchased(restorePurchase);
				break;
			case IAPPackageConfiguration.IAPPackageType.UNLIMITED_CHECKPOINTS:
				FreeCheckpointsPackagePurchased();
				break;
		}
	}
	
	private void CoinPackagePurchased(int amount)
	{
		// The reward id is built from the package amount; for example, an amount of 500 gives
		// PREMIUM_500.
		Reward r = new Reward("PREMIUM_" + amount);
		r.Collect(RewardManager.RewardContainerType.RewardedVids, GameTracker.ResourceLocation.PremiumShop);
	}
	
	private void MaxEnergyBoostPackagePurchased(bool restorePurchase)
	{
		// The boost is applied only once; any later purchase or restore of this package does
		// nothing.
		if( ! energyManager.IsMaxEnergyBonusShopPackageBought()){
			energyManager.BuyMaxEnergyBonusShopPackage();
			// A restored purchase marks the package as bought but does not grant the energy reward
			// again.
			if( ! restorePurchase){
				int amount = Configuration.instance.energyShopBoostPackageValue;
				Reward r = new Reward("ENERGY_" + amount);
				r.Collect(RewardManager.RewardContainerType.RewardedVids, GameTracker.ResourceLocation.EnergyShopMaxEnergyBoost, SerializedUngatheredReward.CollectionRequirementType.IAP);
			}
		}
	}
	
	private void FreeCheckpointsPackagePurchased()
	{
		profile.unlimitedCheckpointsShopPackageBought = true;
	}
}
