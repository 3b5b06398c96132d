/*
 * Plays its value-changed effect whenever the number of retries left shifts, and stays subscribed
 * only while enabled.
 */
using System.Collections;
using TordeRel;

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
        // Skips unsubscribing if the object is disabled before the retries service was found.
        if(levelRetries!=null)
        {
            levelRetries.RetriesLeftOffset-=OnValueChanged;
        }
        base.OnDisableEx();
    }
}
