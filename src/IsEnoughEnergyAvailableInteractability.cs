/*
 * Enables the Button on the same object only while the energy manager's energy covers the bound
 * level's full cost to start, and re-evaluates this on every service change.
 */
using UnityEngine.UI;
using TordeRel;
using System.Collections;

public class IsEnoughEnergyAvailableInteractability : InitializationBehaviour
{
    private EnergyManager energyManager;
    private IBinding<LevelTargetInfo> binding;
    private Button button;
    
    protected override IEnumerable AwakeEx()
    {
        // The level binding is optional, so OnServiceChanged checks that there is one.
        yield return WaitAll(base.AwakeEx(), GetService(ref this.energyManager), TryGetService(ref this.binding));
        this.button = GetComponent<Button>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (this.binding != null && this.binding.Data != null)
        {
            // Equal values count as enough, so energy 5 against a cost of 5 enables the button;
            // without level data the button keeps its last state.
            this.button.interactable = this.binding.Data.GetFullEnergyCostsToStart(0) <= this.energyManager.energy;
        }
    }
}
