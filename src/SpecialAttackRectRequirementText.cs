/*
 * Writes the special-attack requirement check's required level as text into the TextMeshProUGUI on
 * the same object. AwakeEx waits for base setup and the service before fetching the text
 * component, and OnServiceChanged rewrites the number on each change of that service.
 */
using UnityEngine;
using System.Collections;
using CsvHelper;
using TordeRel;
using System.Collections.Generic;
using GundalfProtoBuf;
using MathExt;
using TMPro;

public class SpecialAttackRectRequirementText : InitializationBehaviour {

	private TextMeshProUGUI text;

	private SpecialAttackRequirementCheck specialAttackCharacterCheck;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(), this.GetService(ref this.specialAttackCharacterCheck));
		this.text = this.GetComponent<TextMeshProUGUI>();
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();

		if (this.HasChanged(this.specialAttackCharacterCheck)) {
			this.text.text = this.specialAttackCharacterCheck.requiredLevel.ToString();
		}
	}
}
