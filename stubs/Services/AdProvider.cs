// Stand-in for the ad network behind TordeRel.AdProvider (see README): a rewarded video is always
// available; showing one plays it at once and reports it watched and rewarded. Full-screen ads and
// promotions are only logged.
using System;
using UnityEngine;

namespace TordeRel.AdProvider
{
    public enum AdLocation { LevelStart, Key, Checkpoint }

    public interface IAdProviderImplementation { }

    public class PlayerReward
    {
        public AdLocation location;
    }

    public static class AdProvider
    {
        public enum RewardedVideoEvent { None, VideoFinished }

        public static event Action<IAdProviderImplementation, RewardedVideoEvent> OnRewardedVideoEvent;
        public static event Action<PlayerReward> OnRewardPlayer;
        public static event Action<IAdProviderImplementation> OnRewardedVideoAvailable;

        public static bool isInitialized { get { return true; } }

        public static bool isRewaredVideoAvailable { get { return true; } }

        public static void ShowRewardedVideo(AdLocation location)
        {
            Debug.Log("AdProvider: rewarded video " + location);
            if (OnRewardPlayer != null) OnRewardPlayer(new PlayerReward { location = location });
            if (OnRewardedVideoEvent != null) OnRewardedVideoEvent(null, RewardedVideoEvent.VideoFinished);
            if (OnRewardedVideoAvailable != null) OnRewardedVideoAvailable(null);
        }

        public static void ShowFullscreenAd(AdLocation location)
        {
            Debug.Log("AdProvider: full-screen ad " + location);
        }

        public static void ShowPromotion(AdLocation location)
        {
            Debug.Log("AdProvider: promotion " + location);
        }
    }
}
