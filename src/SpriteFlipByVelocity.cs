/*
 * Flips the sprite horizontally to face the character's horizontal direction. That direction comes
 * from the rigidbody velocity or, by default, from the static jump vector.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class SpriteFlipByVelocity : InitializationBehaviour {
	public bool useVelocityInsteadOfJumpVec = false;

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
		// Horizontal components within ±0.001 leave the facing unchanged, so tiny drift around
		// zero does not make the sprite flicker.
		if ( useVelocityInsteadOfJumpVec ) {
			if ( curLeft  ) { 
				var velocity = charPhysics.RigidBody2D.velocity;
				if ( velocity.x > +0.001f ) {
					curLeft = false;
				}
			} if ( !curLeft  ) {
				var velocity = charPhysics.RigidBody2D.velocity;
				if ( velocity.x < -0.001f ) {
					curLeft = true;
				}
			}
		} else {
			if ( curLeft && CharacterPhysics.jumpVector.x > +0.001f ) { 
				curLeft = false;
			} else if ( !curLeft && CharacterPhysics.jumpVector.x < -0.001f ) {
				curLeft = true;
			}
		}
		srenderer.flipX = curLeft;
	}

}
