/*
 * Each frame, points the object's up axis along the Rigidbody2D velocity, so the tail faces its
 * direction of travel.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TailRotator : InitializationBehaviour {
    private Rigidbody2D _rigidbody;
    private Transform _transform;

    #region InitializationBehaviour

    protected override IEnumerable AwakeEx () {
        _transform = this.GetComponent<Transform> ();
        yield return InitializationBehaviour.WaitAll (
            base.AwakeEx (),
            base.GetService<Rigidbody2D> (out _rigidbody)
        );
    }

    #endregion

    #region MonoBehaviour

    private void Update () {
        Vector2 vel = this._rigidbody.velocity;

        float speed = vel.magnitude;

        // At zero velocity normalized gives a zero vector, so the frame is skipped and the last
        // facing is kept.
        if (speed == 0) {
            return;
        }

        Vector2 direction = vel.normalized;

        _transform.up = direction;
    }

    #endregion
}
