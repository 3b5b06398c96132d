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
	public const string quickLoadingSceneName = "QuickLoadingScene";
	public const string levelSceneName = "Level";

	public LayerState mapScreen = new LayerState("Screens", "Map");
	public LayerState miniGameScreen = new LayerState("Screens", "MiniGame");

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
		SceneManager.sceneLoaded += OnSceneLoaded;
		if (SceneManager.GetActiveScene().buildIndex != 0) yield break;
		var services = transform.root.GetComponentsInChildren<InitializationBehaviour>();
		while (services.Any(s => s != this && !s.InitializationFinished)) {
			yield return null;
		}
		LoadScene(mainMenuSceneName, true);
	}

	protected override void OnDestroyEx()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		base.OnDestroyEx();
	}

	/// <summary>
	/// Loads the scene; fade only concerns the picture, which nothing here draws.
	/// </summary>
	public void LoadScene(string sceneName, bool fade)
	{
		previousSceneName = SceneManager.GetActiveScene().name;
		SceneManager.LoadScene(sceneName);
	}

	string previousSceneName;

	/// <summary>
	/// The quick loading scene goes on to the level when it came from the map, else to the map;
	/// the main menu shows the map when a level was left.
	/// </summary>
	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == quickLoadingSceneName) {
			LoadScene(previousSceneName == mainMenuSceneName ? levelSceneName : mainMenuSceneName, true);
		} else if (scene.name == mainMenuSceneName && previousSceneName == quickLoadingSceneName) {
			StartCoroutine(ShowMap());
		}
	}

	/// <summary>
	/// Shows the map, and over it the mini-game when a finished level asked for it.
	/// </summary>
	IEnumerable ShowMap()
	{
		yield return WaitForServiceAlive<LayerManager>();
		var layerManager = LayerManager.instance;
		yield return WaitForServiceSync(layerManager);
		layerManager.Set(mapScreen);
		var miniGameManager = MiniGameManager.instance;
		if (miniGameManager.showMinigameScreenOnNextMainMenuSceneLoad) {
			miniGameManager.showMinigameScreenOnNextMainMenuSceneLoad = false;
			layerManager.Set(miniGameScreen, true);
		}
	}
}
