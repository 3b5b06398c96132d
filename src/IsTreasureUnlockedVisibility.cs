/*
 * Shows this element only while a Treasure is bound and reports itself unlocked.
 */
using TordeRel;
using System.Collections;

public class IsTreasureUnlockedVisibility : Visibility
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
        // Unlike checks that return early, being unbound hides the element, and the && keeps Data
        // unread.
        SetVisible(treasureBinding.IsBound&&treasureBinding.Data.IsUnlocked());
    }
}
