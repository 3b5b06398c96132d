/*
 * Shows this element only when a PuzzleTreasure is bound and LockedHintsAvailable returns true. It
 * is rechecked on every service change and hidden while there is no data.
 */
using System.Collections;
using TordeRel;

public class PuzzleHintsAvailableVisibility : Visibility
{
    IBinding<PuzzleTreasure> puzzleBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), 
            GetService(out puzzleBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(puzzleBinding.Data!=null&&puzzleBinding.Data.LockedHintsAvailable());
    }
}
