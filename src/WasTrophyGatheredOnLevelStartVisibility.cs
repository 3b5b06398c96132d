/*
 * Shows this object only if the bound trophy was already gathered at level start. It re-evaluates
 * whenever the trophy binding changes and is bound.
 */
using TordeRel;
using System.Collections;

public class WasTrophyGatheredOnLevelStartVisibility : Visibility
{
    private IBinding<ATrophy> binding;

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
            SetVisible(binding.Data.alreadyGatheredOnLevelstart);
        }
    }
}
