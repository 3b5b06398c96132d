/*
 * Shows this object only if the bound level's special trophy was already unlocked when the level
 * started. It updates whenever the level binding changes while bound.
 */
using TordeRel;
using System.Collections;

public class WasSpecialTrophyUnlockedOnLevelStartVisibility : Visibility
{
    private IBinding<LevelTargetInfo> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out binding)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(binding) && binding.IsBound)
        {
            SetVisible(binding.Data.WasSpecialTrophyUnlockedOnLevelstart());
        }
    }
}
