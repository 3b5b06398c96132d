using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;

/// <summary>
/// Runs the Sync of the scene's builders behind the loading screen and reports when all of them
/// are done.
/// </summary>
public class LoadingManager : InitializationBehaviour
{
	public enum LoadingState { Loading, Loaded }

	public event Action OnLoadComplete;

	public LoadingState State { get; private set; }

	/// <summary>
	/// Set while loading, when the scene has a layer manager; cleared when loaded.
	/// </summary>
	public LayerState loadingScreen = new LayerState("LoadingScreen", "Loading");

	readonly List<SyncInitializationBehaviour> loading = new List<SyncInitializationBehaviour>();
	LayerManager layerManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), TryGetService(ref layerManager));
	}

	/// <summary>
	/// Runs the behaviour's Sync once its initialization has finished.
	/// </summary>
	public void StartSyncBehaviourWithLoadingScreen(SyncInitializationBehaviour behaviour)
	{
		loading.Add(behaviour);
		StartCoroutine(Load(behaviour));
	}

	IEnumerable Load(SyncInitializationBehaviour behaviour)
	{
		while (!behaviour.InitializationFinished || !InitializationFinished) {
			yield return null;
		}
		if (layerManager != null) layerManager.Set(loadingScreen);
		behaviour.StartSyncronization();
		yield return WaitForServiceSync(behaviour);
		loading.Remove(behaviour);
		if (loading.Count > 0) yield break;
		if (layerManager != null) layerManager.Set(loadingScreen.layer, string.Empty);
		State = LoadingState.Loaded;
		SetChanged();
		if (OnLoadComplete != null) OnLoadComplete();
	}
}
