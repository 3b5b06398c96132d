/*
 * Acts as its own binding: awake spawns the character prefab at this position under the same
 * parent and binds that character's checkpoint root to this barrier, while IsBound is always true
 * and IsChanging always false.
 */
using System.Collections;
using System.Collections.Generic;

using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class EnergyBarrier: ASerializeWithLevelBase, IBinding<EnergyBarrier>
{
	[SerializeFieldWithLevel(0)]
	public int id = 1;
	
	public GameObject characterPrefafab;
	public CharacterRespawn respawn{get;private set;}

	public event OnBindingDataChanged<EnergyBarrier> DataChanged;

	public EnergyBarrier Data {
		get {
			return this;
		}
	}

	bool IBinding.IsChanging {
		get {
			return false;
		}
	}

	public bool IsBound {
		get {
			return true;
		}
	}

	protected override IEnumerable AwakeEx ()
	{
		// Inactive children are searched too.
		respawn = GetComponentInChildren<CharacterRespawn>(true);
		using (Initializer.Lock ()) {
			var character = GameObjectHelper.Instantiate(characterPrefafab, parent:transform.parent, position:transform.position);
			character.GetComponent<CheckpointRootBinding>().SetImmediate(this);

		}
		if (respawn == null)
			Debug.LogError ("No respawn point defined!");
		return base.AwakeEx ();
	}
}
