/*
 * Bends the character's visual transform to match physics events. A hard impact plays the
 * "ContactMade" animation, rotated to the contact normal. Ongoing squashing turns the animator off
 * and sets the scale and position directly from the squash points. A null point list marks the end
 * of a squash and schedules a reset one fixed step later. A level reset restores the identity
 * scale and zero offset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

public class SquashAndStretchAnimator : LevelStateListeningInitializationBehaviour {
    private CharacterPhysics charPhysics;
    private Animator animator;

    #region InitializationBehaviour

    protected override IEnumerable AwakeEx () {
        yield return InitializationBehaviour.WaitAll (
            base.AwakeEx (),
            GetService (out charPhysics)
        );
        animator = GetComponent<Animator> ();

        // The subscriptions come after the wait, because charPhysics is only assigned once the
        // service is ready.
        charPhysics.OnHardImpact += OnContactMade;
        charPhysics.OnCharacterSquashing += OnCharacterSquashing;
    }

    #endregion

    #region LevelStateListeningInitializationBehaviour

    public override void OnLevelReset () {
        base.OnLevelReset ();
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        // The reference is dropped without stopping the coroutine, which itself only resets to the
        // same identity values.
        resetCo = null;
    }

    #endregion

    #region Methods

    private void OnCharacterSquashing (List<SquashingVec> points) {
        if (points == null) {
            // The guard stops repeated null calls from starting several reset coroutines.
            if (resetCo == null) {
                resetCo = StartCoroutine (ResetCharacterSquash ());
            }
            return;
        }

        // A new squash cancels a pending reset, so the squash pose is not snapped back on the next
        // fixed step.
        if (resetCo != null) {
            resetCo.Stop ();
            resetCo = null;
        }

        // The animator is disabled so it cannot overwrite the scale and position written below.
        this.animator.enabled = false;

        CollisionInfo? coll = charPhysics.ConnectedTo;
        if (!coll.HasValue) {
            return;
        }

        float squashAmount = points.Sum ((x => x.squashDistance));

        transform.rotation = Quaternion.LookRotation (transform.forward, charPhysics.ConnectedTo.Value.normal);

        // Squash depth is taken relative to the collider diameter. For radius 0.5 and a total
        // squash of 0.2, the factor is 0.2 and the scale is (1.1, 0.8), so the sprite widens by
        // half as much as it flattens.
        float scaleFactor = squashAmount / (charPhysics.characterCollider.radius * 2);
        transform.localScale = new Vector2 (1f + (scaleFactor / 2f), 1f - scaleFactor);
        // This reads points[1], so a non-null list must have at least two entries. The sprite is
        // placed halfway between the first two contact points, along the first point's normal.
        transform.position = points[0].otherCollisionPoint + points[0].collisionNormal * (Vector2.Distance (points[0].otherCollisionPoint, points[1].otherCollisionPoint) / 2);
    }

    /// <summary>
    /// Holds the pending reset coroutine, or null when none is running. It is cleared when the
    /// reset finishes, when it is cancelled, and on a level reset.
    /// </summary>
    private CoroutineEx resetCo = null;
    private IEnumerable ResetCharacterSquash () {
        yield return new WaitForFixedUpdate ();
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        resetCo = null;
    }

    private void OnContactMade (CollisionInfo coll, float force) {
        // While squashing, the impact animation is skipped and the animator stays off, so the
        // squash pose is kept.
        if (charPhysics.squashing == false) {
            this.animator.enabled = true;

            transform.rotation = Quaternion.LookRotation (transform.forward, coll.normal);

            animator.SetTrigger ("ContactMade");
        } else {
            this.animator.enabled = false;
        }
    }

    #endregion
}
