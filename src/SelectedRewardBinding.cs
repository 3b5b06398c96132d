/*
 * Exposes RewardManager.SelectedReward as binding data and marks itself changed when the manager
 * reports a change, so consumers read the selection again.
 */
using System.Collections;
using TordeRel;

public class SelectedRewardBinding : Binding<Reward>
{
    private RewardManager manager;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        yield return this.GetService<RewardManager>(ref this.manager, null, false, true);
    }

    protected override Reward GetData()
    {
        return this.manager.SelectedReward;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Other service changes are ignored, since only the manager affects this data.
        if (!this.HasChanged(this.manager))
            return;
        this.SetChanged();
    }
}
