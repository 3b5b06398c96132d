/*
 * A pickup that the character collects by entering its trigger while the level is playing, then
 * hangs from the Inventory until used. Everything runs through the state property: each assignment
 * sets physics, pose, collider and the deactivateWhenUsed objects for that state. Entering
 * COLLECTED also registers the item with the inventory and removes it from any parent timed
 * animation. A checkpoint stores the current state for checkpoint resets, while full resets return
 * to UNCOLLECTED.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class InventoryItem : ASerializeWithLevelBase , IInventoryItem
{
	[System.Serializable]
	public enum InventoryItemState
	{
		UNCOLLECTED = 0,
		COLLECTED = 1,
		USED = 2
	}
	[SerializeFieldWithLevel(0)]
	public string itemName;
	public GameObject[] deactivateWhenUsed;

	private InventoryItemState _state;
	protected InventoryItemState state
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			// The side effects run on every assignment, even of the same value, so reassigning a
			// state reapplies it.
			switch (_state)
			{
			case InventoryItemState.UNCOLLECTED:
				// Kinematic and back at its start pose, the item waits in place for the character.
				rb2d.isKinematic = true;
				transform.position = startPos;
				transform.rotation = startRot;
				itemCollider.enabled = true;
				DeactivateActivateGameObjects(true);
				break;
			case InventoryItemState.COLLECTED:
				// Non-kinematic so the inventory's hinge joint can swing it.
				rb2d.isKinematic = false;
				inventory.itemCollected(this);
				DeactivateActivateGameObjects(true);
				transform.position = startPos;
				transform.rotation = startRot;
				itemCollider.enabled = true;
				// Stops parent animations such as PathMover from driving this body, which
				// otherwise would keep moving it along the path.
				GetComponentsInParent<ITimedAnimation>().ToList().ForEach(x => x.UnregisterFromAnimation(rb2d));
				break;
			case InventoryItemState.USED:
				// Inventory.itemUsed has already destroyed the joint before gotUsed gets here.
				DeactivateActivateGameObjects(false);
				rb2d.isKinematic = true;
				break;
			}
		}
	}
	private InventoryItemState _stateCP;
	protected CharacterPhysics charPhysics;
	protected Inventory inventory;

	protected Collider2D itemCollider;

	private Rigidbody2D rb2d;

	private Vector3 startPos;

	private Quaternion startRot;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
			GetService(ref charPhysics),
			GetService(ref inventory));

		rb2d = GetComponent<Rigidbody2D>();
		startPos = transform.position;
		startRot = transform.rotation;
		itemCollider = GetComponent<Collider2D>();
		// The handler is removed again in OnDestroyEx.
		LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
	}

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
	}

	private void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
	{
		// Until the first checkpoint, _stateCP keeps its default of 0, so a checkpoint reset
		// before then yields UNCOLLECTED.
		_stateCP = _state;
	}

	public override void OnLevelReset()
	{
		base.OnLevelReset();
		state = InventoryItemState.UNCOLLECTED;
	}

	public override void OnLevelResetFromCheckpoint()
	{
       	// Restoring COLLECTED calls itemCollected again and so re-adds the item to the inventory.
       	state = _stateCP;
	}

	protected virtual void CollectItem()
	{
		state = InventoryItemState.COLLECTED;
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		// Only the character's own collider can collect, only during play and only once while
		// uncollected.
		if (levelStateManager.State == LevelStateManager.LevelState.Playing &&
		    coll == charPhysics.characterCollider &&
		    state == InventoryItemState.UNCOLLECTED)
		{
			CollectItem();
		}
	}

	void DeactivateActivateGameObjects(bool active)
	{
		for (int i = 0; i < deactivateWhenUsed.Length; i++)
		{
			deactivateWhenUsed[i].SetActive(active);
		}
	}

	#region ItemInterface implementation
	public string getItemName()
	{
		return itemName;
	}

	public GameObject getGameObject()
	{
		return gameObject;
	}

	/// <summary>
	/// Virtual so subclasses can react to use; the base only switches to USED.
	/// </summary>
	public virtual void gotUsed()
	{
		state = InventoryItemState.USED;
	}
	#endregion
}
