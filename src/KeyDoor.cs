/*
 * A door whose colliders are solid while closed, become triggers once the named key is in the
 * inventory, and are disabled when a collider's callback fires with the key held, which uses the
 * key up. The state is saved at each checkpoint and restored on level or checkpoint reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class KeyDoor: LevelStateListeningInitializationBehaviour
{
	public enum DoorState
	{
		CLOSED,
		KEYININVENTORY,
		OPEN,
	}

	[SerializeFieldWithLevel (0)] 
	public string doorKeyName = "<Enter_Key_Name_Here>";

	[SerializeFieldWithLevel (1)]
	public DoorState startState;

	DoorState _curDoorState;
	public DoorState CurDoorState {
		get {
			return _curDoorState;
		}
		// Only a real change reconfigures colliders and calls SetChanged. Since _curDoorState
		// defaults to CLOSED, a CLOSED startState returns early and leaves the colliders as
		// authored.
		private set {
			if (value == _curDoorState)
				return;
			_curDoorState = value;
			switch (value) {
			case DoorState.CLOSED:
				colliders.ForEach (x => x.isTrigger = false);
				colliders.ForEach (x => x.enabled = true);
				break;
			case DoorState.KEYININVENTORY:
				colliders.ForEach (x => x.isTrigger = true);
				colliders.ForEach (x => x.enabled = true);
				break;
			case DoorState.OPEN:
				// The colliders keep their last isTrigger mode but are switched off.
				colliders.ForEach (x => x.enabled = false);
				AudioController.Play ("unlock_door", transform);
				break;
			}
			SetChanged ();
		}
	}

	DoorState curDoorStateCP;

	Inventory inventory;
	List<Collider2D> colliders;

	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll (
			base.AwakeEx(),
			GetService<Inventory>(ref inventory));

		// Each collider creator must finish its sync initialization first, so the colliders it
		// builds exist before the search below.
		var colliderCreators = GetComponentsInChildren<IColliderCreator> (true);
		for (int i = 0; i < colliderCreators.Length; i++) {
			yield return InitializationBehaviour.WaitForServiceSync((SyncInitializationBehaviour)colliderCreators[i]);
		}



		colliders = GetComponentsInChildren<Collider2D> (true).ToList ();
		colliders.ForEach (x => {
			x.gameObject.AddComponent<CharacterCollisionTrigger>().AddOnCharacterTrigger(b=>{
				// Opens the door and uses the key only when the callback reports true and the key
				// is in the inventory.
				if( b && inventory.hasItem(doorKeyName) ) {
					CurDoorState = DoorState.OPEN;
					inventory.itemUsed( doorKeyName );
				};
				});
		});
		CurDoorState = startState;

		LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
	}

	protected override void OnDestroyEx ()
	{
		base.OnDestroyEx ();
		LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
	}

	void LevelCheckpointHandler_OnCheckpointTriggered (int checkpointId)
	{
		// OnLevelResetFromCheckpoint reads this snapshot.
		curDoorStateCP = _curDoorState;
	}

	public override void OnLevelReset ()
	{
		CurDoorState = startState;
	}

	public override void OnLevelResetFromCheckpoint ()
	{
		CurDoorState = curDoorStateCP;
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged();
		// Moves between CLOSED and KEYININVENTORY as the key enters or leaves the inventory; OPEN
		// is never left here.
		if (HasChanged(inventory)) {
			if( CurDoorState==DoorState.CLOSED && inventory.hasItem(doorKeyName) )
				CurDoorState = DoorState.KEYININVENTORY;
			if( CurDoorState==DoorState.KEYININVENTORY && !inventory.hasItem(doorKeyName) )
				CurDoorState = DoorState.CLOSED;

		}
	}
}
