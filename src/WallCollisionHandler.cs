/*
 * Handles character contact with the three slide wall layers from CharacterPhysics. It connects
 * the character to the wall, points the shared jump vector away from it, presses the character
 * against the surface and brakes it while it slides down too fast. Jump, reached through the base
 * handler, applies that jump vector as an impulse scaled by the character's initial jump force. It
 * can zero the velocity first and can spawn an effect at the last contact.
 */
using TordeRel;
using UnityEngine;
using UnityStandardAssets._2D;

public class WallCollisionHandler : AbstractCollisionHandler {
    public bool brakeBeforeJump;

    /// <summary>
    /// Speed above which a downward slide is braked.
    /// </summary>
    public float maxWallSpeed = 3f;

    /// <summary>
    /// Angle of the wall jump above the horizontal, in degrees.
    /// </summary>
    public float minJumpAngle = 60f;

    public float wallPressForce = 0.1f;

    public float breakForceMult = 1f;

    protected override AbstractCollisionHandler.SurfaceType Surface {
        get { return AbstractCollisionHandler.SurfaceType.Wall; }
    }

    public override void CollisionEnterOrStay(CollisionInfo collision) {
        if (MayConnect(collision))
        {
            // Angular velocity is cleared only when a new connection was made.
            if ((this.charPhysics.TryConnectToNewCollider(collision)))
            {
                this.charPhysics.RigidBody2D.angularVelocity = 0f;
            }
            if (this.charPhysics.ConnectedTo.HasValue)
            {
                // Wall behavior applies only to the collider the character is currently connected
                // to, not to other contacts.
                if (this.charPhysics.ConnectedTo.Value.incomingCollider == collision.incomingCollider)
                {
                    CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Wall;
                    // The jump points away from the wall: with minJumpAngle 60 and a normal facing
                    // +x, the vector is (0.5, 0.866).
                    CharacterPhysics.jumpVector = new Vector2(Mathf.Cos(this.minJumpAngle * Mathf.Deg2Rad) * ((collision.normal.x <= 0f) ? -1 : 1), Mathf.Sin(this.minJumpAngle * Mathf.Deg2Rad));
                    // Pushes slightly into the wall so contact keeps being reported while sliding.
                    this.charPhysics.RigidBody2D.AddForce(-collision.normal * this.wallPressForce);
                    // Example: a speed of 5 with maxWallSpeed 3 leaves an excess of 2.
                    float excessSpeed = this.charPhysics.RigidBody2D.velocity.magnitude - this.maxWallSpeed;
                    if (excessSpeed > 0f)
                    {
                        if (this.charPhysics.RigidBody2D.velocity.y < 0f)
                        {
                            // Braking acts only while falling. With excess 2, breakForceMult 1 and
                            // gravity y -9.81, a force of 11.81 opposes the velocity, offsetting
                            // gravity plus the excess.
                            this.charPhysics.RigidBody2D.AddForce(this.charPhysics.RigidBody2D.velocity.normalized * -(excessSpeed * breakForceMult - UnityEngine.Physics2D.gravity.y));
                        }
                    }
                }
            }
        }
    }

    public override void CollisionExit(bool force) {
        base.CollisionExit(force);
    }

    protected override void Jump() {
        base.Jump();
        LevelAnalytic.Jump();
        Vector2 impulse;
        Vector2 rigidBodyVelocity;
        this.GetJumpProperties(out rigidBodyVelocity, out impulse);
        // Velocity is set before the impulse, so brakeBeforeJump removes earlier motion before the
        // push.
        this.charPhysics.RigidBody2D.velocity = rigidBodyVelocity;
        this.charPhysics.RigidBody2D.AddForce(impulse, this.charPhysics.jumpForceMode);

        if (this.InstantiateOnJump != null)
        {
            GameObjectHelper.Instantiate(this.InstantiateOnJump, null, LastCollision.position, Quaternion.LookRotation(Vector3.forward, LastCollision.normal));
        }
    }

    private void GetJumpProperties(out Vector2 rigidBodyVelocity, out Vector2 impulse) {
        rigidBodyVelocity = this.charPhysics.RigidBody2D.velocity;
        if (this.brakeBeforeJump)
        {
            rigidBodyVelocity = Vector2.zero;
        }
        // Normalizing keeps the impulse magnitude at initialJumpForce whatever the length of the
        // jump vector.
        impulse = CharacterPhysics.jumpVector.normalized * this.charPhysics.initialJumpForce;
    }

    protected override bool ResponsibleForCollisionHandling(CollisionInfo coll) {
        // A collider on any of the three slide wall layers is handled here.
        return (coll.colliderLayer == CharacterPhysics.slideWallLayer) || (coll.colliderLayer == CharacterPhysics.slideWallLayer1) || (coll.colliderLayer == CharacterPhysics.slideWallLayer2);
    }
}
