using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scenes for the game, starting with the main menu once the start scene is up. The
/// objects of the start scene live on across scene loads.
/// </summary>
public class SceneFader : SingletonInitializationBehaviour<SceneFader>
{
	public const string mainMenuSceneName = "MainMenu";

	protected override void Awake()
	{
		DontDestroyOnLoad(transform.root.gameObject);
		base.Awake();
	}

	/// <summary>
	/// In the start scene, the main menu is loaded once every service beside this one is up.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		if (SceneManager.GetActiveScene().buildIndex != 0) yield break;
		var services = transform.root.GetComponentsInChildren<InitializationBehaviour>();
		while (services.Any(s => s != this && !s.IsInitialized)) {
			yield return null;
		}
		LoadScene(mainMenuSceneName, true);
	}

	/// <summary>
	/// Loads the scene; fade only concerns the picture, which nothing here draws.
	/// </summary>
	public void LoadScene(string sceneName, bool fade)
	{
		SceneManager.LoadScene(sceneName);
	}
}
