/*
 * Collects per-run level statistics by forwarding gameplay events to five analytic data bindings
 * resolved as services. AwakeEx fills the static binding fields and OnDestroyEx clears them, so
 * the static callbacks only work while an initialized instance is alive. Level resets clear the
 * analytics and the checkpoint-time table, while checkpoint resets pass true to the same reset
 * calls and keep the table. PassCheckpoint snapshots every analytic and records the elapsed time
 * for real checkpoint ids.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LevelAnalytic : LevelStateListeningInitializationBehaviour
{
    private static StringBuilder sb;
    public static Dictionary<int, long> CheckpointTimes { get { return LevelAnalytic.checkpointTimes; } }
    /// <summary>
    /// Maps checkpoint id to run time in ms, rounded down to 10 ms; emptied only by a full level
    /// reset.
    /// </summary>
    private static Dictionary<int, long> checkpointTimes = new Dictionary<int, long>();
    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
            GetService(out levelInfoBinding),
            GetService(out LevelAnalytic.jellyAnalyticBinding),
            GetService(out LevelAnalytic.timeAnalyticBinding),
            GetService(out LevelAnalytic.jumpAnalyticBinding),
            GetService(out LevelAnalytic.barrelAnalyticBinding),
            GetService(out LevelAnalytic.travelAnalyticBinding)
        );
        // Runs only after WaitAll has resolved every binding, so both levelInfoBinding and
        // jellyAnalyticBinding are set here.
        jellyAnalyticBinding.Data.JelliesInLevel = levelInfoBinding.Data.lums;
    }

    protected override void OnDestroyEx()
    {
        LevelAnalytic.jellyAnalyticBinding = null;
        LevelAnalytic.timeAnalyticBinding = null;
        LevelAnalytic.jumpAnalyticBinding = null;
        LevelAnalytic.barrelAnalyticBinding = null;
        LevelAnalytic.travelAnalyticBinding = null;

        base.OnDestroyEx();
    }

    public  override void OnCharacterReachesFinish()
    {
        base.OnCharacterReachesFinish();
        Debug.Log("Level finished! Adding "+jellyAnalyticBinding.Data.GetJelliesCount() + " Lums to profile!");
        // Id -1 marks the finish: every analytic still takes a checkpoint snapshot, but no entry
        // is added to checkpointTimes.
        PassCheckpoint(-1);
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        jellyAnalyticBinding.Data.ResetJellies(false);
        jumpAnalyticBinding.Data.ResetJumps(false);
        timeAnalyticBinding.Data.ResetTime(false);
        barrelAnalyticBinding.Data.ResetShoots(false);
        travelAnalyticBinding.Data.ResetTravelData(false);

        checkpointTimes.Clear();
        // The best times are read at each full reset, before this run can change them.
        timeAnalyticBinding.Data.lastStartBestTime = levelInfoBinding.Data.GetBestTime(LevelTargetInfo.BestTimeType.Normal);
        timeAnalyticBinding.Data.lastStartSpecialBestTime = levelInfoBinding.Data.GetBestTime(LevelTargetInfo.BestTimeType.SpecialTrophy);
    }

    public override void OnLevelResetFromCheckpoint()
    {
        jellyAnalyticBinding.Data.ResetJellies(true);
        jumpAnalyticBinding.Data.ResetJumps(true);
        timeAnalyticBinding.Data.ResetTime(true);
        barrelAnalyticBinding.Data.ResetShoots(true);
        travelAnalyticBinding.Data.ResetTravelData(true);
    }

    void Update()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            // The cast truncates, so a frame of 0.0167 s adds 16 ms; time only accumulates while
            // the state is Playing.
            timeAnalyticBinding.Data.AddMS((int)(Time.deltaTime * 1000));
        }
    }

    /* Static Callbacks from Game */
    public static void CollectJelly(Jelly jelly)
    {
        jellyAnalyticBinding.Data.CollectJelly(jelly);
    }

    public static void Jump()
    {
        jumpAnalyticBinding.Data.Jump();
    }

    public static void BarrelShoot()
    {
        barrelAnalyticBinding.Data.Shoot();
    }

    public static void DeltaTravelled(float dTravelled)
    {
        travelAnalyticBinding.Data.AddTravelDistance(dTravelled);
    }

    public static void DeltaAirTimeMS(long dAirTime)
    {
        travelAnalyticBinding.Data.AddAirTime(dAirTime);
    }

    public static void PassCheckpoint(int id)
    {
        jellyAnalyticBinding.Data.Checkpoint();
        timeAnalyticBinding.Data.Checkpoint();
        jumpAnalyticBinding.Data.Checkpoint();
        barrelAnalyticBinding.Data.Checkpoint();
        travelAnalyticBinding.Data.Checkpoint();

        // For example, 12347 ms becomes (12347 / 10) * 10 = 12340 through integer division.
        int curTime = timeAnalyticBinding.Data.TimeThisRoundMS;
        if (id != -1)
        {
            // Dictionary.Add throws on a repeated id, so each checkpoint id can be recorded once
            // per full reset.
            checkpointTimes.Add(id, (long)((curTime / 10) * 10));
        }
    }
    TordeRel.IBinding<LevelTargetInfo> levelInfoBinding;
    /// <summary>
    /// The static callbacks dereference these fields, so they need a live instance that has
    /// finished AwakeEx.
    /// </summary>
    public static TordeRel.IBinding<JelliesAnalytic> jellyAnalyticBinding;
    public static TordeRel.IBinding<TimeAnalytic> timeAnalyticBinding;
    public static TordeRel.IBinding<JumpAnalytic> jumpAnalyticBinding;
    public static TordeRel.IBinding<BarrelAnalytic> barrelAnalyticBinding;
    public static TordeRel.IBinding<TravelAnalytic> travelAnalyticBinding;
}
