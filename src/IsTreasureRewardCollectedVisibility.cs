/*
 * Shows this element while the bound Treasure reports its reward collected. An unbound binding
 * leaves the current visibility unchanged instead of hiding it.
 */
using System.Collections;
using TordeRel;

public class IsTreasureRewardCollectedVisibility : Visibility
{
    IBinding<Treasure> treasureBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
            GetService(out treasureBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if(!treasureBinding.IsBound)
        {
            return;
        }
        SetVisible(treasureBinding.Data.IsRewardCollected());
    }
}
