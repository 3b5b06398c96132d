using UnityEngine;
using System.Collections;
using TordeRel;

/// <summary>
/// Checks if the special trophy has been unlocked during this level. The visibility will be active if it has been unlocked just now.
/// </summary>
public class IsSpecialTrophyUnlockedTriggerVisibility : Visibility
{
    SelectedLevelBinding levelInfoBinding;

    protected override IEnumerable AwakeEx ()
	{
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
            GetService(out levelInfoBinding)
            );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // With no selected level the previous visibility is left untouched.
        if (levelInfoBinding.Data == null)
            return;


        // Shown only when the trophy was not yet unlocked at level start but is now, and the
        // binding's trigger is set, so replays of an already unlocked trophy show nothing.
        SetVisible(levelInfoBinding.Data.IsSpecialTrophyUnlocked() && !levelInfoBinding.Data.WasSpecialTrophyUnlockedOnLevelstart() && levelInfoBinding.SpecialTrophyUnlockTrigger);
    }
}
