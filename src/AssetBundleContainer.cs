using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using TordeRel.Coroutines;

/// <summary>
/// This class loads Asset-Bundles
/// </summary>
public class AssetBundleContainer : SyncInitializationBehaviour {

	/// <summary>
	/// The bundle URL.(currently only filenames supported)
	/// </summary>
	public string bundleName;
	/// <summary>
	/// The bundle current loaded AssetBundle,if we have one
	/// </summary>
	public AssetBundle bundle = null;

	public bool allowCache;
	public bool loadAsync;
	public bool showDebugLog;
	public bool allowCachingObjects;
	Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();



	/// <summary>
	/// Destroying the component releases the bundle and deregisters it.
	/// </summary>
	protected override void OnDestroyEx() {
		base.OnDestroyEx();
		Unload();
	}

	/// <summary>
	/// What to do on start
	/// </summary>


	protected override IEnumerable Sync(CustomCoroutines.SyncMode mode) {

		if (showDebugLog)
			Debug.Log("--Started Loading Asset-Bundle: " + bundleName);
		
		yield return StartCoroutine(LoadBundleFile(bundleName));

		// A failed load removes this component; AssetBundleLoader then asks it for no object.
		if (bundle == null) {
			Debug.LogError("--Error:Loading Bundle " + bundleName + " failed!");
			Destroy(this);
			yield break;
		} else {
			if (showDebugLog)
				Debug.Log("--Loading Asset-Bundle " + bundleName + " done!");
		}
	}

	/// <summary>
	/// This function tries to load an object from the Asset-Bundle
	/// </summary>
	public IEnumerable LoadObjectFromBundle(string objectName, Action<GameObject> onLoadComplete)
	{
		GameObject result = null;
		// A null cache entry marks a load still in progress; later callers wait on it instead of
		// loading the same object twice.
		if(allowCachingObjects && cache.ContainsKey(objectName))
		{
			// A first load that found nothing removes the entry, so this loop ends with no result.
			while(cache.ContainsKey(objectName) && cache[objectName] == null)
				yield return null;

			cache.TryGetValue(objectName, out result);
		}
		else
		{
			// The placeholder is added before the load yields, so concurrent callers see the key
			// and wait.
			if(allowCachingObjects)
				cache.Add(objectName, null);

			if(loadAsync)
			{
				AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>(objectName);
				yield return request;
				result = (GameObject)request.asset;
			}
			else
			{
				result = bundle.LoadAsset<GameObject>(objectName);
			}

			if(allowCachingObjects && result == null)
				cache.Remove(objectName);
			else if(allowCachingObjects)
				cache[objectName] = result;
		}

		// A missing object is only logged; onLoadComplete is never called with null.
		if (result == null)
		{
			Debug.LogError("Object not found in AssetBundle: " + objectName);
		}
		else
		{
			if (onLoadComplete != null) {
				onLoadComplete(result);
			}
		}
	}

	//http://answers.unity3d.com/questions/184650/how-to-download-large-files-without-running-out-of.html

	/// <summary>
	/// This function the Actual Bundle-File(s) and generates an AssetBundle
	/// </summary>
	IEnumerable LoadBundleFile(string bundleName)
	{
		// With caching on, the bundle comes only from AssetBundleLoader and the download below is
		// skipped.
		if(allowCache)
		{
			bundle = AssetBundleLoader.LoadBundleAsset(bundleName);
			if(true)
				yield break;
		}

		WWW request = new WWW (AssetBundleLoader.GetURL(bundleName));

		try  
		{
			{
				yield return request;
			}
			
			bundle = request.assetBundle;
			// The downloaded bytes are passed on so later cached loads can find this bundle.
			if(allowCache) { AssetBundleLoader.CreateAssetBundle(bundleName, request.bytes, this); }
		}
		finally  // triggered in all cases, even when yielding return
		{
			request.Dispose();
		}
	}

	/// <summary>
	/// Unload This instance.
	/// </summary>
	public void Unload()
	{
		if(bundle != null)
		{
			// Passing true also unloads objects already loaded from the bundle, including cached
			// ones.
			bundle.Unload(true);
		}

		AssetBundleLoader.bundles.Remove(this);

		//clean up
		Destroy(this);

	}
}
