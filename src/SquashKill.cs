/*
 * Subscribes to the character's squashing event once the physics service is available. The handler
 * returns straight away on a null point list and acts on no other input.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class SquashKill : LevelStateListeningInitializationBehaviour {
    private CharacterPhysics charPhysics;

    #region InitializationBehaviour

    protected override IEnumerable AwakeEx () {
        yield return InitializationBehaviour.WaitAll (
            base.AwakeEx (),
            GetService (out charPhysics)
        );

        // The subscription must follow the wait, since charPhysics is null before it.
        charPhysics.OnCharacterSquashing += OnCharacterSquashing;
    }

    #endregion

    #region Methods

    private void OnCharacterSquashing (List<SquashingVec> points) {
        if (points == null) {
            return;
        }
    }

    #endregion
}
