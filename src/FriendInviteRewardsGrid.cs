/*
 * Builds the reward list once the Configuration service is available: it instantiates one item per
 * friend-invite reward row under this transform and binds each item to its row.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class FriendInviteRewardsGrid : InitializationBehaviour
{
	private Configuration configuration;

	[SerializeField]
	private GameObject itemPrefab;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref configuration));

		List<FriendInviteRewardConfiguration> rewardItems =
			configuration.friendInviteRewardConfigurations;
		using (Initializer.Lock())
		{
			for (int i = 0; i < rewardItems.Count; i++)
			{
				// Names are one-based, so the first row becomes Reward1; the prefab must carry a
				// FriendInviteRewardConfigurationBinding or the next lines fail.
				GameObject rewardItem = itemPrefab.Instantiate(this.transform, name: "Reward" + (i + 1), activationType: ActivationType.Activate);
				FriendInviteRewardConfigurationBinding rewardItemBinding = rewardItem.GetComponent<FriendInviteRewardConfigurationBinding>();
				rewardItemBinding.Set(rewardItems[i]);
			}
		}
	}
}
