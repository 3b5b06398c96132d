/*
 * When the character's own collider enters this trigger while the level is in the Playing state,
 * it passes the energy barrier to the checkpoint handler and plays the checkpoint sound. AwakeEx
 * has to finish filling the three service fields first, because the trigger handler reads them
 * without null checks.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class CheckpointTrigger : LevelStateListeningInitializationBehaviour {
    private CharacterPhysics charPhysics;
    private EnergyBarrier energyBarrier;
    private LevelCheckpointHandler levelCheckpointHandler;

    #region InitializationBehaviour

    protected override IEnumerable AwakeEx () {
        yield return InitializationBehaviour.WaitAll (
            base.AwakeEx (),
            GetService (out charPhysics),
            GetService (out energyBarrier),
            GetService (out levelCheckpointHandler)
        );
    }

    #endregion

    #region MonoBehaviour

    private void OnTriggerEnter2D (Collider2D coll) {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing) {
            // Compares collider references, so other bodies touching the trigger are ignored.
            if (coll == charPhysics.characterCollider) {
                levelCheckpointHandler.TriggeredCheckpoint (energyBarrier);
                AudioController.Play ("checkpoint_pass");
            }
        }
    }

    #endregion
}
