/*
 * Pro-tip condition met once the statistics profile records at least one special trophy. That
 * profile is fetched during initialization, before any check.
 */
using System.Collections;
using TordeRel;

public class CrownCollectedProTipRequirement : AProTipRequirement
{
	private StatisticsProfile statisticsProfile;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref statisticsProfile));
	}

	public override bool isRequirementMet()
	{
		return statisticsProfile.specialTrophies > 0;
	}
}
