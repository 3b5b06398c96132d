/*
 * Coordinates rewarded-video playback: PlayRewardedVideo stores a wrapped callback and asks the ad
 * provider to show a video, then the provider's reward and video events decide whether that
 * callback gets true or false. Per-purpose cooldown timers decide what CanPlayVideo reports. Watch
 * counts and last reward times live in the profile, keyed by the purpose's enum name. Once a
 * purpose's watch count reaches a multiple of its configured Count, a timer marks it waiting until
 * WaitTime seconds have passed since its last reward. Only one video plays at a time;
 * isPlayingVideo gates both new requests and incoming events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using TordeRel.AdProvider;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

public partial class RewardedVideoManager : InitializationBehaviour
{
    /// <summary>
    /// Set by the reward event while a video plays; it is the value passed to the watched callback
    /// and is reset after each callback.
    /// </summary>
    bool shouldRewardOnVideoFinished;
    Configuration configuration;
    Profile profile;

    /// <summary>
    /// Holds only the current video's callback; CallOnVideoWatched clears it after one call, so
    /// later events for the same video do nothing.
    /// </summary>
    event Action<bool> onVideoWatched;
    bool _isPlayingVideo;
    /// <summary>
    /// True while a finished video waits for its reward event; other events are ignored during that
    /// wait.
    /// </summary>
    bool isWaitingForReward;
    List<PlayVideoFor> playVideoFors = new List<PlayVideoFor>();
    List<RewardedVideoContext> rewardedVideoContexts = new List<RewardedVideoContext>();

    public bool isPlayingVideo
    {
        get { return _isPlayingVideo; }
        private set
        {
            // SetChanged is called only when the value actually flips.
            if (value != _isPlayingVideo)
            {
                _isPlayingVideo = value;
                SetChanged();
            }
        }
    }

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            GetService(ref configuration, service => WaitAndUpdateRewardedVideoContexts()),
            GetService(ref profile)
        );
    }

    public float GetTimeTillNextRewardedVideo(PlayVideoFor playVideoFor)
    {
        return GetTimeTillNextRewardedVideo(rewardedVideoContexts.First(r => r.playVideoFor == playVideoFor));
    }

    float GetTimeTillNextRewardedVideo(RewardedVideoContext rewardedVideoContext)
    {
        long ticks;
        // No stored time for this purpose means it has never been rewarded, so there is no wait.
        if (profile.lastRewardedVideoWatchTimeTicks.TryGetValue(rewardedVideoContext.playVideoFor.ToString(), out ticks))
        {
            var lastTime = new DateTime(ticks, DateTimeKind.Utc);
            var timeDiff = DateTime.UtcNow - lastTime;
            var timeDiffInSec = (float) timeDiff.TotalSeconds;
            // A last reward time in the future, for example after the device clock was set back,
            // counts as no wait rather than a longer one.
            if (timeDiffInSec < 0)
            {
                return 0;
            }
            // Example: WaitTime 300 with 120 seconds elapsed since the last reward gives 180; from
            // 300 seconds on it stays at 0.
            return Mathf.Max(0, rewardedVideoContext.rewardedVideoConfiguration.waitTime - timeDiffInSec);
        }
        return 0;
    }

    void GameAdProvider_OnRewardedVideoEvent(IAdProviderImplementation impl, AdProvider.RewardedVideoEvent videoEvent)
    {
        if (!isPlayingVideo)
        {
            return;
        }
        if (videoEvent == AdProvider.RewardedVideoEvent.None)
        {
            return;
        }
        if (isWaitingForReward)
        {
            return;
        }
        // The reward event may arrive after VideoFinished, so the outcome is decided only after
        // waiting for it; any other event ends the video at once with the current reward flag.
        if (videoEvent == AdProvider.RewardedVideoEvent.VideoFinished)
        {
            StartCoroutine(WaitForVideoRewardAndCallOnVideoWatched());
        }
        else
        {
            CallOnVideoWatched();
        }
    }

    IEnumerable WaitForVideoRewardAndCallOnVideoWatched()
    {
        var t = 0f;
        isWaitingForReward = true;
        // Polls every 0.1 s of real time and gives up after about two seconds; the callback then
        // gets false unless the reward arrived.
        while (!shouldRewardOnVideoFinished)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            t += 0.1f;
            if (t > 2f)
            {
                Debug.LogWarning("RewardedVideoManager: Did not receive reward event");
                break;
            }
        }
        isWaitingForReward = false;
        CallOnVideoWatched();
    }

    void CallOnVideoWatched()
    {
        if (onVideoWatched != null)
        {
            Debug.Log("onVideoWatched " + shouldRewardOnVideoFinished);
            onVideoWatched(shouldRewardOnVideoFinished);
            // Clearing the handler and the flag makes each video deliver at most one result and
            // lets the next video start from false.
            onVideoWatched = null;
            shouldRewardOnVideoFinished = false;
        }
    }

    void GameAdProvider_OnRewardPlayer(PlayerReward playerReward)
    {
        // Reward events that arrive while no video is playing are ignored.
        if (isPlayingVideo)
        {
            shouldRewardOnVideoFinished = true;
        }
    }

    void NoteRewardedVideoPlayback(PlayVideoFor playVideoFor)
    {
        string stringValue = playVideoFor.ToString();
        Dictionary<string, int> rewardedVideoWatchCounts = profile.serializedProfile.serializedStatistics.rewardedVideoWatchCounts;
        int watchCount;
        // Counts go up when playback starts, whether or not a reward is later granted.
        if (rewardedVideoWatchCounts.TryGetValue(stringValue, out watchCount))
        {
            rewardedVideoWatchCounts[stringValue] = watchCount + 1;
        }
        else
        {
            rewardedVideoWatchCounts[stringValue] = 1;
        }
        profile.SetChanged();
        SetChanged();
    }

    void NoteRewardedVideoRewardTime(PlayVideoFor playVideoFor)
    {
        string stringValue = playVideoFor.ToString();
        // Stored as UTC ticks, matching how GetTimeTillNextRewardedVideo rebuilds the DateTime.
        profile.lastRewardedVideoWatchTimeTicks[stringValue] = DateTime.UtcNow.Ticks;
        profile.SetChanged();
        SetChanged();
    }

    public void PlayRewardedVideo(Action<bool> onVideoWatched, PlayVideoFor playVideoFor)
    {
        // Requests made while a video is playing, or while none is available, are dropped and
        // their callback is never invoked.
        if (AdProvider.isRewaredVideoAvailable && !isPlayingVideo)
        {
            isPlayingVideo = true;
            shouldRewardOnVideoFinished = false;
            // The wrapper records the reward time before clearing isPlayingVideo, so cooldown
            // timers waiting on isPlayingVideo read the new time.
            this.onVideoWatched = reward =>
            {
                if (reward)
                {
                    NoteRewardedVideoRewardTime(playVideoFor);
                }
                isPlayingVideo = false;
                onVideoWatched(reward);
            };
            NoteRewardedVideoPlayback(playVideoFor);
            switch (playVideoFor)
            {
                case PlayVideoFor.LevelStart:
                    AdProvider.ShowRewardedVideo(AdLocation.LevelStart);
                    break;
                case PlayVideoFor.Key:
                    AdProvider.ShowRewardedVideo(AdLocation.Key);
                    break;
                case PlayVideoFor.Checkpoint:
                    AdProvider.ShowRewardedVideo(AdLocation.Checkpoint);
                    break;
            }
            // Timers are re-evaluated right after showing, since the playback count just changed
            // and may now be a multiple of Count.
            if (AdProvider.isRewaredVideoAvailable)
            {
                GameAdProvider_OnRewardedVideoAvailable(null);
            }
        }
    }

    void GameAdProvider_OnRewardedVideoAvailable(IAdProviderImplementation obj)
    {
        Debug.Log("Adprovider has Rewarded videos available");
        // Each context's running timer is stopped before a new one may start, so repeated calls
        // never leave two timers for one context.
        for (int i = 0; i < rewardedVideoContexts.Count; i++)
        {
            var rewardedVideoContext = rewardedVideoContexts[i];
            var coroutine = rewardedVideoContext.timerCoroutine;
            if (coroutine != null)
            {
                coroutine.Stop();
                rewardedVideoContext.timerCoroutine = null;
            }
            var hasRemainingViews = GetHasRemainingViews(rewardedVideoContext);
            if (!hasRemainingViews)
            {
                StartCoroutine(WaitForRewardedVideoTimer(rewardedVideoContext), out rewardedVideoContext.timerCoroutine);
            }
        }
        SetChanged();
    }

    bool GetHasRemainingViews(RewardedVideoContext rewardedVideoContext)
    {
        Dictionary<string, int> rewardedVideoWatchCounts = profile.serializedProfile.serializedStatistics.rewardedVideoWatchCounts;
        string stringValue = rewardedVideoContext.playVideoFor.ToString();
        int watchCount = 0;
        rewardedVideoWatchCounts.TryGetValue(stringValue, out watchCount);
        int count = rewardedVideoContext.rewardedVideoConfiguration.count;
        // Example with Count 3: counts 1 and 2 leave views, 3 does not and starts a cooldown, and
        // 4 and 5 leave views again; a count of 0 or Count -1 always leaves views.
        return count == -1 || watchCount == 0 || watchCount % count != 0;
    }

    IEnumerable WaitForRewardedVideoTimer(RewardedVideoContext rewardedVideoContext)
    {
        rewardedVideoContext.isWaiting = true;
        while (isPlayingVideo)
        {
            yield return null;
        }
        // Checked only after playback ends, so the wait is measured from the reward just recorded,
        // if any.
        while (GetTimeTillNextRewardedVideo(rewardedVideoContext) != 0)
        {
            yield return null;
        }
        rewardedVideoContext.isWaiting = false;
        rewardedVideoContext.timerCoroutine = null;
        SetChanged();
    }

    /// <summary>
    /// First throws InvalidOperationException when no context exists for the purpose; a purpose is
    /// playable only while the provider has a video and its cooldown timer is not running.
    /// </summary>
    public bool CanPlayVideo(PlayVideoFor playVideoFor)
    {
        return TordeRel.AdProvider.AdProvider.isRewaredVideoAvailable && !rewardedVideoContexts.First(r => r.playVideoFor == playVideoFor).isWaiting;
    }

    public enum PlayVideoFor
    {
        LevelStart,
        Key,
        Checkpoint
    }

    public class RewardedVideoContext
    {
        public PlayVideoFor playVideoFor;
        public CoroutineEx timerCoroutine;
        
        /// <summary>
        /// True from the start of a cooldown timer until it finishes; CanPlayVideo reports false in
        /// the meantime.
        /// </summary>
        public bool isWaiting;
        public RewardedVideoConfiguration rewardedVideoConfiguration;
    }
}
