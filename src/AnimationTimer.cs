/*
 * Advances a float time forward or backward on each physics step and sends it to OnTick
 * subscribers. Level events and external controllers start, stop, reverse or reset it. On awake it
 * registers with every IExternalAnimationTimerController below it and subscribes to checkpoint
 * triggers. Each trigger snapshots time, running and direction, and a reset from checkpoint
 * restores that snapshot.
 */
using UnityEngine;
using System.Collections;
using System;
using TordeRel;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Linq;

[SerializeWithLevel]
[ExecuteInEditMode]
public class AnimationTimer : ASerializeWithLevelBase {

	[SerializeFieldWithLevel(1)]
	public bool useUnscaledFixedDeltaTime;

	[SerializeFieldWithLevel(0)]
	/// <summary>
	/// If true, the timer will immediately run
	/// Otherwise, call StartAnim to start the timer
	/// </summary>
	public bool AutoStart = true;
	
	public Action<float> OnTick;

	public float curTime;
	private float curTimeCP;

	private bool running;
	private bool runningCP;

	private bool reverseTime;
	private bool reverseTimeCP;

	protected override IEnumerable AwakeEx () {
		yield return base.AwakeEx();
		RegisterOnIExternalAnimationTimerControllers(transform);
		LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
	} 

	protected override void OnDestroyEx () {
		base.OnDestroyEx();
		LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
	}


	void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
	{
		// Saves all three state fields so OnLevelResetFromCheckpoint can put them back together.
		curTimeCP = curTime;
		runningCP = running;
		reverseTimeCP = reverseTime;
	}

	public override void OnLevelResetFromCheckpoint()
	{
		curTime = curTimeCP;
		running = runningCP;
		reverseTime = reverseTimeCP;
		// A zero-delta tick sends the restored time to OnTick listeners without moving it.
		MakeTick(0);
	}

	/// <summary>
	/// Walks the hierarchy depth-first. Recursion happens only after the continue, so a child with
	/// its own AnimationTimer is skipped together with its whole subtree.
	/// </summary>
	private void RegisterOnIExternalAnimationTimerControllers(Transform curTransform)
	{
		for (int i = 0; i < curTransform.childCount; i++) {
			Transform child = curTransform.GetChild(i);
			if (child.GetComponent<AnimationTimer>() != null)
			{
				// childs with own timer are not affected by any timer in the hierarchie
				continue;
			}
			IExternalAnimationTimerController[] controllers = child.GetComponents<IExternalAnimationTimerController>();
			if (controllers != null && controllers.Length > 0)
			{
				controllers.ToList().ForEach(x => x.RegisterAnimationTimer(this));
			}
			RegisterOnIExternalAnimationTimerControllers(child);
		}
	}

	void FixedUpdate()
	{
		// This reads as (Playing && running) || useUnscaledFixedDeltaTime, so when that flag is
		// set the timer ticks every step regardless of level state or running.
		if (SingletonInitializationBehaviour<LevelStateManager>.instance.State == LevelStateManager.LevelState.Playing && running || useUnscaledFixedDeltaTime)
		{
			MakeTick((reverseTime ? -1 : 1) * Time.fixedDeltaTime);
		}
	}

	void MakeTick(float delta)
	{
		curTime += delta ;
		// Time never goes below zero. For example, reversing from 0.01 with a 0.02 step gives
		// -0.01, which is clamped to 0; that clears reverseTime and stops the timer.
		curTime = Mathf.Max(curTime, 0);
		if (curTime == 0 && reverseTime)
		{
			reverseTime = false;
			StopAnim();
		}
		if (OnTick != null)
			OnTick(curTime);
	}
	public void ResumeAnim()
	{
		running = true;
	}

	public void StartAnim()
	{
		if (reverseTime)
			reverseTime = false;
		running = true;
	}
	public void StopAnim()
	{
		if (running)
		{
			// While playing, a stop is ignored if the timer is reversing and still above zero, so
			// it can run back to zero. MakeTick clears reverseTime before calling here, so that
			// final stop takes effect.
			if (levelStateManager.State == LevelStateManager.LevelState.Playing && reverseTime && curTime > 0)
				return;
			running = false;
		}
	}
	public void ResetAnim()
	{
		// Timers with this flag keep their time and running state through level resets.
		if (useUnscaledFixedDeltaTime)
			return;
		running = false;
		curTime = 0;
		MakeTick(0);
	}
	public void ReverseAnim()
	{
		// At zero there is no time to run back through, so the call is ignored.
		if (curTime > 0)
		{
			reverseTime = true;
			running = true;
		}
	}

	public override void OnLevelStartOrResume()
	{
		if (AutoStart)
			running = true;
	}

	public override void OnLevelReset()
	{
		base.OnLevelReset();
		ResetAnim();
	}

	public override void OnCharacterDies()
	{
		base.OnCharacterDies();
		StopAnim();
	}
	public override void OnCharacterReachesFinish()
	{
		base.OnCharacterReachesFinish();
		StopAnim();
	}
}
