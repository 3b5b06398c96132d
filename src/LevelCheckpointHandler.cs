/*
 * Tracks the player's progress through a level's energy barriers and decides which barriers are
 * enabled or already triggered. Triggering a barrier records it as the respawn point, raises
 * OnCheckpointTriggered, and sends the id to LevelAnalytic. A full level reset clears that
 * progress, while a checkpoint reset keeps it and sets the restart flags. The
 * restartingFromCheckpoint flag is cleared once the level state returns to Playing.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class LevelCheckpointHandler : LevelStateListeningInitializationBehaviour
{
    public static bool checkpointUsed = false;
    public bool restartingFromCheckpoint { get; private set; }

    private EnergyManager energyManager;
    private IBinding<LevelTargetInfo> levelInfoBinding;
    public static EnergyBarrier lastTriggeredRespawnableCheckpoint = null;

    public static event System.Action<int> OnCheckpointTriggered;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(out energyManager), GetService(out levelInfoBinding));
    }

    public bool HasEnoughEnergyToReset()
    {
        return energyManager.HasEnergy(levelInfoBinding.Data.GetFullEnergyCostsToStart());
    }

    public void PayLevelCosts()
    {
        energyManager.UseEnergy(levelInfoBinding.Data.GetFullEnergyCostsToStart(), false, GameTracker.ResourceLocation.LevelStart);
    }

    public bool IsBarrierEnabled(EnergyBarrier barrier)
    {
        // With the special trophy unlocked no barrier is enabled; with no checkpoint yet only id 1
        // is; after checkpoint 3, barriers 3 and 4 are.
        return !levelInfoBinding.Data.IsSpecialTrophyUnlocked() && (lastTriggeredRespawnableCheckpoint != null ? (barrier.id == lastTriggeredRespawnableCheckpoint.id || barrier.id == lastTriggeredRespawnableCheckpoint.id + 1) : barrier.id == 1);
    }

    public bool IsCheckpointTriggered(EnergyBarrier barrier)
    {
        // Every barrier whose id does not exceed the last triggered one counts as passed.
        return lastTriggeredRespawnableCheckpoint != null ? (barrier.id <= lastTriggeredRespawnableCheckpoint.id) : false;
    }

    public void TriggeredCheckpoint(EnergyBarrier barrier)
    {
        if (OnCheckpointTriggered != null)
		{
			OnCheckpointTriggered(barrier.id);
		}
        lastTriggeredRespawnableCheckpoint = barrier;
        // LevelAnalytic adds ids with Dictionary.Add, so triggering the same id twice before a
        // full reset throws there.
        LevelAnalytic.PassCheckpoint(barrier.id);
        barrier.SetChanged();
        SetChanged();
    }

    public override void OnLevelReset()
    {
        restartingFromCheckpoint = false;
        checkpointUsed = false;
        lastTriggeredRespawnableCheckpoint = null;
        SetChanged();
    }

    public override void OnLevelResetFromCheckpoint()
    {
        restartingFromCheckpoint = true;
        // lastTriggeredRespawnableCheckpoint is left as it is, so the run continues from that
        // barrier.
        checkpointUsed = true;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(energyManager))
        {
            SetChanged();
        }

        if (HasChanged(levelStateManager))
        {
            if (levelStateManager.State == LevelStateManager.LevelState.Playing)
            {
                restartingFromCheckpoint = false;
                SetChanged();
            }
        }
    }
}
