using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Component used to load serialized level data in a level's scene.
/// </summary>
[ExecuteInEditMode]
public partial class LevelDataSerialization : AGundalfLoadingManagerSyncIniBehaviour
{
    public const string levelObjectsRootName = "LevelObjectsRoot"; //Name of the root container for runtime level data instances

    private const string prefabBundleName = "prefabsbundle";

    public GameObject levelObjectsRoot; //reference to levelObjectsRoot instance
    private AssetBundleLoader loader;
    public List<SerializedLevelPrefab> loadingObjects = new List<SerializedLevelPrefab>();

    public IBinding<LevelTargetInfo> selectedLevelBinding;

    /// <summary>
    /// Resolves the services needed to load the level.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            GetService(ref loader),
            GetService(ref selectedLevelBinding));

        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx());
    }

    /// <summary>
    /// Loads the serialized level data and instantiates its level objects in the level (after the corresponding asset bundles have been loaded).
    /// </summary>
    protected override IEnumerable Sync(TordeRel.Coroutines.CustomCoroutines.SyncMode mode)
    {
        yield return null;

        yield return StartCoroutine(BuildLevelFromLeveldata());
    }

    /// <summary>
    /// Loads the serialized level data from disk and instantiates all objects (prefabs & components)
    /// </summary>
    private IEnumerable BuildLevelFromLeveldata()
    {
        bool lvlLoaded = false;

        // LoadFullLevelData reports completion through the callback, so the loop polls the flag
        // once per frame until it is set; if the callback never fires, loading never proceeds past
        // here.
        selectedLevelBinding.Data.LoadFullLevelData(false, () => lvlLoaded = true);
        while(!lvlLoaded)
            yield return null;

        // Assets dropped by the previous level are released before the theme bundle and prefabs
        // are loaded; the following yield gives the unload a frame to proceed.
        Resources.UnloadUnusedAssets();
        yield return null;

        yield return LoadLevelObjectsFromAssetBundles();
    }

    /// <summary>
    /// starts the whole loading process of the level instance
    /// </summary>
    public IEnumerable LoadLevelObjectsFromAssetBundles()
    {
        //Load the themed assetbundle containing the theme's prefabs
        yield return StartCoroutine(RefreshLoadedAssetBundles());

        StartLoadingObjects(selectedLevelBinding.Data.sLevelData, loader);

        // Every queued prefab is removed from loadingObjects once its load callback runs, whether
        // or not it was found, and children are queued before their parent is removed, so an empty
        // list means the whole tree has finished.
        while (loadingObjects.Where(x => x != null).Count() > 0)
        {
            yield return null;
        }

        if (OnAllDeserializationComplete != null)
            OnAllDeserializationComplete();
        OnAllDeserializationComplete = null;

        yield break;
    }

    private IEnumerable RefreshLoadedAssetBundles()
    {
        // The theme bundle is chosen by variant, e.g. a levelThemeVariant of "desert" loads
        // "themesbundle.desert".
        yield return loader.LoadVariantBundle(
            "themesbundle." + selectedLevelBinding.Data.sLevelData.levelThemeVariant);
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        loader.UnloadBundle(prefabBundleName);
    }

    /// <summary>
    /// Creates & Adds child GameObjects from serialized level data to their parents
    /// </summary>
    private void StartLoadingObjects(SerializedLevelData levelData, AssetBundleLoader loader)
    {
        // Any root left by an earlier load (including one from edit mode, since the class runs in
        // the editor) is destroyed so objects are not instantiated twice.
        levelObjectsRoot = GameObject.Find(levelObjectsRootName);
        if (levelObjectsRoot != null) //find/create root container for level objects
            GameObject.DestroyImmediate(levelObjectsRoot);

        levelObjectsRoot = new GameObject(levelObjectsRootName);

        // The initializer lock is held only while loads are being started; the prefabs themselves
        // arrive later through coroutines.
        using (TordeRel.Initializer.Lock())
        {
            LoadLevelPrefabsRec(levelData.levelObjects, levelObjectsRoot.transform, loader);
        }
    }

    /// <summary>
    /// Callsback with a gameobject prefab when its been loaded from asset bundles.
    /// Callsback with null if the prefab we want cant be found in the asset bundles.
    /// </summary>
    public void LoadGameObject(
        SerializedLevelPrefab slp,
        Action<GameObject, SerializedLevelPrefab> OnLoaded,
        AssetBundleLoader loader)
    {
        StartCoroutine(loader.LoadGameObjectFromAssetBundle(
            prefabBundleName,
                slp.prefabName.Substring(slp.prefabName.LastIndexOf("/") + 1),
                (go) =>
                {
                    if(OnLoaded != null)
                        OnLoaded(go, slp);
                }));
    }

    /// <summary>
    /// Recursively instantiates child prefabs to their parents 
    /// </summary>
    private void LoadLevelPrefabsRec(List<SerializedLevelPrefab> prefs, Transform parent, AssetBundleLoader loader)
    {
        for (int i = 0; i < prefs.Count; i++)
        {
            // The entry is queued before its load starts so the wait loop cannot see an empty list
            // while the load is still pending.
            loadingObjects.Add(prefs[i]);
            LoadGameObject(prefs[i],
                (go, slp) =>
                {
                    OnLevelPrefabLoaded(
                        go,
                        new InstantiatedPrefab((go != null) ? go.name : string.Empty, slp),
                        parent,
                        loader);
                },
                loader);
        }
    }

    private void OnLevelPrefabLoaded(GameObject go, InstantiatedPrefab pref, Transform parent, AssetBundleLoader loader)
    {
        if (go != null)
        {
            InstantiateLevelObject(go, pref, parent, loader);
        }
        // This runs even when the prefab was not found, so a missing asset still leaves the queue
        // instead of stalling the wait loop.
        loadingObjects.Remove(pref.slp);
    }

    /// <summary>
    /// Instantiates serialized level data object and its children as components to the parent.
    /// </summary>
    public void InstantiateLevelObject(GameObject prefab, InstantiatedPrefab pref, Transform parent, AssetBundleLoader loader)
    {
        GameObject go = prefab.Instantiate(parent,
            pref.slp.position,
             Quaternion.Euler(pref.slp.rotation),
            pref.slp.scale);

        if (pref.slp.prefabName.Contains("/"))
        {
            // For "Props/Rocks/Boulder" the categories are "Props" and "Rocks"; each becomes a
            // child GameObject under the current parent, created if it does not exist yet and
            // reused if it does, and the object ends up under the deepest one.
            String[] categories = pref.slp.prefabName.Substring(0, pref.slp.prefabName.LastIndexOf("/")).Split('/');
            for (int i = 0; i < categories.Length; i++)
            {
                Transform catTrans = parent.FindChild(categories[i]);
                if (catTrans == null)
                {
                    GameObject catGo = new GameObject(categories[i]);
                    catGo.transform.SetParent(parent, false);
                    catTrans = catGo.transform;
                }
                parent = catTrans;
            }
        }

        go.transform.SetParent(parent, false);
        pref.instance = go; //store the instantiated gameobject for eventual further serialization (when in editor)

        // Listeners are gathered before component values are restored and before child prefabs are
        // queued, so children loaded later are not part of this set.
        var listeners = go.GetComponentsInChildren<ILevelDeserializationListener>(true);

        DeSerializeComponentValues(go, pref, loader, null);
        LoadLevelPrefabsRec(pref.slp.childPrefabs, go.transform, loader);

        for (int i = 0; i < listeners.Length; i++)
        {
            listeners[i].OnObjectDeserialized();
            // The event is static, so subscriptions outlive this component and remain until they
            // are removed.
            OnAllDeserializationComplete += listeners[i].OnLevelDeserialized;
        }
    }

    /// <summary>
    /// gets the path to the component, using object names (and prefab ids) along the way
    /// </summary>
    public static string getPrefabComponentPath(GameObject cur, GameObject root)
    {
        // Walks up the parent chain until root is reached, e.g. root/A/B gives "/A/B/"; cur must
        // sit below root, otherwise the walk reaches a null parent.
        return (root == cur) ?
            "/" :
            getPrefabComponentPath(cur.transform.parent.gameObject, root) + cur.name + "/";
    }

    /// <summary>
    /// used to callback when all level deserialization is complete, for those components who implement the appropriate interface
    /// </summary>
    private static event System.Action OnAllDeserializationComplete;
}

public class InstantiatedPrefab
{
    public GameObject instance = null;
    public string prefabName;
    public SerializedLevelPrefab slp;
    public SerializedLevelPrefab editorSlp;

    public InstantiatedPrefab(string prefabName, SerializedLevelPrefab slp = null, SerializedLevelPrefab editorSlp = null)
    {
        this.prefabName = prefabName;
        this.slp = slp;
        this.editorSlp = editorSlp;
    }
}
