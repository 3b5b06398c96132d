/*
 * Shows or hides its object according to whether the bound level target defines any rewards,
 * re-evaluated whenever that binding reports a change.
 */
using UnityEngine;
using TordeRel;
using UnityEngine.UI;

public class DoesLevelHaveRewardsDefinedVisibility : Visibility
{
    private IBinding<LevelTargetInfo> selectedLevelBinding;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            this.GetService(ref this.selectedLevelBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (this.HasChanged(selectedLevelBinding))
        {
            // While no level is bound, visibility stays as it was.
            if (selectedLevelBinding.Data != null)
            {
                this.SetVisible(selectedLevelBinding.Data.GetRewardCount() > 0);
            }
        }
    }
}
