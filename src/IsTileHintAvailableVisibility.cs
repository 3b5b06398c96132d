/*
 * Shows this element when the bound PuzzleTreasure reports a hint available for the bound tile's
 * tileId.
 */
using System.Collections;
using TordeRel;

public class IsTileHintAvailableVisibility : Visibility
{
    IBinding<PuzzleTreasure> binding;
    IBinding<PuzzleTileInfo> tileBinding;
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
            GetService(out binding),
            GetService(out tileBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Visibility is recomputed only when HasChanged reports the puzzle binding, so a change to
        // the tile binding alone leaves it untouched.
        if(HasChanged(binding))
        {
            SetVisible(binding.Data.IsTileHintAvailable(tileBinding.Data.tileId));
        }
    }
}
