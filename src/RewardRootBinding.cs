/*
 * Takes the reward whose id is serialized with the level from the selected level target info, and
 * makes it the root data for the bindings below.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class RewardRootBinding : RootBinding<Reward>
{
    [SerializeFieldWithLevel(0, false)]
    public int id;
    private IBinding<LevelTargetInfo> selectedLevelInfoBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        yield return this.GetService<IBinding<LevelTargetInfo>>(ref this.selectedLevelInfoBinding, null, false, true);
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // This checks that the service field itself is set, as well as its data, before reading
        // the reward.
        if (this.selectedLevelInfoBinding == null || this.selectedLevelInfoBinding.Data == null)
            return;
        this.SetImmediate(this.selectedLevelInfoBinding.Data.GetRewardBinding(this.id));
    }
}
