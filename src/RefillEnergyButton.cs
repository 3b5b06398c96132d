/*
 * Lets the player spend premium currency to refill energy to its maximum. AwakeEx resolves the
 * services and finds the refill cost entry by id. OnServiceChanged enables the button only below
 * maximum energy. OnClicked charges the cost, switches the layer manager to the Windows stack,
 * grants the missing energy through a reward, then updates statistics and tracking.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class RefillEnergyButton : CSButton {
    private PremiumProfile coinProfile;
    private EnergyManager energyManager;
    private GameTracker gameTracker;
    private StatisticsProfile statisticsProfile;
    private OtherCostConfiguration energyRefillCost;
    private LayerManager layerManager;

    protected override IEnumerable AwakeEx() {
        Configuration configuration = null;
        yield return WaitAll(base.AwakeEx(), GetService(ref this.energyManager), GetService(ref this.coinProfile), GetService(ref this.gameTracker), GetService(ref configuration), GetService(ref layerManager), GetService(ref statisticsProfile));
        // First throws if no other-cost entry carries the energy refill id.
        this.energyRefillCost = configuration.otherCostConfigurations.First(c => c.id == Configuration.energyRefillCostName);
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        if (HasChanged(this.energyManager)) {
            // Enabled only below the maximum; e.g. 3 of 5 energy enables it, 5 of 5 disables it.
            this.button.interactable = this.energyManager.energy < this.energyManager.maximumEnergy;
        }
    }

    protected override void OnClicked() {
        var cost = this.energyRefillCost.cost;
        this.coinProfile.DecreasePremium(cost, GameTracker.ResourceLocation.EnergyShop);
        // The clamp keeps the amount at zero or more; with 2 of 5 energy the value is 3, so the
        // reward id becomes ENERGY_3.
        var value = Mathf.Clamp(this.energyManager.maximumEnergy - this.energyManager.energy, 0, int.MaxValue);
        this.layerManager.SetFromStack("Windows");
        var energyReward = new Reward("ENERGY_" + value);
        energyReward.Collect(RewardManager.RewardContainerType.RewardedVids,
            GameTracker.ResourceLocation.EnergyShop);
        // Statistics and tracking are recorded after the reward is collected.
        this.statisticsProfile.totalTimesPremiumUsedForEnergy++;
        this.gameTracker.TrackUsePremiumForEnergy();
    }
}
