/*
 * Shows an invited-friends status in a TextMeshPro label, using localized text that is refreshed
 * on every service change.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using TordeRel;

public class FacebookInvitedFriendsInfoText : InitializationBehaviour {

	private FriendInvites friendInvites;
	private TextMeshProUGUI text;
	private Localizer localizer;
	
	protected override IEnumerable AwakeEx(){
		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref friendInvites),
			GetService(ref localizer)
		);
		text = GetComponent<TextMeshProUGUI>();
	}
	
	protected override void OnServiceChanged(){
		base.OnServiceChanged();
		// Exactly one invited friend selects the singular wording; zero or two or more use the
		// general key.
		if(friendInvites.invitedFriends == 1)
			text.text = localizer.Text("LC_InviteFriendsFriendsStatusExactlyOne");
		else
			text.text = localizer.Text("LC_InviteFriendsFriendsStatus");
	}
}
