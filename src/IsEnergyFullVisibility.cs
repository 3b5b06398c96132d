/*
 * Makes its object visible exactly when the energy manager reports energy at or above maximum,
 * re-checking each time the manager signals a change.
 */
using System.Collections;
using TordeRel;

public class IsEnergyFullVisibility : Visibility
{
    private EnergyManager energyManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.energyManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(this.energyManager))
        {
            SetVisible(this.energyManager.IsEnergyFull());
        }
    }
}
