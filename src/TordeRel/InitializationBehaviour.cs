using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace TordeRel
{
	/// <summary>
	/// Something whose changes others follow: SetChanged raises Changed.
	/// </summary>
	public interface IDependencyObject
	{
		event Action<IDependencyObject> Changed;
	}

	/// <summary>
	/// Holds the out forms of the service calls; C# allows no overloads that differ only by ref and
	/// out in one class, so the ref forms live in InitializationBehaviour.
	/// </summary>
	public abstract class InitializationBehaviourOutForms : MonoBehaviour
	{
		internal abstract T FindService<T>(string name, bool logIfMissing);

		internal abstract IEnumerable UseService(object service, bool waitForInitialization);

		public abstract CoroutineEx StartCoroutine(IEnumerable routine);

		protected IEnumerable GetService<T>(out T service, string name = null)
		{
			service = FindService<T>(name, true);
			return UseService(service, true);
		}

		protected IEnumerable TryGetService<T>(out T service, string name = null)
		{
			service = FindService<T>(name, false);
			return UseService(service, true);
		}

		public CoroutineEx StartCoroutine(IEnumerable routine, out CoroutineEx handle)
		{
			handle = StartCoroutine(routine);
			return handle;
		}
	}

	/// <summary>
	/// A behaviour that initializes in the coroutine AwakeEx, gets its services from the hierarchy
	/// above it or else from the loaded scenes, and hears of their changes in OnServiceChanged:
	/// once for all of them when its initialization has finished, then for each change.
	/// It stays disabled until AwakeEx has finished, so Update, Start and OnEnableEx only run on an
	/// initialized behaviour.
	/// </summary>
	public class InitializationBehaviour : InitializationBehaviourOutForms, IDependencyObject
	{
		enum InitState { NotStarted, Running, Done }

		InitState initState;
		bool enabledBeforeInitialization;
		Coroutine initialization;
		readonly HashSet<IDependencyObject> services = new HashSet<IDependencyObject>();
		HashSet<IDependencyObject> changed = new HashSet<IDependencyObject>();

		public event Action<IDependencyObject> Changed;

		internal event Action BeforeBindingChange;

		public bool InitializationFinished { get { return initState == InitState.Done; } }

		protected virtual void Awake()
		{
			Initializer.Register(this);
		}

		internal void BeginInitialization()
		{
			if (initState != InitState.NotStarted || this == null) return;
			initState = InitState.Running;
			enabledBeforeInitialization = enabled;
			enabled = false;
			initialization = Initializer.Driver.StartCoroutine(Initialize());
		}

		IEnumerator Initialize()
		{
			yield return Run(AwakeEx());
			OnInitialized();
			initState = InitState.Done;
			enabled = enabledBeforeInitialization;
			// One first change of every service it got, so it can show their state.
			DeliverChanges(services.ToList());
		}

		internal virtual void OnInitialized() { }

		/// <summary>
		/// The base waits a frame, so what creates a behaviour can set its fields before its
		/// initialization goes on.
		/// </summary>
		protected virtual IEnumerable AwakeEx()
		{
			yield return null;
		}

		void OnEnable()
		{
			if (InitializationFinished) OnEnableEx();
		}

		void OnDisable()
		{
			OnDisableEx();
		}

		void OnDestroy()
		{
			if (initialization != null) StopCoroutineOf(initialization);
			foreach (var s in services) s.Changed -= OnDependencyChanged;
			OnDestroyEx();
		}

		protected virtual void OnEnableEx() { }

		protected virtual void OnDisableEx() { }

		protected virtual void OnDestroyEx() { }

		/// <summary>
		/// Called for each change of a service; HasChanged tells which ones changed.
		/// </summary>
		protected virtual void OnServiceChanged() { }

		/// <summary>
		/// Called before a binding that this behaviour uses changes its data.
		/// </summary>
		protected virtual void OnBeforeBindingChanged() { }

		public void SetChanged()
		{
			BeforeSetChanged();
			if (Changed != null) Changed(this);
		}

		internal virtual void BeforeSetChanged() { }

		internal void RaiseBeforeBindingChange()
		{
			if (BeforeBindingChange != null) BeforeBindingChange();
		}

		protected bool HasChanged(IDependencyObject service)
		{
			return service != null && changed.Contains(service);
		}

		protected bool HasChanged(IDependencyObject service, IDependencyObject other, params IDependencyObject[] more)
		{
			return HasChanged(service) || HasChanged(other) || more.Any(HasChanged);
		}

		void OnDependencyChanged(IDependencyObject service)
		{
			// Changes before the end of initialization are covered by the first delivery.
			if (this != null && InitializationFinished) DeliverChanges(new[] { service });
		}

		/// <summary>
		/// HasChanged answers for this delivery alone, also when a change arrives during another.
		/// </summary>
		void DeliverChanges(IEnumerable<IDependencyObject> list)
		{
			var outer = changed;
			changed = new HashSet<IDependencyObject>(list);
			try
			{
				OnServiceChanged();
			}
			finally
			{
				changed = outer;
			}
		}

		internal override T FindService<T>(string name, bool logIfMissing)
		{
			Func<Component, bool> fits = c => c is T && c != this && (name == null || c.GetType().Name == name);
			var found = GetComponentsInParent<Component>().FirstOrDefault(fits)
				?? FindObjectsOfType<Component>().FirstOrDefault(fits);
			if (found == null && logIfMissing)
				Debug.LogError("Service " + typeof(T).Name + (name == null ? "" : " " + StringHelper.Quoted(name)) + " not found for " + gameObject.name);
			return found is T service ? service : default(T);
		}

		internal override IEnumerable UseService(object service, bool waitForInitialization)
		{
			var dependency = service as IDependencyObject;
			if (dependency != null && services.Add(dependency))
			{
				dependency.Changed += OnDependencyChanged;
				var behaviour = dependency as InitializationBehaviour;
				if (behaviour != null) behaviour.BeforeBindingChange += OnBeforeBindingChanged;
			}
			return waitForInitialization ? WaitForInitialization(service) : null;
		}

		/// <summary>
		/// Waiters go on as soon as the initialization ends, in the order they began to wait.
		/// </summary>
		static IEnumerable WaitForInitialization(object service)
		{
			var behaviour = service as InitializationBehaviour;
			while (behaviour != null && !behaviour.InitializationFinished) yield return behaviour.initialization;
		}

		/// <summary>
		/// Gets the service at once and waits until it has initialized. With retry, a service that is
		/// not there yet is no error.
		/// </summary>
		protected IEnumerable GetService<T>(ref T service, string name = null, bool retry = false, bool waitForInitialization = true)
		{
			service = FindService<T>(name, !retry);
			return UseService(service, waitForInitialization);
		}

		/// <summary>
		/// Waits until the service is alive, follows it, waits for its initialization and hands it
		/// on.
		/// </summary>
		protected IEnumerable GetService<T>(Action<T> onResolved)
		{
			yield return WaitForServiceAlive<T>();
			var service = FindService<T>(null, true);
			yield return UseService(service, true);
			onResolved(service);
		}

		protected IEnumerable GetService<T>(ref T service, Action<T> onInitialized)
		{
			service = FindService<T>(null, true);
			return CallWhenInitialized(service, onInitialized);
		}

		IEnumerable CallWhenInitialized<T>(T service, Action<T> onInitialized)
		{
			yield return UseService(service, true);
			onInitialized(service);
		}

		/// <summary>
		/// Looks the service up at once; it may be null, for example in a scene without one.
		/// </summary>
		protected T GetService<T>()
		{
			return FindService<T>(null, false);
		}

		protected IEnumerable TryGetService<T>(ref T service, string name = null)
		{
			service = FindService<T>(name, false);
			return UseService(service, true);
		}

		/// <summary>
		/// Waits until the service is there, then follows its changes.
		/// </summary>
		protected IEnumerable WaitForServiceAlive<T>(string name = null)
		{
			T service;
			while ((service = FindService<T>(name, false)) == null) yield return null;
			UseService(service, false);
		}

		/// <summary>
		/// Waits for the service of that type, if there is one, as the other form does.
		/// </summary>
		public static IEnumerable WaitForServiceSync<T>()
		{
			var service = FindObjectsOfType<Component>().OfType<T>().FirstOrDefault();
			return service == null ? null : WaitForServiceSync(service);
		}

		/// <summary>
		/// Waits until the service has initialized and, for a SyncInitializationBehaviour, until its
		/// running sync has ended.
		/// </summary>
		public static IEnumerable WaitForServiceSync<T>(T service)
		{
			yield return WaitForInitialization(service);
			var sync = service as SyncInitializationBehaviour;
			while (sync != null && sync.SyncState == SyncState.Syncing) yield return sync.RunningSync;
		}

		/// <summary>
		/// Runs the routines side by side and ends when all of them have ended.
		/// </summary>
		public static IEnumerable WaitAll(params IEnumerable[] routines)
		{
			var running = routines.Where(r => r != null).Select(r => Initializer.Driver.StartCoroutine(Run(r))).ToList();
			foreach (var c in running) yield return c;
		}

		/// <summary>
		/// Like the engine, starts nothing on an inactive object and then hands back no handle.
		/// </summary>
		public override CoroutineEx StartCoroutine(IEnumerable routine)
		{
			return gameObject.activeInHierarchy ? new CoroutineEx(this, StartCoroutine(Run(routine))) : null;
		}

		public CoroutineEx StartCoroutine(IEnumerable routine, ref CoroutineEx handle)
		{
			handle = StartCoroutine(routine);
			return handle;
		}

		internal void StopCoroutineOf(Coroutine c)
		{
			Initializer.Driver.StopCoroutine(c);
		}

		/// <summary>
		/// Turns a framework routine into one the engine runs: a yielded IEnumerable runs nested and
		/// a CoroutineEx is waited for.
		/// </summary>
		internal static IEnumerator Run(IEnumerable routine)
		{
			if (routine == null) yield break;
			foreach (var item in routine)
			{
				var handle = item as CoroutineEx;
				if (handle != null) yield return handle.coroutine;
				else if (item is IEnumerable nested && !(item is string)) yield return Run(nested);
				else yield return item;
			}
		}
	}

	/// <summary>
	/// Holds back the initialization of behaviours that awake while a lock is held, so their
	/// fields can be set first; the last released lock starts them.
	/// </summary>
	public static class Initializer
	{
		static int locks;
		static readonly List<InitializationBehaviour> waiting = new List<InitializationBehaviour>();
		static MonoBehaviour driver;

		internal static MonoBehaviour Driver
		{
			get
			{
				if (driver == null)
				{
					var go = new GameObject("Initializer");
					UnityEngine.Object.DontDestroyOnLoad(go);
					driver = go.AddComponent<InitializerDriver>();
				}
				return driver;
			}
		}

		public static IDisposable Lock()
		{
			locks++;
			return new Release();
		}

		internal static void Register(InitializationBehaviour behaviour)
		{
			if (locks > 0) waiting.Add(behaviour);
			else behaviour.BeginInitialization();
		}

		/// <summary>
		/// Starts a behaviour's initialization now; unless forced, not while a lock is held.
		/// </summary>
		public static void StartInitialization(InitializationBehaviour behaviour, bool force)
		{
			if (locks > 0 && !force) return;
			waiting.Remove(behaviour);
			behaviour.BeginInitialization();
		}

		class Release : IDisposable
		{
			bool released;

			public void Dispose()
			{
				if (released) return;
				released = true;
				if (--locks > 0) return;
				var list = waiting.ToList();
				waiting.Clear();
				foreach (var b in list) b.BeginInitialization();
			}
		}
	}

	/// <summary>
	/// The object on which the framework runs initializations and WaitAll branches.
	/// </summary>
	public class InitializerDriver : MonoBehaviour
	{
	}
}
