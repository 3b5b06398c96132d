/*
 * Plays the spend sound whenever premium currency goes down, and listens to the profile's offsets
 * only while enabled.
 */
using System.Collections;
using TordeRel;

public class PremiumChangedSound : InitializationBehaviour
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
        if(coinProfile!=null)
        {
            coinProfile.PremiumOffset-=OnValueChanged;
        }
        base.OnDisableEx();
    }

    void OnValueChanged(int delta)
    {
        // Gains and zero changes stay silent; only a negative delta, such as -50, plays the sound.
        if(delta>=0)
        {
            return;
        }

        AudioController.Play("spendgems");
    }
}
