/*
 * Base for components that react to level state changes. Once the LevelStateManager service is
 * obtained, it subscribes and maps each state to a virtual hook that subclasses override, then
 * unsubscribes on destroy. The hooks do nothing by default.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public abstract class LevelStateListeningInitializationBehaviour : InitializationBehaviour
{
	protected LevelStateManager levelStateManager;

	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx (), GetService<LevelStateManager>(x => levelStateManager = x));
		// The subscription happens only after the wait, so state changes made before the manager
		// is resolved are not seen.
		levelStateManager.StateChanged += OnStateChanged;
	}

	protected override void OnDestroyEx ()
	{
		base.OnDestroyEx ();
		levelStateManager.StateChanged -= OnStateChanged;
	}

	private void OnStateChanged (LevelStateManager.LevelState state)
	{
		// States with no case here are ignored.
		switch (state) {
		case LevelStateManager.LevelState.Playing:
			OnLevelStartOrResume ();
			break;
		case LevelStateManager.LevelState.Dead:
			OnCharacterDies ();
			break;
		case LevelStateManager.LevelState.Pause:
			OnGamePaused ();
			break;
		case LevelStateManager.LevelState.Win:
			OnCharacterReachesFinish ();
			break;
		case LevelStateManager.LevelState.Reset:
			OnLevelReset ();
			break;
		case LevelStateManager.LevelState.ResetFromCheckpoint:
			OnLevelResetFromCheckpoint ();
			break;
		}
	}

	public virtual void OnLevelStartOrResume ()
	{
	}

	public virtual void OnLevelReset ()
	{
	}

	/// <summary>
	/// Unless overridden, a checkpoint reset runs the same code as a full reset, so Finish's reset
	/// cleanup runs for both.
	/// </summary>
	public virtual void OnLevelResetFromCheckpoint ()
	{
		OnLevelReset ();
	}

	public virtual void OnCharacterDies ()
	{
	}

	public virtual void OnGamePaused ()
	{
	}

	public virtual void OnCharacterReachesFinish ()
	{
	}
}
