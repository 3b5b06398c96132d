using System.Collections;
using UnityEngine;

namespace TordeRel.Coroutines.CustomCoroutines
{
	/// <summary>
	/// A handle to a framework coroutine that can be stopped.
	/// </summary>
	public class CoroutineEx
	{
		readonly MonoBehaviour owner;
		internal readonly Coroutine coroutine;

		internal CoroutineEx(MonoBehaviour owner, Coroutine coroutine)
		{
			this.owner = owner;
			this.coroutine = coroutine;
		}

		public void Stop()
		{
			if (owner != null && coroutine != null) owner.StopCoroutine(coroutine);
		}
	}

	public enum SyncMode { WaitForSyncStart, Start, EaseIn }

	public enum SyncState { Idle, Syncing, Synced, Failed }
}
