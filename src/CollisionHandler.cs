/*
 * Defines the contract and shared behaviour for per-surface collision handlers on the character.
 * After initialization, the base class subscribes to the CharacterPhysics jump, enter/stay, exit
 * and hard-impact events. It forwards each event only when the subclass's
 * ResponsibleForCollisionHandling accepts the collision, and raises OnAction tagged with the
 * subclass's surface type. A jump remembers the collider it left and blocks reconnecting to that
 * same collider until timeToNextPossibleConnection seconds have passed, as tracked in Update.
 */
using System;
using System.Collections;
using TordeRel;
using UnityEngine;

public interface ICollisionHandler
{
  void CollisionEnterOrStay(CollisionInfo collision);

  void CollisionExit(bool force);

  void SetLastCollisionPoint();

  void OnLevelReset();
}

public abstract class AbstractCollisionHandler : LevelStateListeningInitializationBehaviour, ICollisionHandler
{
  public GameObject InstantiateOnJump;

  protected CharacterPhysics charPhysics;

  private float curTimeToNextPossibleConnection;
  private bool connectionTimeout;
  public Collider2D connectedToBeforeLastJump;

  /// <summary>
  /// Receives the surface type, the action, the collision and an impact strength that is 0 except
  /// for hard impacts.
  /// </summary>
  public Action<SurfaceType, SurfaceAction, CollisionInfo, float> OnAction;

  protected abstract SurfaceType Surface { get; }

  protected abstract bool ResponsibleForCollisionHandling(CollisionInfo coll);

  public float timeToNextPossibleConnection = 0.1f;

  protected CollisionInfo LastCollision { get; private set; }

  protected override IEnumerable AwakeEx()
  {
    Poolable.Preload(InstantiateOnJump);

    // The subscriptions below need charPhysics, which this lookup supplies, so they wait until
    // both it and the base initialization finish.
    yield return InitializationBehaviour.WaitAll(base.AwakeEx(), this.GetService<CharacterPhysics>(ref charPhysics, null, false, true));

    charPhysics.OnJump += OnJump;
    charPhysics.OnCollisionEnterOrStay += OnCollisionEnterOrStay;
    charPhysics.OnCollisionExited += OnCollisionExited;
    charPhysics.OnHardImpact += OnHardImpact;
  }

  private void OnJump()
  {
    // For jumps and exits, responsibility is judged by the collider the character is currently
    // connected to, not by an incoming collision.
    if(charPhysics.ConnectedTo != null && ResponsibleForCollisionHandling(charPhysics.ConnectedTo.Value)) {
      CallActionMethod(SurfaceAction.OnJump, charPhysics.ConnectedTo.Value);
      Jump();
    }
  }

  private void OnCollisionEnterOrStay(CollisionInfo coll)
  {
    if(ResponsibleForCollisionHandling(coll)) {
      LastCollision = coll;
      CollisionEnterOrStay(coll);
      CallActionMethod(SurfaceAction.OnStay, coll);
    }
  }

  private void OnCollisionExited(bool force)
  {
    if(charPhysics.ConnectedTo != null && ResponsibleForCollisionHandling(charPhysics.ConnectedTo.Value)) {
      CollisionExit(force);
    }
  }

  private void OnHardImpact(CollisionInfo coll, float impactStrength)
  {
    if(ResponsibleForCollisionHandling(coll)) {
      CallActionMethod(SurfaceAction.OnImpact, coll, impactStrength);
    }
  }

  private void CallActionMethod(SurfaceAction action, CollisionInfo collision, float impactStrength = 0f)
  {
    if(OnAction != null) {
      OnAction(Surface, action, collision, impactStrength);
    }
  }

  protected virtual void Update()
  {
    if(connectionTimeout) {
      curTimeToNextPossibleConnection += Time.deltaTime;
      // Example: with the default 0.1 s and frames of about 0.0167 s at 60 fps, the block lifts
      // around the seventh frame after the jump.
      if(curTimeToNextPossibleConnection > timeToNextPossibleConnection) {
        connectionTimeout = false;
        connectedToBeforeLastJump = null;
        curTimeToNextPossibleConnection = 0f;
      }
    }
  }

  protected bool MayConnect(CollisionInfo collision)
  {
    // Returns true unless the collision is with the collider left by the last jump; once Update
    // clears that field, any collider is allowed.
    return connectedToBeforeLastJump == null || connectedToBeforeLastJump != collision.incomingCollider;
  }

  public virtual void CollisionEnterOrStay(CollisionInfo collision)
  {
  }

  public virtual void CollisionExit(bool force)
  {
    charPhysics.ResetConnectedTo();
  }

  public void SetLastCollisionPoint()
  {
  }

  protected virtual void Jump()
  {
    connectionTimeout = true;
    // The collider must be captured before ResetConnectedTo clears the connection; callers reach
    // this point only with a connection set.
    connectedToBeforeLastJump = charPhysics.ConnectedTo.Value.incomingCollider;
    charPhysics.ResetConnectedTo();
    // CollisionExit is virtual, so a subclass's exit handling, such as releasing a joint, also
    // runs on every jump.
    CollisionExit(true);
  }

  public delegate void JumpPropertiesFunction(out Vector2 rigidBodyVelocity, out Vector2 impulse);

  public enum SurfaceAction
  {
    OnJump = 0,
    OnImpact = 1,
    OnStay = 2,
  }

  public enum SurfaceType
  {
    Lethal = 0,
    Barrel = 1,
    InstantBarrel = 2,
    Sticky = 3,
    Bouncy = 4,
    Normal = 5,
    Wall = 6,
  }
}
