/*
 * Base for behaviours loaded under the loading screen. Once the base awake has finished and the
 * LoadingManager service is alive, it fetches the manager, subscribes to its completion event and
 * asks it to run this object's Sync. Destruction removes the subscription.
 */
using System.Collections;
using TordeRel;
using TordeRel.Coroutines;

public abstract class AGundalfLoadingManagerSyncIniBehaviour : SyncInitializationBehaviour {
    protected LoadingManager loadingManager;

    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), WaitForServiceAlive<LoadingManager>());
        yield return GetService(ref this.loadingManager);
        this.loadingManager.OnLoadComplete += OnLoadingManagerComplete;
        this.loadingManager.StartSyncBehaviourWithLoadingScreen(this);
    }

    protected override void OnDestroyEx() {
        base.OnDestroyEx();
        this.loadingManager.OnLoadComplete -= OnLoadingManagerComplete;
    }

    protected void OnLoadingManagerComplete() {
    }

    protected abstract override IEnumerable Sync(CustomCoroutines.SyncMode mode);
}
