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
		// Sums the premium of every reward tier not yet reached, counting from the invited-friends
		// count as the index. With 2 invited and tiers of 5, 10, 20, only 20 remains; at or past
		// the tier count the loop is skipped and 0 is shown.
		for(int i = friendInvites.invitedFriends; i < configuration.friendInviteRewardConfigurations.Count; i++)
			remainingLums += configuration.friendInviteRewardConfigurations[i].premium;
		text.text = remainingLums.ToString();
	}
}
