using System;
using TordeRel;

/// <summary>
/// The state of the level being played.
/// </summary>
public class LevelStateManager : SingletonInitializationBehaviour<LevelStateManager>
{
	public enum LevelState
	{
		TapToStart, TapToStartWithoutRetryCost, StartAnimations, ContinueFromCheckpointStartAnimations, CameraRepositioning,
		Playing, Pause, SpecialAttack, Tutorial, Dead, Reward, Win, Reset, ResetFromCheckpoint
	}

	public enum LevelResetModeEnum { Normal, QuickReset, FromCheckpoint, FromStartWithStartScreen }

	public event Action<LevelState> StateChanged;

	public LevelState State { get; private set; }

	public LevelResetModeEnum LevelResetMode { get; private set; }

	void SetState(LevelState state)
	{
		State = state;
		if (StateChanged != null) StateChanged(state);
		SetChanged();
	}

	public void StartAnimations()
	{
		SetState(LevelState.StartAnimations);
	}

	public void ResetLevelAndSetToDelay(LevelResetModeEnum mode)
	{
		LevelResetMode = mode;
		SetState(mode == LevelResetModeEnum.FromCheckpoint ? LevelState.ResetFromCheckpoint : LevelState.Reset);
	}
}
