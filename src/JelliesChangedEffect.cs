/*
 * Plays the base value-changed effect whenever the player level manager reports gathered jellies,
 * listening only while the component is enabled.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using TordeRel;

 

public class JelliesChangedEffect : ValueChangedEffect {

 

    PlayerLevelManager playerLevelManager;

 

    protected override IEnumerable AwakeEx ()

    {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (),

                                                      GetService (out playerLevelManager));

    }

 

    protected override void OnEnableEx ()

    {

        base.OnEnableEx ();

        // Paired with the removal in OnDisableEx so that repeated enable and disable cycles leave
        // at most one subscription.
        playerLevelManager.OnJelliesGathered += OnValueChanged;

    }

 

    protected override void OnDisableEx ()

    {

        // The null check skips unsubscribing when playerLevelManager was never assigned; the
        // handler is removed before the base disable logic runs.
        if (playerLevelManager != null)

        {

            playerLevelManager.OnJelliesGathered -= OnValueChanged;

        }

        base.OnDisableEx ();

    }

}
