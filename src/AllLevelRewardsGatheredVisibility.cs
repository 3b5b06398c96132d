using System.Collections;
using TordeRel;

public class AllLevelRewardsGatheredVisibility : Visibility
{
    private IBinding<LevelTargetInfo> selectedLevelBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return (object) base.AwakeEx();
        yield return (object) this.GetService<IBinding<LevelTargetInfo>>(ref this.selectedLevelBinding, (string) null, false, true);
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Acts only when the selected level binding itself changed and holds a level, so
        // visibility stays as it was otherwise.
        if (!this.HasChanged((IDependencyObject) this.selectedLevelBinding) || this.selectedLevelBinding.Data == null)
            return;
        // Visible only once the level has no ungathered rewards left.
        this.SetVisible(new bool?(this.selectedLevelBinding.Data.GetUngatheredRewardCount() == 0));
    }
}
