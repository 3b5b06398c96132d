/*
 * Loads named asset bundles as AssetBundleContainer components on this object and records them in
 * a static list shared by every loader, so a name reused later returns the container already made.
 * Callers run coroutines that wait for a container's sync and then run a callback. Variant names
 * (a base name plus a final ".variant" part) unload a loaded bundle with the same base but a
 * different variant before the new one loads. During its own Sync the loader preloads
 * persistentBundles and waits until every listed container is synced or failed.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using TordeRel;

public class AssetBundleLoader : SyncInitializationBehaviour {
	public bool loadAsync = false;
	[HideInInspector]
	public bool allowCache= false;

	public List<string> persistentBundles=new List<string>();

	public bool showDebugLog=true;
	public bool allowCachingObjects = true;

	public static string assetBundlesPath="/Project/AssetBundles/";

	/// <summary>
	/// Static, so containers made by any loader are found by name and awaited by every loader's
	/// Sync.
	/// </summary>
	public static List<AssetBundleContainer> bundles=new List<AssetBundleContainer>();

	protected override IEnumerable AwakeEx () {
		yield return base.AwakeEx ();

		StartSyncronization(SyncMode.WaitForSyncStart);
	}

	/// <summary>
	/// Loads the variant bundle.
	/// "abc.cityName.png" will contain png assets, only loaded, if the loaded ab contains an assets prefixed exactly by "abc.cityName" (e.g. "abc.derendorf.png").
	/// This allows you to load exactly one ab-version at a time.
	/// </summary>
	/// <returns>The variant bundle.</returns>
	/// <param name="bundleName">Bundle name.</param>
	/// <param name="OnComplete">On complete.</param>
	public IEnumerable LoadVariantBundle (string bundleName, Action OnComplete=null) {
		// Looks for a dot before the last two characters; e.g. "abc.png" has one, "ab.c" has none.
		// The name needs at least two characters.
		if (!bundleName.Substring (0, bundleName.Length - 2).Contains (".")) {
			if (this.showDebugLog) {
				Debug.Log ("No bundle variant found in " + bundleName);
			}
			yield break;
		}

		// For "abc.derendorf.png", _name is "abc.derendorf" and variant is "png".
		string _name = bundleName.Substring (0, bundleName.LastIndexOf ('.'));
		string variant = bundleName.Substring (bundleName.LastIndexOf ('.') + 1, bundleName.Length - (bundleName.LastIndexOf ('.') + 1));

		if (this.showDebugLog) {
			Debug.Log ("Loading Bundle-Variant " + bundleName);
		}
		// The Contains check keeps LastIndexOf from returning -1 for dotless names; the match is
		// on base name alone, so any variant of the same base is found.
		AssetBundleContainer loadedBundleVariant = bundles.FirstOrDefault (x => x.bundleName.Contains (".") && x.bundleName.Substring (0, x.bundleName.LastIndexOf ('.')).Equals (_name));
		if (loadedBundleVariant != null) {
			// Only a different variant is unloaded; the same variant completes at once without
			// loading again.
			if (!loadedBundleVariant.bundleName.Substring (loadedBundleVariant.bundleName.LastIndexOf ('.') + 1, loadedBundleVariant.bundleName.Length - (loadedBundleVariant.bundleName.LastIndexOf ('.') + 1)).Equals (variant)) {
				if (this.showDebugLog) {
					Debug.Log ("Unloading Bundle-Variant " + loadedBundleVariant.bundle.name);
				}
				loadedBundleVariant.Unload ();
			} else {
				if (this.showDebugLog) {
					Debug.Log ("Same Variant already loaded!");
				}
				if (OnComplete != null) {
					OnComplete ();
				}
				yield break;
			}
		}
		AssetBundleContainer bundleContainer = LoadAssetBundle (bundleName);
		yield return WaitForServiceSync (bundleContainer);
		if (OnComplete != null) {
			OnComplete ();
		}
	}

	public void UnloadBundle (string bundleName) {
		AssetBundleContainer loadedBundle = bundles.FirstOrDefault (x => x.bundleName.Equals (bundleName));
		if (loadedBundle != null) {
			loadedBundle.Unload ();
		}
	}

	/// <summary>
	/// Starts the load as a coroutine on this behaviour, so the caller need not drive the
	/// enumerable.
	/// </summary>
	public void LoadGameObjectFromAssetBundleExtern (string bundleName, string objectName, Action<GameObject> onLoadComplete) {
		StartCoroutine (LoadGameObjectFromAssetBundle (bundleName, objectName, onLoadComplete));
	}

	public IEnumerable LoadGameObjectFromAssetBundle (string bundleName, string objectName, Action<GameObject> onLoadComplete) {
		AssetBundleContainer newBundle = LoadAssetBundle (bundleName);
		// The object is requested only after the bundle has finished syncing, and only from a
		// bundle that loaded.
		yield return WaitForServiceSync (newBundle);
		if (newBundle.bundle != null)
			yield return newBundle.LoadObjectFromBundle (objectName, onLoadComplete);
	}

	/// <summary>
	/// Returns the existing container for an exact name match; otherwise creates one, copies this
	/// loader's settings onto it and registers it before starting its initialization and sync.
	/// </summary>
	private AssetBundleContainer LoadAssetBundle (string bundleName) {
		AssetBundleContainer bundleContainer = bundles.FirstOrDefault (x => x.bundleName.Equals (bundleName));
		if (bundleContainer == null) {
			using (Initializer.Lock ()) {
				bundleContainer = gameObject.AddComponent<AssetBundleContainer> ();
				bundleContainer.bundleName = bundleName;
				bundleContainer.allowCache = this.allowCache;
				bundleContainer.loadAsync = this.loadAsync;
				bundleContainer.showDebugLog = this.showDebugLog;
				bundleContainer.allowCachingObjects = this.allowCachingObjects;
				bundles.Add (bundleContainer);
			}

			Initializer.StartInitialization (bundleContainer, true);

			bundleContainer.StartSyncronization (SyncMode.WaitForSyncStart);
		}
		return bundleContainer;
	}

	/// <summary>
	/// Bundles kept by CreateAssetBundle for later cached loads, by name.
	/// </summary>
	static Dictionary<string, AssetBundle> cachedBundles = new Dictionary<string, AssetBundle> ();

	public static string GetURL (string bundleName) {
		return "file://" + Application.streamingAssetsPath + assetBundlesPath + bundleName;
	}

	/// <summary>
	/// TryGetValue leaves bundle null when the name is not cached, so callers get null.
	/// </summary>
	public static AssetBundle LoadBundleAsset (string bundleName) {
		AssetBundle bundle;
		cachedBundles.TryGetValue (bundleName, out bundle);
		return bundle;
	}

	public static void CreateAssetBundle (string bundleName, byte[] bytes, AssetBundleContainer container) {
		// Overwrites any earlier entry under the same name.
		cachedBundles [bundleName] = container.bundle;
	}

	protected override IEnumerable Sync (SyncMode mode) {
		for (int i = 0; i < persistentBundles.Count; i++) {
			if (this.showDebugLog) {
				Debug.Log ("Preloading Bundle " + persistentBundles [i]);
			}
			// Names with a dot take the variant path as separate coroutines; the rest are loaded
			// directly.
			if (persistentBundles[i].Contains(".")) {
				StartCoroutine (LoadVariantBundle (persistentBundles [i]));
			} else{
				LoadAssetBundle (persistentBundles [i]);
			}
		}

		// Failed counts as finished, so one broken bundle does not stall the loop.
		while (bundles.Exists (x => !(x.SyncState == SyncState.Synced || x.SyncState == SyncState.Failed))) {
			yield return null;
		}
	}
}
