/*
 * Shows this object while the level is playing. It also shows it while restarting from a
 * checkpoint, when the last triggered respawnable checkpoint is this object's EnergyBarrier
 * service. Visibility is recomputed only when the level state manager changes.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class IsCharacterRespawningOnRespawnVisibility : Visibility {
    private EnergyBarrier respawn;
    
    private LevelCheckpointHandler checkpointHandler;

    private LevelStateManager levelStateManager;

    protected override IEnumerable AwakeEx() {

        yield return WaitAll(base.AwakeEx(), 
            GetService(ref this.respawn, retry: true),
            GetService(ref this.checkpointHandler, retry: true),
            GetService(ref this.levelStateManager, retry: true)
            );
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        if (this.HasChanged(this.levelStateManager))
        {
            // && binds tighter than ||, so both checkpoint tests together form one side of the OR.
            this.SetVisible(this.levelStateManager.State == LevelStateManager.LevelState.Playing || this.checkpointHandler.restartingFromCheckpoint && LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint == this.respawn);
        }
    }
}
