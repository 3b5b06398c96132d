/*
 * Sync routine that ends after delay seconds, on scaled game time or, with useRealtime, unscaled
 * time.
 */
using System.Collections;
using TordeRel;
using TordeRel.Coroutines;
using UnityEngine;

public class VisibilityDelayer : SyncInitializationBehaviour {
	[SerializeField] private bool useRealtime = false;
	public float delay = 1f;

	//-------------------------------------------------------------------

	protected override IEnumerable Sync(CustomCoroutines.SyncMode mode) {
		float startTime = 0f;
		if(useRealtime) {
			startTime = Time.realtimeSinceStartup;
		} else {
			startTime = Time.time;
		}
		while(true) {
			float curTime;
			if(useRealtime) {
				curTime = Time.realtimeSinceStartup;
			} else {
				curTime = Time.time;
			}
			// The comparison is strict: with delay 1 starting at 2.0, the loop ends on the first
			// frame after 3.0.
			if(curTime > startTime + delay) break;

			yield return null;
		}
	}

	protected override void OnDisableEx() {
		base.OnDisableEx();
	}
}
