using System.Collections;
using TordeRel;
using UnityEngine;

/// <summary>
/// The number of friends the player has invited, kept across sessions, and the native dialog that
/// invites more.
/// </summary>
public class FriendInvites : InitializationBehaviour
{
	const string InvitedFriendsKey = "InvitedFriends";

	GameTracker gameTracker;

	public int invitedFriends
	{
		get { return PlayerPrefs.GetInt(InvitedFriendsKey); }
	}

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref gameTracker));
	}

	public void InviteFriends()
	{
		NativeInviteDialog.Open(OnFriendsInvited);
	}

	void OnFriendsInvited(int count)
	{
		if (count > 0)
		{
			PlayerPrefs.SetInt(InvitedFriendsKey, invitedFriends + count);
			PlayerPrefs.Save();
			gameTracker.TrackFriendsInvited(count, invitedFriends);
			SetChanged();
		}
	}
}
