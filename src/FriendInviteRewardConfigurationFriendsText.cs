/*
 * Shows the bound reward's required friend count, prefixed with a hash sign, e.g. #5.
 */
using TordeRel;

public class FriendInviteRewardConfigurationFriendsText : UIText<FriendInviteRewardConfigurationBinding>
{
	protected override string GetText(FriendInviteRewardConfigurationBinding friendInviteRewardConfigurationBinding)
	{
		return "#" + friendInviteRewardConfigurationBinding.Data.friends;
	}
}
