/*
 * Reads the active scene's name into a State once awake, then on each active-scene change moves
 * the old state into previousState and raises StateChanged with the new one.
 */
using System;
using System.Collections;
using TordeRel;
using UnityEngine.SceneManagement;

/// <summary>
/// Follows which kind of scene is active and tells when that changes.
/// </summary>
public class SceneState : InitializationBehaviour
{
	public enum State { SplashScreen, MainMenu, QuickLoadingScene, Level }

	public event Action<State> StateChanged;

	public State previousState;

	State state;

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		state = ToState(SceneManager.GetActiveScene().name);
		SceneManager.activeSceneChanged += OnActiveSceneChanged;
	}

	protected override void OnDestroyEx()
	{
		SceneManager.activeSceneChanged -= OnActiveSceneChanged;
		base.OnDestroyEx();
	}

	static State ToState(string sceneName)
	{
		State found;
		// A name that matches no member, such as an unlisted scene, falls back to SplashScreen,
		// and the match is case-sensitive.
		return Enum.TryParse(sceneName, out found) ? found : State.SplashScreen;
	}

	void OnActiveSceneChanged(Scene oldScene, Scene newScene)
	{
		previousState = state;
		state = ToState(newScene.name);
		if (StateChanged != null) StateChanged(state);
	}
}
