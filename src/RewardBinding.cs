/*
 * Dependency object holding one reward's data in a public field.
 */
using TordeRel;

public class RewardBinding : DependencyObject
{
	public Reward rewardData;
}
