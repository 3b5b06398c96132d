using UnityEngine;
using System.Collections;
using TordeRel;

/// <summary>
/// Checks if enough trophies have been collected so far to pay the trophy cost of the bound barrier.
/// </summary>
public class IsEnoughTrophiesAvailableVisibility : Visibility
{
    TrophyManager trophyManager;
    IBinding<BarrierTargetInfo> binding;
    /// <summary>
    /// Only trophies in these classes count toward the barrier cost; the default holds one entry,
    /// the first enum value.
    /// </summary>
    public ATrophy.TrophyClass[] classes = new ATrophy.TrophyClass[1];

    protected override IEnumerable AwakeEx ()
	{
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
            GetService(out trophyManager),
            TryGetService(out binding)
            );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // The check runs only on a trophy manager change and while a barrier is bound; otherwise
        // the last visibility stays.
        if (HasChanged(trophyManager) && binding.Data != null)
        {

            SetVisible(binding.Data.trophyCost <= trophyManager.getTotalCollectedTrophiesCount(classes));
        }
    }
}
