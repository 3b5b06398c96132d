/*
 * Button that, when clicked, asks RewardedVideoManager to show a rewarded video for the purpose
 * set in playFor, then applies that purpose's reward when the manager reports back. OnClicked
 * checks availability, records a tracking event, and passes one of three callbacks, which the
 * manager later invokes with true if the reward was granted and false otherwise. AwakeEx fetches
 * the level-retry and level-state services only for the LevelStart purpose, so only that callback
 * may use them.
 */
using System;
using TordeRel;
using System.Collections;
using UnityEngine;

public class PlayRewardedVideo : CSButton
{
    /// <summary>
    /// Set per button instance; it picks which callback is used and which services AwakeEx fetches.
    /// </summary>
    public RewardedVideoManager.PlayVideoFor playFor;
    RewardedVideoManager rewardedVideoManager;
    StatisticsProfile statisticsProfile;
    GameTracker gameTracker;
    LevelRetries levelRetries;
    LevelStateManager levelStateManager;
    TordeRel.LayerManager layerManager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref rewardedVideoManager),
            GetService(ref statisticsProfile),
            GetService(ref gameTracker),
            GetService(ref layerManager)
        );

        // For the other purposes levelRetries and levelStateManager stay null; only
        // PlayForLevelStart reads them.
        if (playFor == RewardedVideoManager.PlayVideoFor.LevelStart)
        {
            yield return InitializationBehaviour.WaitAll(
                GetService(ref levelRetries),
                GetService(ref levelStateManager)
            );
        }
    }

    protected override void OnClicked()
    {
        // Clicks while the purpose is cooling down, or while no video is available, do nothing and
        // are not tracked.
        if (rewardedVideoManager.CanPlayVideo(playFor))
        {
            switch (playFor)
            {
                case RewardedVideoManager.PlayVideoFor.LevelStart:
                    gameTracker.TrackVideoForLevelStart();
                    rewardedVideoManager.PlayRewardedVideo(PlayForLevelStart, playFor);
                    break;
                case RewardedVideoManager.PlayVideoFor.Key:
                    gameTracker.TrackVideoForKeys();
                    rewardedVideoManager.PlayRewardedVideo(PlayForKey, playFor);
                    break;
                case RewardedVideoManager.PlayVideoFor.Checkpoint:
                    gameTracker.TrackVideoForCheckpoints();
                    rewardedVideoManager.PlayRewardedVideo(PlayForCheckpoint, playFor);
                    break;
            }
        }
    }

    /// <summary>
    /// Gets true only when the manager saw a reward event for this video; on true it clears the
    /// windows layer, resets retries and starts the level animations.
    /// </summary>
    void PlayForLevelStart(bool reward)
    {
        if (reward)
        {
            layerManager.Set("Windows", string.Empty, false);
            gameTracker.TrackVideoForLevelStartDeliv();
            levelRetries.ResetRetries();
            levelStateManager.StartAnimations();
        }
        else
        {
            // With no reward, the windows layer is restored from its stack instead of being
            // cleared, and the level is not started.
            layerManager.SetFromStack("Windows");
        }
    }

    void PlayForKey(bool reward)
    {
        if (reward)
        {
            gameTracker.TrackVideoForKeysDeliv();
            // The key reward is granted through the reward system, collected into the
            // rewarded-video container with no collection requirement.
            Reward reward1 = new Reward("KEY_1");
            reward1.Collect(RewardManager.RewardContainerType.RewardedVids, GameTracker.ResourceLocation.RewardedVideo, SerializedUngatheredReward.CollectionRequirementType.None, false);
        }
    }

    void PlayForCheckpoint(bool reward)
    {
        if (reward)
        {
            // On reward, the level is reset from its checkpoint and the checkpoint-use statistic
            // is incremented.
            gameTracker.TrackVideoForCheckpointsDeliv();
            UnityEngine.Object.FindObjectOfType<LevelStateManager>().ResetLevelAndSetToDelay(LevelStateManager.LevelResetModeEnum.FromCheckpoint);
            statisticsProfile.totalTimesCheckpointUsed += 1;
        }
    }
}
