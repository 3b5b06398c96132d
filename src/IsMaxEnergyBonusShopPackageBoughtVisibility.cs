/*
 * Toggles visibility to match whether the energy manager reports the max energy bonus shop package
 * as bought, rechecked on each service change after the base handling.
 */
using System.Collections;
using TordeRel;

public class IsMaxEnergyBonusShopPackageBoughtVisibility : Visibility
{
    EnergyManager energyManager;
    
    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.energyManager));
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        SetVisible(this.energyManager.IsMaxEnergyBonusShopPackageBought());
    }
}
