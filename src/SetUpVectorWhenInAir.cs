/*
 * In LateUpdate, flips the sprite to match horizontal travel direction and, while active, points
 * this object's up along the velocity tilted by angle toward the facing side.
 */
using TordeRel;
using UnityEngine;

public class SetUpVectorWhenInAir : InitializationBehaviour
{
    CharacterPhysics charPhysics;

    bool curLeft;
    public float angle;

    public SpriteRenderer sprite;

    public bool active = true;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out charPhysics)
        );
    }

    void LateUpdate()
    {

        // The 0.001 dead zone changes direction only on clear movement, so near-zero velocity
        // keeps the last facing.
        if (curLeft)
        {
            if (charPhysics.RigidBody2D.velocity.x > 0.001f)
            {
                curLeft = false;
            }
        }

        if (!curLeft)
        {
            if (charPhysics.RigidBody2D.velocity.x < -0.001f)
            {
                curLeft = true;
            }
        }

        sprite.flipX = curLeft;

        if (active)
        {
            // With angle 10 and rightward velocity, up is the velocity rotated 10 degrees
            // counterclockwise; when facing left it is rotated 10 degrees clockwise.
            transform.up =
            Quaternion.Euler(
                0,
                0,
                curLeft ?
                -angle :
                angle
            ) *
            charPhysics.RigidBody2D.velocity.XYZ();
        }
    }
}
