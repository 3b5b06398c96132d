/*
 * Collects AnimationTimers that register themselves with it and starts, stops, resets or reverses
 * them as a group. On awake it computes the end time of the longest clamped curve among the
 * ITimedAnimation components on the registered timers. Each playing frame, once the first timer's
 * time reaches that end, OnceAndResetOnEndOfAnim resets the timers and the other run types stop
 * them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class ExternalAnimationTimerController : LevelStateListeningInitializationBehaviour, IExternalAnimationTimerController {
	
	[SerializeFieldWithLevel(0)]
	public RunType controlType = RunType.OnceAndClampOnEndOfAnim;
	
	
	private List<AnimationTimer> timers = new List<AnimationTimer> ();
	private float resetTime;
	
	public enum RunType {
		OnceAndResetOnEndOfAnim,
		OnceAndClampOnEndOfAnim,
		AsLongAsOnResetOnEnd,
		AsLongAsOnLeaveOnEnd,
		AsLongAsOnReverseOnEnd
	}
	
	protected override IEnumerable AwakeEx () {
		yield return base.AwakeEx ();
		resetTime = GetLongestTimerCurveTime ();
	}
	
	void Update () {
		// A resetTime of -1 turns off end handling. With no timers, GetTimerTime returns -1 and so
		// never reaches a non-negative resetTime.
		if (levelStateManager.State == LevelStateManager.LevelState.Playing && resetTime > -1 && GetTimerTime () >= resetTime) {
			switch (controlType) {
			case RunType.OnceAndResetOnEndOfAnim:
				ResetAnimations ();
				break;
			case RunType.OnceAndClampOnEndOfAnim:
			case RunType.AsLongAsOnResetOnEnd:
			case RunType.AsLongAsOnLeaveOnEnd:
			case RunType.AsLongAsOnReverseOnEnd:
				StopAnimations ();
				break;
			default:
				break;
			}
		}
	}
	
	public void RegisterAnimationTimer (AnimationTimer timer) {
		// Duplicates are ignored, so a timer found more than once is driven only once.
		if (!timers.Contains (timer)) {
			timers.Add (timer);
		}
	}
	
	public virtual void StartAnimations () {
		timers.ForEach (x => x.StartAnim ());
	}
	
	protected virtual void ResetAnimations () {
		timers.ForEach (x => x.ResetAnim ());
	}

	protected virtual void ReverseAnimations () {
		timers.ForEach (x => x.ReverseAnim ());
	}
	
	protected virtual void StopAnimations () {
		timers.ForEach (x => x.StopAnim ());
	}
	
	protected float GetTimerTime () {
		if (timers == null || timers.Count == 0)
			return -1;
		// Only the first registered timer's time is read.
		return timers [0].curTime;
	}
	
	protected float GetLongestTimerCurveTime () {
		// Only timers registered by the time this runs, whose objects carry an ITimedAnimation,
		// are counted.
		List<ITimedAnimation> animations = timers.Select (x => x.GetComponent <ITimedAnimation> ()).Where (x => x != null).ToList ();
		float longestCurveTime = 0;
		for (int i = 0; i < animations.Count; i++) {
			AnimationCurve animCurve = animations [i].getAnimationCurve ();
			if (animCurve == null) continue;
			// A curve that loops or continues past its last key has no end, so returning -1 turns
			// off end handling.
			if (animCurve.postWrapMode != WrapMode.Clamp && 
				animCurve.postWrapMode != WrapMode.ClampForever) {
				return -1;
			}
			// The end time is the last key's time divided by the speed factor, minus the start
			// offset. For example, a last key at 2 with factor 2 and offset 0.5 gives 0.5.
			float curveEndTime = (animCurve.keys [animCurve.keys.Length - 1].time
				/ animations [i].getAnimationSpeedFactor()
				- animations [i].getStartTimeOffset());
			longestCurveTime = curveEndTime > longestCurveTime ? curveEndTime : longestCurveTime;
		}
		return longestCurveTime;
	}
}
