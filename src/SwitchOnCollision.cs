using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class SwitchOnCollision : Switch
{
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		IColliderCreator[] colliderCreators = GetComponentsInChildren<IColliderCreator>(true);

		//objects with components that create Colliders need to await those creators. The creator needs to be sync to be sure the colliders are finished
		for (int j = 0; j < colliderCreators.Length; j++)
		{
			// The cast throws if a collider creator is not a SyncInitializationBehaviour.
			yield return InitializationBehaviour.WaitForServiceSync((SyncInitializationBehaviour)colliderCreators[j]);
		}

		Collider2D[] cols = GetComponentsInChildren<Collider2D>(true);
		for (int j = 0; j < cols.Length; j++)
		{
			Collider2D col = cols[j];
			// Every child collider gets its own trigger, all reporting to Triggered.
			CharacterCollisionTrigger trigger = col.gameObject.AddComponent<CharacterCollisionTrigger>();
			trigger.AddOnCharacterCollision(Triggered);
		}
	}

	void Triggered(bool collided)
	{
		if (IsSwitchPressable() && levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			// The switch state follows contact: on while touching, off when the report is false.
			switchSystem.SetSwitchStateManually(switchName, collided);
			if (OnCharacterSwitched != null)
			{
				OnCharacterSwitched();
			}
		}
	}
}
