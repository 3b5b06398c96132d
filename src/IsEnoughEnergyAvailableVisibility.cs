/*
 * Shows its object when the energy manager's energy is at least the bound level's full cost to
 * start; without a binding or its data, visibility is left as it is.
 */
using TordeRel;
using System.Collections;

public class IsEnoughEnergyAvailableVisibility : Visibility
{
    private EnergyManager energyManager;
    private IBinding<LevelTargetInfo> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.energyManager), TryGetService(ref this.binding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (this.binding != null && this.binding.Data != null)
        {
            SetVisible(this.binding.Data.GetFullEnergyCostsToStart(0) <= this.energyManager.energy);
        }
    }
}
