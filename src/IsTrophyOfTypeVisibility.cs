/*
 * Shows this object only when the bound trophy's type equals the type chosen in the inspector. The
 * check runs again each time the trophy binding changes while it is bound.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class IsTrophyOfTypeVisibility : Visibility
{
    [Range(0, 2)]
    public int trophyId;
    public ATrophy.TrophyType trophyTypeToCheck;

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
            SetVisible(binding.Data.getTrophyType() == trophyTypeToCheck);
        }
    }
}
