/*
 * When the player's profile level reaches requiredLevel, waits for every collider creator beneath
 * this object to finish synchronous initialization, inactive ones included. It then adds an
 * inverted requirement visibility component to the child named _C.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class SpecialAttackRequirementCheck : LevelStateListeningInitializationBehaviour {
	[SerializeFieldWithLevel]
	public int requiredLevel = 1;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(
			base.AwakeEx()
		);

		if (requirementMet()) {
			var cs = GetComponentsInChildren<IColliderCreator>(true);
			for (int i = 0; i < cs.Length; i++) {
				yield return WaitForServiceSync((SyncInitializationBehaviour)cs[i]);
			}
			var c = transform.FindChild("_C");
			if (c!=null) {
				using (Initializer.Lock()) {
					var visibility = c.gameObject.AddComponent<SpecialAttackRequirementMetVisibility>();
					visibility.invert = true;
				}
			}

		}
	}

	public bool requirementMet() {
		// The check is inclusive: with the default requiredLevel 1, a level-1 player meets it.
		return PlayerProfile.instance.PlayerLevel >= requiredLevel;
	}
}
