/*
 * Watches the layer manager and, while the Windows layer is in the SecretRoomOpened state, runs a
 * real-time timer that applies the configured layer state after the given seconds. Leaving that
 * state cancels the timer, and a level reset during a pending timer cancels it and applies the
 * state at once. The coroutine field is null whenever no timer is pending.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class ResetSecretRoomLayerInSeconds : LevelStateListeningInitializationBehaviour
{
    public float seconds;
    LayerManager layerManager;
    TordeRel.Coroutines.CustomCoroutines.CoroutineEx coroutine;
    public LayerState toSet;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref layerManager));
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        if(layerManager.IsSet("Windows", "SecretRoomOpened") && coroutine != null)
        {
            coroutine.Stop();
            coroutine = null;
            layerManager.Set(toSet.layer, toSet.state);
        }
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(layerManager))
        {
            if(layerManager.IsSet("Windows", "SecretRoomOpened") == false && coroutine != null)
            {
                coroutine.Stop();
                coroutine = null;
            }
            if (layerManager.IsSet("Windows", "SecretRoomOpened") && coroutine == null)
                StartCoroutine(InvokeInSeconds(), ref coroutine);
        }
    }

    IEnumerable InvokeInSeconds()
    {
        // WaitForSecondsRealtime counts unscaled time, so a paused or slowed time scale does not
        // stretch the wait.
        yield return new WaitForSecondsRealtime(seconds);
        // The state is checked again because it may have changed during the wait.
        if(layerManager.IsSet("Windows", "SecretRoomOpened"))
            layerManager.Set(toSet.layer, toSet.state);

        coroutine = null;
    }
}
