using System.Collections;
using TordeRel;

/// <summary>
/// Visible while the player meets the requirement of the special-attack zone above it.
/// </summary>
public class SpecialAttackRequirementMetVisibility : Visibility
{
	SpecialAttackRequirementCheck requirementCheck;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref requirementCheck));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		SetVisible(requirementCheck.requirementMet());
	}
}
