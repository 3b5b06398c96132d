/*
 * Mini-game chest that costs one key to open. Opening spends the key, marks the chest open, pushes
 * a random reward from the mini-game manager into the reward binding, tracks the key use and
 * raises ChestOpened. ResetChest clears the open state and the reward binding so the chest can be
 * opened again.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using TordeRel;

 

public class MiniGameChest : InitializationBehaviour {

 

    MiniGameManager miniGameManager;

    KeysProfile keysProfile;

    MenuRewardRootBinding rewardRootbinding;

    GameTracker gameTracker;

 

    /// <summary>
    /// Set to true by OpenChest and back to false only by ResetChest.
    /// </summary>
    public bool Open { get; private set; }

 

    protected override IEnumerable AwakeEx () {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (),

                                                      GetService(out miniGameManager),

                                                      GetService(out keysProfile),

                                                      GetService(out rewardRootbinding),

                                                      GetService(out gameTracker));

    }

 

    public void OpenChest ()

    {

        // With 0 keys the call does nothing: no key is spent, no reward is set and ChestOpened is
        // not raised.
        if (keysProfile.keys >= 1)

        {

            keysProfile.DecreaseKeys (1, GameTracker.ResourceLocation.MinigameReward);

            Open = true;

            rewardRootbinding.SetImmediate (miniGameManager.CollectRandomReward ());

            gameTracker.TrackUseKey ();

            if (ChestOpened != null)

            {

                ChestOpened ();

            }

        }

    }

 

    public void ResetChest ()

    {

        // Only an open chest is reset, so resetting a closed chest leaves the reward binding
        // alone.
        if (Open)

        {

            Open = false;

            rewardRootbinding.SetImmediate (null);

        }

    }

 

    public event Action ChestOpened;

}
