/*
 * Keeps collected items hanging from a shared anchor object by giving each item's Rigidbody2D its
 * own HingeJoint2D on that anchor, keyed by the item. Collecting adds a joint and using an item
 * removes it and notifies the item. Any level reset, checkpoint reset or character death destroys
 * every joint and empties the dictionary. After each change the joints are respaced along the
 * anchor and SetChanged is called.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : LevelStateListeningInitializationBehaviour
{

	public GameObject inventoryAnchor;
	public Dictionary<IInventoryItem, HingeJoint2D> items = new Dictionary<IInventoryItem, HingeJoint2D>();
	public Vector3 AnchorOffset = Vector2.zero;

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();

		// The anchor is looked up by name; FixedUpdate skips it while null, but itemCollected
		// needs it to exist.
		inventoryAnchor = GameObject.Find("InventoryItemAnchor");
	}

	public override void OnLevelReset()
	{
		for (int i = 0; i < items.Count; i++)
			Destroy(items.ElementAt(i).Value);
		items.Clear();
		SetChanged();
	}

	public override void OnCharacterDies()
	{
		for (int i = 0; i < items.Count; i++)
			Destroy(items.ElementAt(i).Value);
		items.Clear();
		SetChanged();
	}

	public override void OnLevelResetFromCheckpoint()
	{
		for (int i = 0; i < items.Count; i++)
			Destroy(items.ElementAt(i).Value);
		items.Clear();
		SetChanged();
	}

	public void itemCollected(IInventoryItem item)
	{
		// The joint is created before the duplicate check, so a duplicate's joint is removed at
		// once with DestroyImmediate rather than staying on the anchor until the end of the frame.
		var joint = inventoryAnchor.AddComponent<HingeJoint2D>();
        joint.autoConfigureConnectedAnchor = false;
		joint.anchor = AnchorOffset;

		if (!items.Keys.Contains(item))
		{
			items.Add(item, joint);
			joint.connectedBody = item.getGameObject().GetComponent<Rigidbody2D>();
		}
		else
		{
			Debug.LogError("item already in dictionary!");
			DestroyImmediate(joint);
		}
		reAdjustJoints();
		SetChanged();
	}

	private void reAdjustJoints()
	{
		for (int i = 0; i < items.Count; i++)
		{
			// Items are spaced 0.3 apart in dictionary enumeration order, for example index 0 at x
			// 0.6, index 1 at 0.9 and index 2 at 1.2, all at y 0.02.
			items.ElementAt(i).Value.connectedAnchor = new Vector2(0.6f + (0.3f * i), 0.02f);
		}
	}

	public void itemUsed(string itemName)
	{
		// First throws if no item has this name, so callers can check hasItem first; with
		// duplicate names the first match in enumeration order is taken.
		var find = items.First(x => x.Key.getItemName().Equals(itemName)).Key;
		// The joint leaves the inventory with its item, so it is disabled and destroyed here.
		items[find].enabled = false;
		Destroy(items[find]);
		items.Remove(find);
		find.gotUsed();
		reAdjustJoints();
		SetChanged();
	}

	public bool hasItem(string itemName)
	{
		return items.Keys.ToList().Exists(x => x.getItemName().Equals(itemName));
	}

	void FixedUpdate()
	{
		if (inventoryAnchor != null)
		{
			// Only the position is copied, once per physics step, so the hanging items follow this
			// object without taking its rotation.
			inventoryAnchor.transform.position = transform.position;
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		// Shows where AnchorOffset lands after this object's rotation; the joint itself takes only
		// its x and y.
		Gizmos.DrawSphere(this.transform.position + transform.rotation * AnchorOffset, 0.05f);
	}
}
