/*
 * Plays its value-changed effect on each premium change the profile reports, and listens only
 * while enabled.
 */
using System.Collections;
using TordeRel;

public class PremiumChangedEffect : ValueChangedEffect
{
    PremiumProfile coinProfile;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(),
            GetService(out coinProfile));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        coinProfile.PremiumOffset+=OnValueChanged;
    }

    protected override void OnDisableEx()
    {
        // Skips unsubscribing when disabling comes before the profile is found.
        if(coinProfile!=null)
        {
            coinProfile.PremiumOffset-=OnValueChanged;
        }
        base.OnDisableEx();
    }
}
