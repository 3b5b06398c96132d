/*
 * A button that, once awake has resolved the FriendInvites service, asks that service to invite
 * friends on each click.
 */
using System.Collections;

public class FriendInviteOpenNativeInviteDialogButton : CSButton
{
	private FriendInvites friendInvites;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService(ref friendInvites)
		);
	}

	protected override void OnClicked()
	{
		friendInvites.InviteFriends();
	}
}
