/*
 * Holds its sync step until the LoadingManager service, fetched during awake, reports Loaded,
 * rechecking after each yield.
 */
using System.Collections;
using TordeRel;
using TordeRel.Coroutines;

public class WaitForLoadingManager : SyncInitializationBehaviour
{
	private LoadingManager loader;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref loader));
	}

	protected override IEnumerable Sync(CustomCoroutines.SyncMode mode)
	{
		while (loader.State != LoadingManager.LoadingState.Loaded)
		{
			yield return null;
		}	
	}
}
