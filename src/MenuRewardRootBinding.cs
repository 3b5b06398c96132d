/*
 * Adds nothing to RootBinding<Reward> beyond giving it a type of its own.
 */
using TordeRel;

public class MenuRewardRootBinding : RootBinding<Reward>
{
}
