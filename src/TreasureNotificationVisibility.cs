/*
 * Shows the unread-treasure notification while any treasure is complete but its reward is
 * uncollected, rechecking on each service change after the treasure manager is available.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using TordeRel;
/// <summary>
/// Visibility for the notification of an unread treasure.
/// </summary>
public class TreasureNotificationVisibility : Visibility
{
    TreasureManager treasureManager;

	protected override IEnumerable AwakeEx ()
	{
        return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out treasureManager)
            );
	}

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        SetVisible(treasureManager.treasures.Any(p => p.IsComplete() && !p.IsRewardCollected()));
    }
}
