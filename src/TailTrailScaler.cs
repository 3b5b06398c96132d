/*
 * Sets the trail length (TrailRenderer.time) from the body's speed while the level is in the
 * Playing state. It blends from the pre-braking speed after a sharp slowdown, so the trail does
 * not snap short. On a win, it fades the trail's time and widths to zero.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TailTrailScaler : LevelStateListeningInitializationBehaviour {
    private Rigidbody2D _rigidbody;
    private TrailRenderer trailRenderer;

    [SerializeField]
    private float slowTime = 0.4f;
    [SerializeField]
    private float fastTime = 0.1f;
    [SerializeField]
    private float slowSpeed = 0f;
    [SerializeField]
    private float fastSpeed = 10f;
    [SerializeField]
    private float finLerpTime = 3f;

    private float curWinLerpTime;
    private float previousSpeed;

    /// <summary>
    /// The widths are captured in AwakeEx, before any fade, so OnLevelReset can restore them.
    /// </summary>
    private float trailStartWidth = -1.0f;
    private float trailEndWidth = -1.0f;

    /// <summary>
    /// A value of -1 means the trail time has not yet been captured for the win fade.
    /// </summary>
    private float finTime = -1.0f;
    
    [SerializeField, Tooltip ("Should be positive. If the character accelerates faster than this positive acceleration we stop lerping.")]
    private float lerpExitUpperAccelerationThreshold = 30f;
    [SerializeField, Tooltip ("Should be negative. If the character decelerates faster than this negative acceleration we begin to lerp.")]
    private float lerpEntryLowerDecelerationThreshold = -30f;
    [SerializeField]
    private float lerpDuration = 0.5f;

    private bool isLerping = false;
    private float lerpStartSpeed;
    private float lerpTime;

    #region InitializationBehaviour

    protected override IEnumerable AwakeEx () {
        trailRenderer = GetComponent<TrailRenderer> ();

        trailStartWidth = trailRenderer.startWidth;
        trailEndWidth = trailRenderer.endWidth;

        yield return InitializationBehaviour.WaitAll (
            base.AwakeEx (),
            base.GetService<Rigidbody2D> (out _rigidbody)
        );

        previousSpeed = _rigidbody.velocity.magnitude;
    }

    #endregion

    #region MonoBehaviour

    private void Update () {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing) {
            float speed = _rigidbody.velocity.magnitude;
            // Acceleration is the per-second change in speed, taken from the value stored last
            // frame.
            float acceleration = (speed - previousSpeed) / Time.deltaTime;

            if (!isLerping && acceleration <= lerpEntryLowerDecelerationThreshold) {
                isLerping = true;
                lerpTime = 0;
                    // Remeber where we lerp from
                    lerpStartSpeed = previousSpeed;
            }

            if (isLerping && acceleration >= lerpExitUpperAccelerationThreshold) {
                isLerping = false;
            }

            if (isLerping) {
                lerpTime += Time.deltaTime;
                // Mathf.Lerp clamps t to 1, so once lerpDuration has passed the real speed is
                // used. isLerping stays true until a sharp acceleration.
                speed = Mathf.Lerp (lerpStartSpeed, speed, lerpTime / lerpDuration);
            }

            // With the default values 0 and 10 and a speed of 5, the factor is 0.5 and the time is
            // Lerp(0.4, 0.1, 0.5) = 0.25.
            float lerpFactor = Mathf.InverseLerp (slowSpeed, fastSpeed, speed);
            trailRenderer.time = Mathf.Lerp (slowTime, fastTime, lerpFactor);

            // The blended speed is stored, so the next frame's acceleration is measured against
            // what was shown, not the raw speed.
            previousSpeed = speed;
        } else if (levelStateManager.State == LevelStateManager.LevelState.Win) {
            curWinLerpTime += Time.deltaTime;

            // The trail time is captured on the first Win frame, so the fade starts from the
            // current trail length.
            if (finTime == -1.0f) {
                finTime = trailRenderer.time;
            }

            // After finLerpTime seconds the clamped lerps reach zero, which hides the trail.
            trailRenderer.time = Mathf.Lerp (finTime, 0f, curWinLerpTime / finLerpTime);
            trailRenderer.startWidth = Mathf.Lerp (trailStartWidth, 0, curWinLerpTime / finLerpTime);
            trailRenderer.endWidth = Mathf.Lerp (trailEndWidth, 0, curWinLerpTime / finLerpTime);
        }
    }

    #endregion

    #region LevelStateListeningInitializationBehaviour

    public override void OnLevelReset () {
        base.OnLevelReset ();
        trailRenderer.Clear ();

        trailRenderer.startWidth = trailStartWidth;
        trailRenderer.endWidth = trailEndWidth;

        // This has to run before finTime is reset to -1 below, so it assigns the time that was
        // captured when the win fade began.
        trailRenderer.time = finTime;

        curWinLerpTime = 0f;
        finTime = -1.0f;
    }

    #endregion
}
