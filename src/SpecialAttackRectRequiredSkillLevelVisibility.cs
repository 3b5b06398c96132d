/*
 * Shows its object only when the special-attack requirement check's required level equals the
 * configured skillLevel. AwakeEx obtains that service alongside base setup, and visibility is
 * re-evaluated whenever the service reports a change.
 */
using UnityEngine;
using System.Collections;
using CsvHelper;
using TordeRel;
using System.Collections.Generic;
using GundalfProtoBuf;
using MathExt;

public class SpecialAttackRectRequiredSkillLevelVisibility : Visibility {

	private SpecialAttackRequirementCheck specialAttackCharacterCheck;
	public int skillLevel;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(ref this.specialAttackCharacterCheck));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if (this.HasChanged(this.specialAttackCharacterCheck)) {
			this.SetVisible(this.specialAttackCharacterCheck.requiredLevel == this.skillLevel);
		}
	}
}
