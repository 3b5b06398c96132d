using System.Collections;
using TordeRel.Coroutines.CustomCoroutines;

namespace TordeRel
{
	/// <summary>
	/// A behaviour with a second routine, Sync, that others can start, reset and wait for.
	/// </summary>
	public abstract class SyncInitializationBehaviour : InitializationBehaviour
	{
		CoroutineEx sync;

		public SyncState SyncState { get; private set; }

		internal CoroutineEx RunningSync { get { return sync; } }

		protected abstract IEnumerable Sync(SyncMode mode);

		/// <summary>
		/// Runs Sync; a sync that is still running is stopped first.
		/// </summary>
		public void StartSyncronization(SyncMode mode = SyncMode.Start)
		{
			if (sync != null) sync.Stop();
			SyncState = SyncState.Syncing;
			sync = StartCoroutine(RunSync(mode));
		}

		IEnumerable RunSync(SyncMode mode)
		{
			yield return Sync(mode);
			SyncState = SyncState.Synced;
		}

		public void InterruptAndResetSyncronization()
		{
			if (sync != null) sync.Stop();
			sync = null;
			SyncState = SyncState.Idle;
		}
	}
}
