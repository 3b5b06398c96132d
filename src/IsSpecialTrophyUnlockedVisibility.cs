using UnityEngine;
using System.Collections;
using TordeRel;

/// <summary>
/// Checks if the special trophy of the bound level is unlocked.
/// </summary>
public class IsSpecialTrophyUnlockedVisibility : Visibility
{
    IBinding<LevelTargetInfo> levelInfoBinding;

	protected override IEnumerable AwakeEx ()
	{
        return InitializationBehaviour.WaitAll(base.AwakeEx(),
            GetService(out levelInfoBinding)
            );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // With no bound level the previous visibility is left untouched.
        if (levelInfoBinding.Data == null)
            return;


        SetVisible(levelInfoBinding.Data.IsSpecialTrophyUnlocked());
    }
}
