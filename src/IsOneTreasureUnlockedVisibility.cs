/*
 * Shows this element only while IsAnyTreasureUnlocked on the TreasureManager service returns true,
 * and checks again on every service change.
 */
using System.Collections;
using TordeRel;

public class IsOneTreasureUnlockedVisibility : Visibility
{
    TreasureManager treasureManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
            GetService(out treasureManager));
    }
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(treasureManager.IsAnyTreasureUnlocked());
    }
}
