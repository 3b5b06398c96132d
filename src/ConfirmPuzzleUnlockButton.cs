/*
 * Marks every unlocked treasure as confirmed when the button is clicked. It uses the treasure list
 * of the TreasureManager service, which AwakeEx waits for before any click can be handled.
 */
using System.Collections.Generic;
using TordeRel;

public class ConfirmPuzzleUnlockButton : CSButton
{
    private TreasureManager treasureManager;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return TordeRel.InitializationBehaviour.WaitAll(base.AwakeEx(), this.GetService(out treasureManager));
    }

    protected override void OnClicked()
    {
        for (int i = 0; i < treasureManager.treasures.Count; i++)
        {
            Treasure tr = treasureManager.treasures[i];
            if (tr.IsUnlocked())
            {
                // Already-confirmed treasures are left alone, so repeated clicks change nothing
                // further.
                if (!tr.unlockConfirmed)
                {
                    tr.unlockConfirmed = true;
                }
            }
        }
    }

}
