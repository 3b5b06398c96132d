/*
 * Flips the sprite horizontally by the sign of the rigidbody's angular velocity.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class SpriteFlipByAngularVelocity : InitializationBehaviour {
	CharacterPhysics charPhysics;
	SpriteRenderer srenderer;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out charPhysics)
		);

		srenderer = GetComponent<SpriteRenderer>();
	}

	public bool curLeft;
	void Update() {
		// Zero angular velocity leaves the facing unchanged, so the sprite keeps its last
		// direction when spinning stops.
		if ( curLeft  && charPhysics.RigidBody2D.angularVelocity < 0 ) { 
			curLeft = false;
		} else if ( !curLeft  && charPhysics.RigidBody2D.angularVelocity > 0 ) {
			curLeft = true;
		}
		srenderer.flipX = curLeft;
	}
}
