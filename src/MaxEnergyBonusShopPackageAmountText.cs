/*
 * Builds a label such as "+5 MAX" from the configured energy shop boost package value, clearing
 * the reused builder at the start of each call.
 */
using TordeRel;
using UnityEngine;

public class MaxEnergyBonusShopPackageAmountText : UIText<Configuration> { 
    GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(16);

    protected override string GetText(Configuration configuration) {
        this.sb.Length = 0;
        this.sb.Append("+");
        this.sb.Append(configuration.energyShopBoostPackageValue.ToString());
        this.sb.Append(" MAX");
        return this.sb.ToString();
    }
}
