/*
 * Mirrors this object horizontally to face the way the character moves. Each frame it reads either
 * the rigidbody's velocity or the shared jump vector, and it keeps the facing in curLeft.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class GameObjectFlipByVelocity : InitializationBehaviour
{
	public bool useVelocityInsteadOfJumpVec;
	
	
	CharacterPhysics charPhysics;
	
	
	public bool curLeft;
	
	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx (), 
				GetService<CharacterPhysics>(x => charPhysics = x)
				);
	}
	void Update ()
	{
		// A dead zone of 0.001 keeps the last facing when horizontal motion is near zero, so the
		// object does not flip at rest.
		if (useVelocityInsteadOfJumpVec) {
			if (curLeft && charPhysics.RigidBody2D.velocity.x > 0.001f)
				curLeft = false;
			else if (!curLeft && charPhysics.RigidBody2D.velocity.x < -0.001f)
				curLeft = true;
		} else {
			if (curLeft && CharacterPhysics.jumpVector.x > 0.001f)
				curLeft = false;
			else if (!curLeft && CharacterPhysics.jumpVector.x < -0.001f)
				curLeft = true;
		}
		// Only the sign of scale x changes: with curLeft true, a scale x of 2 becomes -2, while -2
		// stays as it is.
		if (curLeft)
			transform.localScale = new Vector2 (Mathf.Sign (transform.localScale.x) != -1 ? transform.localScale.x * -1 : transform.localScale.x, transform.localScale.y);
		else
			transform.localScale = new Vector2 (Mathf.Sign (transform.localScale.x) != 1 ? transform.localScale.x * -1 : transform.localScale.x, transform.localScale.y);
	}
}
