/*
 * Captures the rotation after base awake and restores it on each level reset, undoing any rotation
 * applied during play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class ResetDoor : LevelStateListeningInitializationBehaviour {

	public override void OnLevelReset(){
		transform.rotation = Quaternion.Euler (rot);
	}
	public Vector3 rot;


	protected override System.Collections.IEnumerable AwakeEx(){
		yield return base.AwakeEx();
		rot = transform.rotation.eulerAngles;
	}
}
