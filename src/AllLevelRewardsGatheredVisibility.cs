/*
 * Shows or hides its object by whether the selected level target has any ungathered rewards left.
 * It is visible only when that count is zero.
 */
using System.Collections;
using TordeRel;

public class AllLevelRewardsGatheredVisibility : Visibility
{
    private IBinding<LevelTargetInfo> selectedLevelBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        yield return this.GetService<IBinding<LevelTargetInfo>>(ref this.selectedLevelBinding, null, false, true);
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // It updates only when the level binding itself changed and holds data; otherwise the
        // current visibility stays as it is.
        if (!this.HasChanged(this.selectedLevelBinding) || this.selectedLevelBinding.Data == null)
            return;
        this.SetVisible(this.selectedLevelBinding.Data.GetUngatheredRewardCount() == 0);
    }
}
