/*
 * Accumulates player statistics in the statistics profile from gameplay events. Awake first waits
 * for the profile, the selected level binding, the reward manager and the level state manager. It
 * then subscribes handlers to static analytics events and to those services. Destruction removes
 * the same handlers so the profile stops receiving updates.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class LevelStatisticsUpdater : InitializationBehaviour
{
    private StatisticsProfile statisticsProfile;
    private IBinding<LevelTargetInfo> selectedLevelBinding;
    private RewardManager rewardManager;
    private LevelStateManager levelStateManager;
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref statisticsProfile),
            GetService(ref selectedLevelBinding),
            GetService(ref rewardManager),
            GetService(ref levelStateManager));

        JumpAnalytic.OnJump += OnJump;
        JelliesAnalytic.OnJelliesCollected += OnJelliesGathered;
        TravelAnalytic.OnTimeInAir += OnAirTimeChanged;
        // These subscribe to the level object the binding holds at this moment, and the
        // unsubscriptions in OnDestroyEx read Data again to remove them.
        selectedLevelBinding.Data.NewTrophiesUnlocked += Data_NewTrophiesUnlocked;
        selectedLevelBinding.Data.FirstTimeLevelSecretRoomEntered += Data_LevelSecretRoomEntered;
        rewardManager.OnIngameRewardGathered += RewardManager_OnRewardGathered;
        levelStateManager.StateChanged += LevelStateManager_StateChanged;
    }

    void OnAirTimeChanged(float airTime)
    {
        statisticsProfile.airTime += airTime;
    }
    private void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
    {
        // Only the Dead state counts; every other state change is ignored.
        if (state == LevelStateManager.LevelState.Dead)
        {
            statisticsProfile.characterDeaths++;
        }
    }
    private void RewardManager_OnRewardGathered(Reward reward)
    {
        // Each in-game reward gathered counts as one collected secret, whatever the reward is.
        statisticsProfile.collectedSecrets++;
    }
    private void Data_NewTrophiesUnlocked(List<ATrophy> trophies)
    {
        // Each trophy adds one to the normal or the special count by its class; trophies of any
        // other class are not counted, and an empty list changes nothing.
        for (int i = 0; i < trophies.Count; i++)
        {
            if (trophies[i].getTrophyClass() == ATrophy.TrophyClass.Normal)
            {
                statisticsProfile.trophies++;
            }
            else if (trophies[i].getTrophyClass() == ATrophy.TrophyClass.Special)
            {
                statisticsProfile.specialTrophies++;
            }
        }
    }

    void OnJump()
    {
        statisticsProfile.jumps++;
    }
    private void Data_LevelSecretRoomEntered()
    {
        statisticsProfile.enteredSecretRooms++;
    }
    private void OnJelliesGathered(int val)
    {
        statisticsProfile.levelJellies += val;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        JumpAnalytic.OnJump -= OnJump;
        JelliesAnalytic.OnJelliesCollected -= OnJelliesGathered;
        TravelAnalytic.OnTimeInAir -= OnAirTimeChanged;
        selectedLevelBinding.Data.NewTrophiesUnlocked -= Data_NewTrophiesUnlocked;
        selectedLevelBinding.Data.FirstTimeLevelSecretRoomEntered -= Data_LevelSecretRoomEntered;
        rewardManager.OnIngameRewardGathered -= RewardManager_OnRewardGathered;
        levelStateManager.StateChanged -= LevelStateManager_StateChanged;
    }
}
