/*
 * Shows the object only while the found KeyDoor's current state equals visibleWhen, checking again
 * whenever the door signals a change.
 */
using System.Collections;
using System.Collections.Generic;

using TordeRel;
using UnityEngine;

public class KeyDoorStateVisibility : Visibility
{
	public KeyDoor.DoorState visibleWhen;

	KeyDoor door;

	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx (),
			GetService(ref door));
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		if (HasChanged(door))
			SetVisible (door.CurDoorState == visibleWhen);
	
	}
}
