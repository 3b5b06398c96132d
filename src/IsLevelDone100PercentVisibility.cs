/*
 * Shows its object only when the bound level has four trophies collected across the normal and
 * special classes and every reward gathered.
 */
using System.Collections;
using TordeRel;

public class IsLevelDone100PercentVisibility : Visibility
{
    private IBinding<LevelTargetInfo> levelBinding;
    
    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.levelBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // A null level hides it; e.g. three normal plus one special trophy with 5 of 5 rewards
        // shows it, while 4 of 5 rewards hides it.
        SetVisible(levelBinding.Data != null &&
                   levelBinding.Data.GetCollectedTrophiesCount(ATrophy.TrophyClass.Normal) +
                   levelBinding.Data.GetCollectedTrophiesCount(ATrophy.TrophyClass.Special) == 4 &&
                   levelBinding.Data.GetGatheredRewardCount() == levelBinding.Data.GetRewardCount());
    }
}
