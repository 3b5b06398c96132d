/*
 * Shows its object when the profile reports an energy barrier refund as available for the selected
 * level and this barrier's id, re-evaluating whenever the profile signals a change after all three
 * services are fetched.
 */
using System.Collections;
using TordeRel;

public class IsEnergyBarrierRefundAvailableVisibility : Visibility
{
    private EnergyBarrier barrier;
    private IBinding<LevelTargetInfo> selectedLevelBinding;
    private TargetProfile profile;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.barrier), GetService(ref this.selectedLevelBinding), GetService(ref this.profile));
    }


    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(this.profile))
        {
            SetVisible(this.profile.IsEnergyBarrierRefundAvailable(this.selectedLevelBinding.Data, this.barrier.id));
        }
	}
}
