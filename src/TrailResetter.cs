/*
 * Clears the TrailRenderer on each level reset, so the trail does not stretch from the old
 * position to the respawn point.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TrailResetter : LevelStateListeningInitializationBehaviour {
    private TrailRenderer trailRenderer;

    #region InitializationBehaviour

    protected override IEnumerable AwakeEx () {
        trailRenderer = GetComponent<TrailRenderer> ();
        // The renderer is fetched before init starts, and the base enumerable is returned directly
        // because there are no services to wait for.
        return base.AwakeEx ();
    }

    #endregion

    #region LevelStateListeningInitializationBehaviour

    public override void OnLevelReset () {
        base.OnLevelReset ();
        ResetTrail ();
    }

    #endregion

    #region Methods

    public void ResetTrail () {
        // The null check covers calls made before AwakeEx has run, or on an object without a
        // TrailRenderer.
        if (trailRenderer != null) {
            trailRenderer.Clear ();
        }
    }

    #endregion
}
