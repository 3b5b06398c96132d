/*
 * Handles contact with TRIGGER barrels. On first contact it connects the character, makes the
 * rigidbody kinematic, turns the barrel collider into a trigger and snaps the character to the
 * barrel. While connected, FixedUpdate keeps moving the body to the barrel, and the jump direction
 * follows the barrel's rotation. A jump restores dynamic physics and places the body at the
 * barrel. It keeps the current velocity, adds an impulse scaled by the barrel's shoot strength,
 * then clears currentBarrel.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class BarrelCollisionHandler : AbstractCollisionHandler
{
  /// <summary>
  /// Set when a connection succeeds and cleared after a jump or level reset; while it is non-null,
  /// FixedUpdate pins the body to it.
  /// </summary>
  protected Barrel currentBarrel;
  protected int barrelLayer;

  protected override SurfaceType Surface
  {
    get { return SurfaceType.Barrel; }
  }

  protected override IEnumerable AwakeEx()
  {
    barrelLayer = LayerMask.NameToLayer ("Barrel");

    return base.AwakeEx();
  }

  public override void CollisionEnterOrStay(CollisionInfo collision)
  {
    if(MayConnect(collision) && charPhysics.TryConnectToNewCollider(collision)) {
      // The Barrel is searched among the children of the connected collider's parent, so the
      // collider need not carry the Barrel component itself.
      currentBarrel = charPhysics.ConnectedTo.Value.incomingCollider.transform.parent.GetComponentInChildren<Barrel>();
      charPhysics.RigidBody2D.isKinematic = true;
      collision.incomingCollider.isTrigger = true;
      charPhysics.transform.position = currentBarrel.transform.position;
    }

    if(charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.incomingCollider == collision.incomingCollider) {

      CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Barrel;
      // The barrel's rotation applied to up gives the launch direction; for example, a barrel
      // rotated 90 degrees about z gives (-1, 0).
      CharacterPhysics.jumpVector = currentBarrel.transform.rotation * Vector2.up;
    }
  }

  protected override void Jump()
  {
    base.Jump();

    if(currentBarrel.barrelType == Barrel.BarrelType.TRIGGER) {
      LevelAnalytic.Jump();
    }

    CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Jumped;
    CharacterPhysics.jumpVector = currentBarrel.transform.rotation * Vector2.up;

    if(currentBarrel.barrelType == Barrel.BarrelType.TRIGGER) {
      LevelAnalytic.BarrelShoot();
    }

    Vector2 velocity;
    Vector2 impulse;
    GetJumpProperties(out velocity, out impulse);

    // Kinematic is switched off before velocity and force are applied, because forces have no
    // effect on a kinematic body.
    charPhysics.RigidBody2D.isKinematic = false;
    charPhysics.RigidBody2D.position = currentBarrel.transform.position;
    charPhysics.RigidBody2D.velocity = velocity;
    charPhysics.RigidBody2D.AddForce(impulse, charPhysics.jumpForceMode);

    if(InstantiateOnJump != null) {
      InstantiateOnJump.Instantiate(null, currentBarrel.transform.position,
                                    currentBarrel.transform.rotation, null, null, ActivationType.None);
    }
    // Clearing it stops FixedUpdate from pulling the body back into the barrel after launch.
    currentBarrel = null;
  }

  private void GetJumpProperties(out Vector2 rigidBodyVelocity, out Vector2 impulse)
  {
    rigidBodyVelocity = charPhysics.RigidBody2D.velocity;
    impulse = CharacterPhysics.jumpVector.normalized;
    // Without a barrel, the impulse stays a unit vector.
    if(currentBarrel != null) {
      impulse *= currentBarrel.barrelShootStrength;
    }
  }

  public override void OnLevelReset()
  {
    base.OnLevelReset();
    currentBarrel = null;
  }

  protected void FixedUpdate()
  {
    if(currentBarrel != null) {
      charPhysics.RigidBody2D.MovePosition(currentBarrel.transform.position);
    }
  }

  protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
  {
    var barrel = coll.incomingCollider.GetComponent<Barrel>();
    // Only TRIGGER barrels are handled here; INSTANT barrels on the same layer are left to the
    // instant handler.
    return coll.colliderLayer == barrelLayer && barrel != null && barrel.barrelType == Barrel.BarrelType.TRIGGER;
  }
}
