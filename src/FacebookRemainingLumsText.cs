using UnityEngine;
using System.Collections;
using TMPro;
using TordeRel;

public class FacebookRemainingLumsText : InitializationBehaviour {

	private FriendInvites friendInvites;
	private Configuration configuration;

	private TextMeshProUGUI text;
	
	protected override IEnumerable AwakeEx(){
		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref configuration),
			GetService(ref friendInvites)
		);
		text = GetComponent<TextMeshProUGUI>();
	}
	
	protected override void OnServiceChanged(){
		base.OnServiceChanged();
		int remainingLums = 0;
		// Sums the premium of every reward tier not yet reached: with 2 invited and tiers of 1, 3,
		// 5 friends, the tiers of 3 and 5 remain.
		for(int i = 0; i < configuration.friendInviteRewardConfigurations.Count; i++)
			if(configuration.friendInviteRewardConfigurations[i].friends > friendInvites.invitedFriends)
				remainingLums += configuration.friendInviteRewardConfigurations[i].premium;
		text.text = remainingLums.ToString();
	}
}
