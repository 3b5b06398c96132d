/*
 * Handles ordinary ground on three configured normal layers. Touching such a collider connects the
 * character when allowed, sets the jump direction to the contact normal and evaluates input while
 * connected. A jump keeps the current velocity except any part pointing against the jump
 * direction, then adds an impulse of initialJumpForce along the normalized jump vector.
 */
using UnityEngine;
using TordeRel;

public class NormalCollisionHandler : AbstractCollisionHandler
{
  protected override SurfaceType Surface
  {
    get { return SurfaceType.Normal; }
  }

  public override void CollisionEnterOrStay(CollisionInfo collision)
  {
    if(MayConnect(collision)) {
      charPhysics.TryConnectToNewCollider(collision);
    }

    if(charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.incomingCollider == collision.incomingCollider) {

      CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Normal;

      CharacterPhysics.jumpVector = collision.normal;

      charPhysics.EvaluateInput();
    }
  }

  protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
  {
    return coll.colliderLayer == CharacterPhysics.normalLayer || coll.colliderLayer == CharacterPhysics.normalLayer1 ||
    coll.colliderLayer == CharacterPhysics.normalLayer2;
  }

  protected override void Jump()
  {
    base.Jump();

    LevelAnalytic.Jump();

    Vector2 velocity;
    Vector2 impulse;
    GetJumpProperties(out velocity, out impulse);

    charPhysics.RigidBody2D.velocity = velocity;
    charPhysics.RigidBody2D.AddForce(impulse, charPhysics.jumpForceMode);
    if(InstantiateOnJump != null) {
      InstantiateOnJump.Instantiate(null, LastCollision.position, Quaternion.LookRotation(Vector3.forward, LastCollision.normal), null, null, ActivationType.None);
    }
  }

  private void GetJumpProperties(out Vector2 rigidBodyVelocity, out Vector2 impulse)
  {
    rigidBodyVelocity = charPhysics.RigidBody2D.velocity;
    {
      var newVel = new Vector3(CharacterPhysics.jumpVector.x, CharacterPhysics.jumpVector.y);
      var curVel = new Vector3(rigidBodyVelocity.x, rigidBodyVelocity.y, 0f);
      var projVel = Vector3.Project(curVel, newVel);

      // Example: with jump vector (0,1) and velocity (3,-2), the projection is (0,-2) and its dot
      // product with the jump vector is -2. The downward part is therefore removed, leaving (3,0);
      // a velocity already along the jump direction is kept whole.
      var distance = Vector3.Dot(newVel, projVel);

      if(distance < 0f) {
        rigidBodyVelocity -= new Vector2(projVel.x, projVel.y);
      }
    }

    impulse = CharacterPhysics.jumpVector.normalized * charPhysics.initialJumpForce;
  }
}
