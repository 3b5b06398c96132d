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

	readonly List<SyncInitializationBehaviour> loading = new List<SyncInitializationBehaviour>();

	public void StartSyncBehaviourWithLoadingScreen(SyncInitializationBehaviour behaviour)
	{
		loading.Add(behaviour);
		behaviour.StartSyncronization();
		StartCoroutine(WaitUntilLoaded(behaviour));
	}

	IEnumerable WaitUntilLoaded(SyncInitializationBehaviour behaviour)
	{
		yield return WaitForServiceSync(behaviour);
		loading.Remove(behaviour);
		if (loading.Count > 0) yield break;
		State = LoadingState.Loaded;
		if (OnLoadComplete != null) OnLoadComplete();
	}
}
