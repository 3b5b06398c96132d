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
        // Subscribes on enable and unsubscribes on disable, so a disabled object receives no
        // change events.
        coinProfile.PremiumOffset+=OnValueChanged;
    }

    protected override void OnDisableEx()
    {
        // Null check covers a disable that happens before AwakeEx has filled in the profile.
        if(coinProfile!=null)
        {
            coinProfile.PremiumOffset-=OnValueChanged;
        }
        base.OnDisableEx();
    }
}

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

    /// <summary>
    /// Only a negative delta plays the spend sound; gains and zero changes stay silent.
    /// </summary>
    void OnValueChanged(int delta)
    {
        if(delta>=0)
        {
            return;
        }

        AudioController.Play("spendgems");
    }
}

/// <summary>
/// Same subscribe and unsubscribe pattern as the premium effect, but driven by the retries-left
/// offset.
/// </summary>
public class RetriesChangedEffect : ValueChangedEffect
{
    LevelRetries levelRetries;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(),
            GetService(out levelRetries));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        levelRetries.RetriesLeftOffset+=OnValueChanged;
    }

    protected override void OnDisableEx()
    {
        if(levelRetries!=null)
        {
            levelRetries.RetriesLeftOffset-=OnValueChanged;
        }
        base.OnDisableEx();
    }
}
