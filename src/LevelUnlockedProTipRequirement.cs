/*
 * Pro-tip condition on the player's highest succeeded level plus one. The value must lie within
 * optional inclusive bounds set in minLevel and maxLevel.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class LevelUnlockedProTipRequirement : AProTipRequirement
{
	private StatisticsProfile statisticsProfile;

	public int minLevel = -1;

	public int maxLevel = -1;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref statisticsProfile));
	}

	public override bool isRequirementMet()
	{
		// A value of -1 marks a bound as unset, and with both unset the condition always holds.
		// For example, highestSucceededLevel 4 gives 5, which meets minLevel 3 with maxLevel 5 but
		// fails maxLevel 4.
		if (minLevel != -1)
		{
			if (maxLevel != -1)
			{
				return MinAndMaxLevel();
			}
			return MinLevel();
		}
		return maxLevel == -1 || MaxLevel();
	}

	private bool MinLevel()
	{
		return getHighestSucceededLevel() >= minLevel;
	}

	private bool MaxLevel()
	{
		return getHighestSucceededLevel() <= maxLevel;
	}

	private bool MinAndMaxLevel()
	{
		int level = getHighestSucceededLevel();
		return level >= minLevel && level <= maxLevel;
	}

	private int getHighestSucceededLevel()
	{
		// Every comparison uses the stored value plus one, so bounds are compared against that
		// shifted number.
		return statisticsProfile.highestSucceededLevel + 1;
	}
}
