/*
 * Shows this element only when the bound reward is of type PuzzleTile and its config's tileId
 * equals the bound tile's tileId. Any other reward type hides it.
 */
using System.Collections;
using TordeRel;

public class IsPuzzleTilePartOfRewardVisibility : Visibility
{
    [Injected]
    IBinding<PuzzleTileInfo> puzzleTileBinding;
    [Injected]
    IBinding<Reward> rewardBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
            GetService(out puzzleTileBinding),
            GetService(out rewardBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // While either binding is unbound, visibility is left as it was rather than hidden, and
        // Data is never read.
        if(!rewardBinding.IsBound||!puzzleTileBinding.IsBound)
        {
            return;
        }

        if(rewardBinding.Data.GetRewardType()!=Reward.RewardType.PuzzleTile)
        {
            SetVisible(false);
            return;
        }
        // The cast relies on a PuzzleTile reward always holding a PuzzleTileRewardConfigEntry.
        var puzzleRewardConfig = ((PuzzleTileRewardConfigEntry)rewardBinding.Data.config);
        SetVisible(puzzleTileBinding.Data.tileId==puzzleRewardConfig.tileId);
    }
}
