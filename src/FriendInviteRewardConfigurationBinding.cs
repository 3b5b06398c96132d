/*
 * Binding that carries one reward row, read by UI components through Data.
 */
using TordeRel;

public class FriendInviteRewardConfigurationBinding : RootBinding<FriendInviteRewardConfiguration>
{
}
