/*
 * Shows the premium cost of an energy refill, with the cost entry found once in AwakeEx after the
 * base has resolved the configuration.
 */
using System.Collections;
using System.Linq;
using TordeRel;

public class RefillEnergyCostText : UIText<Configuration> {
    private OtherCostConfiguration energyRefillCost;
    
    protected override IEnumerable AwakeEx() {
        yield return base.AwakeEx();
        // Cached here so GetText only formats the stored cost; First throws if no entry has the
        // refill id.
        this.energyRefillCost = this.service.otherCostConfigurations.First(c => c.id == Configuration.energyRefillCostName);
    }

    protected override string GetText(Configuration configuration) {
        return this.energyRefillCost.cost.ToString();
    }
}
