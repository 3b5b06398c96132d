/*
 * Shows its object only when the invited-friend count has reached the bound reward's requirement.
 * Both services are fetched during awake, and the check reruns on each service change, so with
 * friends = 5 it appears once invitedFriends reaches 5.
 */
using System.Collections;
using TordeRel;

public class FriendInviteRewardIsUnlockedVisibility : Visibility
{
	private FriendInviteRewardConfigurationBinding friendInviteRewardConfigurationBinding;
	private FriendInvites friendInvites;

	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService(ref friendInviteRewardConfigurationBinding),
			GetService(ref friendInvites));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		SetVisible(friendInvites.invitedFriends >=
				   friendInviteRewardConfigurationBinding.Data.friends);
	}
}
