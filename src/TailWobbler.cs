/*
 * Moves the object sideways along a sine wave whose phase advances with distance travelled, which
 * makes the tail wiggle faster as the body moves faster.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TailWobbler : InitializationBehaviour {
    private Rigidbody2D _rigidbody;
    private Transform _transform;
    [SerializeField]
    private float amplitude = 0.2f;
    [SerializeField]
    private float frequency = 1f;
    [SerializeField]
    private float scale = 1f;

    private float distance;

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

    private void LateUpdate () {
        Vector2 vel = this._rigidbody.velocity;
        float speed = vel.magnitude;

        if (speed == 0) {
            return;
        }

        Vector3 pos = _transform.localPosition;

        // The speed is floored at 1, so a slow tail still wobbles at least at the base rate.
        distance += Mathf.Max (1f, speed) * Time.deltaTime * scale;
        // For frequency 1, a distance of 0.25 gives sin(π/2) = 1, so x equals the amplitude (0.2
        // by default). Only x changes, and y and z are kept.
        pos.x = Mathf.Sin (2 * Mathf.PI * frequency * distance) * amplitude;

        _transform.localPosition = pos;
    }

    #endregion
}
