using System.Collections;
using System.Linq;
using TordeRel.AdProvider;

/// <summary>
/// The part of RewardedVideoManager that joins it to the ad provider.
/// </summary>
public partial class RewardedVideoManager
{
	/// <summary>
	/// Once the profile is there, builds one context per configured purpose, listens to the ad
	/// provider and runs the cooldown check.
	/// </summary>
	void WaitAndUpdateRewardedVideoContexts()
	{
		StartCoroutine(UpdateRewardedVideoContexts());
	}

	IEnumerable UpdateRewardedVideoContexts()
	{
		while (profile == null || !profile.InitializationFinished) {
			yield return null;
		}
		rewardedVideoContexts = configuration.rewardedVideoConfigurations
			.Select(c => new RewardedVideoContext { playVideoFor = c.playVideoFor, rewardedVideoConfiguration = c })
			.ToList();
		AdProvider.OnRewardedVideoEvent += GameAdProvider_OnRewardedVideoEvent;
		AdProvider.OnRewardPlayer += GameAdProvider_OnRewardPlayer;
		AdProvider.OnRewardedVideoAvailable += GameAdProvider_OnRewardedVideoAvailable;
		if (AdProvider.isRewaredVideoAvailable) {
			GameAdProvider_OnRewardedVideoAvailable(null);
		}
	}

	protected override void OnDestroyEx()
	{
		AdProvider.OnRewardedVideoEvent -= GameAdProvider_OnRewardedVideoEvent;
		AdProvider.OnRewardPlayer -= GameAdProvider_OnRewardPlayer;
		AdProvider.OnRewardedVideoAvailable -= GameAdProvider_OnRewardedVideoAvailable;
		base.OnDestroyEx();
	}
}
