/*
 * Sticks the character to colliders on three sticky layers using a FixedJoint2D. On connection it
 * zeroes velocity, turns the body to the contact normal and sets it on the surface. It then
 * anchors the joint at the contact point in both bodies' local space and enables it. From the
 * third frame after connecting, each physics step releases the joint once the two anchors drift
 * more than twice ExitCircleRadius apart, or else refreshes the jump vector from the body's
 * rotation. A jump or a forced exit disables the joint and clears the connection, and a jump
 * starts from zero velocity.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using TordeRel.Math;

public class StickyObjectCollisionHandler : AbstractCollisionHandler
{
  /// <summary>
  /// Read from the character's own GameObject after base initialization; it stays disabled while
  /// the character is not stuck.
  /// </summary>
  public FixedJoint2D fixedJoint { get; protected set; }
  /// <summary>
  /// Radius of the gizmo circles; the joint breaks once the anchors' world distance exceeds twice
  /// this value, for example 0.2 units with the default.
  /// </summary>
  public float ExitCircleRadius = 0.1f;
  private int stickyLayer;
  private int stickyLayer1;
  private int stickyLayer2;
  public bool drawOwnCircle = true;
  public bool drawConnectedCircle = true;

  private Vector2 collisionLocalNormal;
  /// <summary>
  /// Frame of the last successful connection; FixedUpdate skips the separation test until more than
  /// two frames have passed since then.
  /// </summary>
  private long lastCollisionFrameCount = 0;

  protected override SurfaceType Surface
  {
    get { return SurfaceType.Sticky; }
  }

  protected override IEnumerable AwakeEx()
  {
    stickyLayer = LayerMask.NameToLayer("Sticky");
    stickyLayer1 = LayerMask.NameToLayer("Sticky+1");
    stickyLayer2 = LayerMask.NameToLayer("Sticky+2");

    yield return base.AwakeEx();

    fixedJoint = gameObject.GetComponent<FixedJoint2D>();
  }

  protected override void Jump()
  {
    base.Jump();
    if (InstantiateOnJump != null)
    {
      // Spawned before DestroyJoint, at the stuck point on the connected body, and faced along the
      // jump direction.
      InstantiateOnJump.Instantiate(null, fixedJoint.connectedBody.transform.TransformPoint(fixedJoint.connectedAnchor), Quaternion.LookRotation(Vector3.forward, CharacterPhysics.jumpVector.normalized), null, null, ActivationType.None);
    }
    DestroyJoint();
    LevelAnalytic.Jump();

    Vector2 velocity;
    Vector2 impulse;
    GetJumpProperties(out velocity, out impulse);

    charPhysics.RigidBody2D.velocity = velocity;
    // Angular velocity is cleared so the body leaves without spin, and interpolation is enabled
    // for the free flight.
    charPhysics.RigidBody2D.angularVelocity = 0f;
    charPhysics.RigidBody2D.interpolation = RigidbodyInterpolation2D.Interpolate;
    charPhysics.RigidBody2D.AddForce(impulse, charPhysics.jumpForceMode);
  }

  private void GetJumpProperties(out Vector2 rigidBodyVelocity, out Vector2 impulse)
  {
    rigidBodyVelocity = Vector2.zero;
    impulse = CharacterPhysics.jumpVector.normalized * charPhysics.initialJumpForce;
  }

  public override void CollisionEnterOrStay(CollisionInfo collision)
  {
    if(MayConnect(collision) && charPhysics.TryConnectToNewCollider(collision)) {
      charPhysics.RigidBody2D.velocity = Vector2.zero;
      charPhysics.RigidBody2D.rotation = collision.normal.XY().Angle() - 90f;
      // Offsetting by the collider radius along the normal puts the character's edge, not its
      // centre, on the contact point.
      charPhysics.RigidBody2D.position = collision.position + collision.normal * charPhysics.characterCollider.radius;
      CharacterPhysics.jumpVector = Quaternion.Euler(0f, 0f, charPhysics.RigidBody2D.rotation) * Vector2.up;

      fixedJoint.autoConfigureConnectedAnchor = false;
      fixedJoint.dampingRatio = 1f;
      // Both anchors express the same world point in each body's local frame, so the joint starts
      // with zero separation.
      fixedJoint.anchor = RigidBodyInverseTransformPoint(charPhysics.RigidBody2D, collision.position);
      fixedJoint.connectedAnchor = RigidBodyInverseTransformPoint(collision.incomingBody, collision.position);
      fixedJoint.connectedBody = collision.incomingCollider.GetComponent<Rigidbody2D>();
      // If the collider has no Rigidbody2D of its own, one is searched up the parent chain; if
      // none is found, the joint is left disabled.
      if(fixedJoint.connectedBody == null) {
        fixedJoint.connectedBody = collision.incomingCollider.GetComponentInParent<Rigidbody2D>();
        if(fixedJoint.connectedBody == null) {
          Debug.LogError("No Rigidbody2d found!", collision.incomingCollider.gameObject);
          return;
        }
      }
      fixedJoint.enabled = true;
      lastCollisionFrameCount = Time.frameCount;
      if(levelStateManager.State == LevelStateManager.LevelState.Playing) {
        CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Sticky;
      }
    }
  }

  /// <summary>
  /// Converts a world point to local space by undoing the rigidbody's position, z rotation and
  /// lossy scale, in the reverse of RigidBodyTransformPoint's order. Example: a body at (2,0),
  /// rotated 90 degrees with unit scale, maps world (2,1) to local (1,0).
  /// </summary>
  private Vector3 RigidBodyInverseTransformPoint(Rigidbody2D rb, Vector2 wPos)
  {
    wPos -= rb.position;
    wPos = Quaternion.Euler(0f, 0f, -rb.rotation) * wPos;
    wPos = Vector2.Scale(wPos, new Vector3(1f / rb.transform.lossyScale.x, 1f / rb.transform.lossyScale.y, 1f / rb.transform.lossyScale.z));
    return wPos;
  }

  private Vector3 RigidBodyTransformPoint(Rigidbody2D rb, Vector2 lPos)
  {
    lPos = Vector2.Scale(lPos, new Vector3(rb.transform.lossyScale.x, rb.transform.lossyScale.y, rb.transform.lossyScale.z));
    lPos = Quaternion.Euler(0f, 0f, rb.rotation) * lPos;
    lPos += rb.position;
    return lPos;
  }

  private void FixedUpdate()
  {
    // Runs only while stuck, and only at least three frames after the last connection.
    if(fixedJoint != null && fixedJoint.enabled && Time.frameCount > lastCollisionFrameCount + 2) {
      if(Vector2.Distance(RigidBodyTransformPoint(charPhysics.RigidBody2D, fixedJoint.anchor).XY(),
                          RigidBodyTransformPoint(fixedJoint.connectedBody, fixedJoint.connectedAnchor).XY()) > 2f * ExitCircleRadius) {
        if(levelStateManager.State == LevelStateManager.LevelState.Playing) {
          CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Normal;
        }

        DestroyJoint();
        return;

      }
      // While still attached, the jump direction tracks the body's current rotation, by the same
      // rule used on connection.
      CharacterPhysics.jumpVector = Quaternion.Euler(0f, 0f, charPhysics.RigidBody2D.rotation) * Vector2.up;

      if(levelStateManager.State == LevelStateManager.LevelState.Playing) {
        CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Sticky;
      }
    }
  }

  public override void OnLevelReset()
  {
    base.OnLevelReset();
    DestroyJoint();
  }

  protected void DestroyJoint()
  {
    // Calls the base CollisionExit directly because this class's override calls back into
    // DestroyJoint.
    if(fixedJoint) {
      fixedJoint.enabled = false;
      base.CollisionExit(true);
    }
  }

  public override void CollisionExit(bool force)
  {
    // Non-forced exits are ignored, so losing contact does not unstick the character; release
    // comes from forced exits, the distance check, a jump or a level reset.
    if(force)
    {
      DestroyJoint();
    }
  }

  protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
  {
    return coll.colliderLayer == stickyLayer || coll.colliderLayer == stickyLayer1 ||
    coll.colliderLayer == stickyLayer2;
  }
  
  void OnDrawGizmos()
  {
    // The blue circle marks the character's anchor and the red one the connected body's; both are
    // placed with transforms, while FixedUpdate measures using rigidbody state.
    if(fixedJoint != null && fixedJoint.enabled) {
      if(drawOwnCircle) {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(charPhysics.gameObject.transform.TransformPoint(fixedJoint.anchor), ExitCircleRadius);
      }

      if(drawConnectedCircle) {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(fixedJoint.connectedBody.gameObject.transform.TransformPoint(fixedJoint.connectedAnchor), ExitCircleRadius);
      }
    }
  }
}
