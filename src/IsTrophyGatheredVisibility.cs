/*
 * Shows or hides this object by whether the level in the level binding has the bound trophy's Id
 * marked as collected. It re-checks only when the trophy binding changes and is bound.
 */
using TordeRel;
using System.Collections;

public class IsTrophyGatheredVisibility : Visibility
{
    private IBinding<LevelTargetInfo> levelBinding;
    private IBinding<ATrophy> binding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out levelBinding),
            GetService(out binding)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(binding) && binding.IsBound)
        {
            SetVisible(levelBinding.Data.IsLevelTrophyCollected(binding.Data.Id));
        }
    }
}
