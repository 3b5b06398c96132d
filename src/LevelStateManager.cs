using System;
using System.Collections;
using System.Linq;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

/// <summary>
/// The state of the level being played. Once the level is built it is reset to its start screen;
/// a start runs the start animations, which end in Playing, as does a special attack. A reset goes
/// through Reset (or ResetFromCheckpoint), where the level's parts put themselves back, then
/// CameraRepositioning, after which GameReadySetter starts again as the reset mode says.
/// </summary>
public class LevelStateManager : SingletonInitializationBehaviour<LevelStateManager>
{
	public enum LevelState
	{
		TapToStart, TapToStartWithoutRetryCost, StartAnimations, ContinueFromCheckpointStartAnimations, CameraRepositioning,
		Playing, Pause, SpecialAttack, Tutorial, Dead, Reward, Win, Reset, ResetFromCheckpoint
	}

	public enum LevelResetModeEnum { Normal, QuickReset, FromCheckpoint, FromStartWithStartScreen }

	/// <summary>
	/// What follows a reset: the start screen, or a new start paid with energy once the retries
	/// are used up, or a new start without cost.
	/// </summary>
	public enum ResetMode { StartScreen, EnergyCost, NoCost }

	/// <summary>
	/// Seconds the start animations take before the run is Playing.
	/// </summary>
	public float startAnimationSeconds = 1f;

	/// <summary>
	/// Seconds of real time that the special attack takes; the level's time stands still meanwhile.
	/// </summary>
	public float specialAttackSeconds = 1f;

	public event Action<LevelState> StateChanged;

	public LevelState State { get; private set; }

	public ResetMode LevelResetMode { get; private set; }

	public CharacterDeathInformation lastDeathInformation;

	LevelRetries levelRetries;
	LoadingManager loadingManager;
	CoroutineEx startAnimations;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref levelRetries), GetService(ref loadingManager));
		StartCoroutine(ResetWhenLoaded());
	}

	/// <summary>
	/// The first reset comes once the level is built and all its parts that follow the state have
	/// initialized.
	/// </summary>
	IEnumerable ResetWhenLoaded()
	{
		while (loadingManager.State != LoadingManager.LoadingState.Loaded
			|| FindObjectsOfType<LevelStateListeningInitializationBehaviour>().Any(b => !b.InitializationFinished)) {
			yield return null;
		}
		ResetLevelAndSetToDelay(LevelResetModeEnum.FromStartWithStartScreen);
	}

	void SetState(LevelState state)
	{
		if (startAnimations != null) {
			startAnimations.Stop();
			startAnimations = null;
		}
		State = state;
		if (StateChanged != null) StateChanged(state);
		SetChanged();
	}

	public void StartScreen()
	{
		SetState(LevelState.TapToStart);
	}

	/// <summary>
	/// Starts a run; it costs a retry unless the level was resumed without one.
	/// </summary>
	public void StartAnimations()
	{
		if (State != LevelState.TapToStartWithoutRetryCost) {
			levelRetries.Retry();
		}
		SetState(LevelState.StartAnimations);
		startAnimations = StartCoroutine(PlayAfterStartAnimations());
	}

	public void ContinueFromCheckpointStartAnimations()
	{
		SetState(LevelState.ContinueFromCheckpointStartAnimations);
		startAnimations = StartCoroutine(PlayAfterStartAnimations());
	}

	IEnumerable PlayAfterStartAnimations()
	{
		yield return new WaitForSeconds(startAnimationSeconds);
		startAnimations = null;
		SetState(LevelState.Playing);
	}

	public void Pause()
	{
		SetState(LevelState.Pause);
	}

	/// <summary>
	/// Back to the start screen; the next start costs no retry.
	/// </summary>
	public void TapToStartWithoutRetryCost()
	{
		SetState(LevelState.TapToStartWithoutRetryCost);
	}

	public void Reward()
	{
		SetState(LevelState.Reward);
	}

	public void SpecialAttack()
	{
		SetState(LevelState.SpecialAttack);
		startAnimations = StartCoroutine(PlayAfterSpecialAttack());
	}

	/// <summary>
	/// The end of the attack lets the level's time run again and the run goes on.
	/// </summary>
	IEnumerable PlayAfterSpecialAttack()
	{
		yield return new WaitForSecondsRealtime(specialAttackSeconds);
		startAnimations = null;
		GetService<TimeScaler>().StopTimeScaling();
		SetState(LevelState.Playing);
	}

	public void ShowTutorial()
	{
		SetState(LevelState.Tutorial);
	}

	public void CharacterDied(CharacterDeathInformation deathInformation)
	{
		lastDeathInformation = deathInformation;
		SetState(LevelState.Dead);
	}

	public void FinishReached()
	{
		SetState(LevelState.Win);
	}

	/// <summary>
	/// Resets the level; the camera is repositioned in the next frame.
	/// </summary>
	public void ResetLevelAndSetToDelay(LevelResetModeEnum mode)
	{
		LevelResetMode = mode == LevelResetModeEnum.FromStartWithStartScreen ? ResetMode.StartScreen
			: mode == LevelResetModeEnum.QuickReset ? ResetMode.NoCost : ResetMode.EnergyCost;
		SetState(mode == LevelResetModeEnum.FromCheckpoint ? LevelState.ResetFromCheckpoint : LevelState.Reset);
		startAnimations = StartCoroutine(RepositionCamera());
	}

	IEnumerable RepositionCamera()
	{
		yield return null;
		startAnimations = null;
		SetState(LevelState.CameraRepositioning);
	}
}
