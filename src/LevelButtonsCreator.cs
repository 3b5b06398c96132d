/*
 * Lays out map nodes for every target in the level packages along named paths, then instantiates
 * one UI button per target. Sync waits a frame, computes positions, and then creates buttons,
 * because creation reads the positions computed first. nodePositions holds every placed target and
 * nodeObjects holds those whose button exists; a later sync places and instantiates only targets
 * that are not yet in them. Targets whose path or prefab is missing are logged and skipped.
 */
using TordeRel;
using TordeRel.Coroutines;
using Game;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelButtonsCreator : AGundalfLoadingManagerSyncIniBehaviour
{
    [System.Serializable]
    public class PathNodeCount
    {
        /// <summary>
        /// Matched against TargetInfo.pathName by the path's GameObject name, so these names must
        /// be unique or building the lookup throws.
        /// </summary>
        public Game.Path path;
        public int NodeCount;
        /// <summary>
        /// Index of the next node on this path, reset to 0 before each layout pass.
        /// </summary>
        [NonSerialized]
        public int curCnt = 0;
    }
    [SerializeField]
    private List<LevelNodePrefab> targetNodePrefabs = new List<LevelNodePrefab>();
    public GameObject parent;
    public RectTransform contentRect;
    private LevelPackages levelPackages;
    private TargetManager targetManager;
    public List<PathNodeCount> paths;
    private Dictionary<TargetInfo, Vector2> nodePositions = new Dictionary<TargetInfo, Vector2>();
    private Dictionary<TargetInfo, GameObject> nodeObjects = new Dictionary<TargetInfo, GameObject>();

    public Vector2 getWorldPositionOfLevel(TargetInfo linfo)
    {
        // Throws KeyNotFoundException for a target that has not been placed by
        // CalculateWorldPositionOfLevelButtons.
        return nodePositions[linfo];
    }

    public Vector3 getCanvasPositionOfTargetNode(TargetInfo info)
    {
        if (nodeObjects.Keys.Contains(info))
        {
            return nodeObjects[info].GetComponent<RectTransform>().anchoredPosition;
        }
        // A target without a created button reports the origin.
        return Vector3.zero;
    }

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(out levelPackages), GetService(out targetManager));

        yield return new WaitForEndOfFrame(); // skip this frame to make sure that the other services are up
    }
    
    /// <summary>
    /// Runs in two passes: the first registers targets in package order and counts nodes per path,
    /// the second spreads each path's registered nodes evenly along its length.
    /// </summary>
    public void CalculateWorldPositionOfLevelButtons()
    {
        TargetInfo lastUnlockedLevel = null;
        int cnt = 1;
        for (int k = 0; k < levelPackages.levelPackages.Count; k++)
        {
            for (int i = 0; i < levelPackages.levelPackages[k].targets.Count; i++)
            {
                using (Initializer.Lock())
                {
                    var linfo = levelPackages.levelPackages[k].targets[i];
                    PathNodeCount pnc = paths.FirstOrDefault(x => x.path.gameObject.name.Equals(linfo.pathName));
                    if (pnc == null)
                    {
                        Debug.LogError("Path not found: " + linfo.pathName);
                        continue;
                    }
                    // Map ids start at 1 and advance only for targets whose path was found, so
                    // skipped targets consume no id.
                    linfo.assignedIdAtMap = cnt;
                    if (linfo.IsTargetUnlocked() && linfo.GetTargetType() != TargetInfo.TargetType.BARRIER&& linfo.GetTargetType() != TargetInfo.TargetType.REWARD)
                    {
                        // Ends as the last unlocked target in package order that is neither a
                        // barrier nor a reward.
                        lastUnlockedLevel = linfo;
                    }
                    cnt++;
                    // A target placed by an earlier sync is neither added nor counted again, so
                    // NodeCount grows on top of the serialized value only once per target.
                    if (!nodePositions.ContainsKey(linfo))
                    {
                        nodePositions.Add(linfo, Vector2.zero);
                        pnc.NodeCount++;
                    }
                }
            }
        }

        Dictionary<string, PathNodeCount> cnts = new Dictionary<string, PathNodeCount>();
        for (int i = 0; i < paths.Count; i++)
        {
            paths[i].curCnt = 0;
            cnts.Add(paths[i].path.gameObject.name, paths[i]);
        }

        foreach (TargetInfo linfo in nodePositions.Keys.ToList())
        {
            PathNodeCount pnc = cnts[linfo.pathName];
            // Spacing is length / (count - 1). For example, a path of length 100 with 5 nodes puts
            // nodes 25 apart, with the first at 0 and the last at the end. A single node counts
            // the whole length as its spacing.
            float dist = pnc.path.lengthOfPath / Mathf.Max(pnc.NodeCount - 1, 1);
            // The bias shifts a node by a fraction of the spacing: with spacing 25, curCnt 2 and
            // bias 0.5 the node sits at 62.5 along the path.
            nodePositions[linfo] = pnc.path.PathToWorldPosition(dist * pnc.curCnt + linfo.pathPositionBias * dist);
            pnc.curCnt++;
        }

        if (targetManager.SelectedTarget == null)
        {
            // An existing selection is kept; if no target qualified, null is passed.
            targetManager.SetSelectedTarget(lastUnlockedLevel);
        }

    }

    public TargetInfo GetTargetObjectByTargetName(string name)
    {
        // First throws InvalidOperationException when no placed target has this name.
        return nodePositions.First(x => x.Key.name == name).Key;
    }

    IEnumerable CreateNewLevelButtonObjects()
    {
        // Only targets without a button are taken, so repeated syncs never duplicate objects.
        var toInstantiate = nodePositions.Where(x => !nodeObjects.ContainsKey(x.Key)).ToList();
        RectTransform tr = parent.GetComponent<RectTransform>();
        for (int i = 0; i < toInstantiate.Count; i++)
        {
            var kv = toInstantiate[i];
            using (Initializer.Lock())
            {
                var linfo = kv.Key;
                Vector2 pos = kv.Value;
                var targetType = linfo.GetTargetType();

                var prefab = targetNodePrefabs.FirstOrDefault(p => p.targetType == targetType);

                if (prefab == null)
                {
                    Debug.LogError("No prefab found for level node type " + targetType);
                    // The target stays out of nodeObjects, so a later sync tries it again.
                    continue;
                }

                var obj = GameObjectHelper.Instantiate(prefab.prefab, tr, name: linfo.name);
                var objTr = obj.GetComponent<RectTransform>();
                // The world position is set first, then the local z is forced to -10 while the
                // local x and y are kept.
                objTr.position = new Vector3(pos.x, pos.y);
                objTr.localPosition = new Vector3(objTr.localPosition.x, objTr.localPosition.y, -10f);

                switch (targetType)
                {
                    case TargetInfo.TargetType.LEVEL:
                        linfo.targetInfo = ((LevelTargetInfo) linfo).index.ToString();
                        var levelBinding = obj.GetComponent<LevelRootBinding>();
                        levelBinding.SetImmediate(linfo as LevelTargetInfo);
                        break;
                    case TargetInfo.TargetType.STORY:
                        var storyBinding = obj.GetComponent<StoryRootBinding>();
                        storyBinding.SetImmediate(linfo as StoryTargetInfo);
                        break;
                    case TargetInfo.TargetType.BARRIER:
                        linfo.targetInfo = (linfo as BarrierTargetInfo).trophyCost.ToString();
                        var barrierBinding = obj.GetComponent<BarrierRootBinding>();
                        barrierBinding.SetImmediate(linfo as BarrierTargetInfo);
                        break;
                    case TargetInfo.TargetType.REWARD:
                        break;
                }
                // Every node also gets the generic target binding, after any type-specific one.
                var targetBinding = obj.GetComponent<TargetRootBinding>();
                targetBinding.SetImmediate(linfo);

                nodeObjects.Add(linfo, obj);
            }
        }
        // All buttons are created in a single step, with no yield between them.
        yield break;
    }

    protected override IEnumerable Sync(CustomCoroutines.SyncMode mode)
    {
        yield return new WaitForEndOfFrame(); // skip this frame to make sure that the other services are up
        CalculateWorldPositionOfLevelButtons();
        yield return CreateNewLevelButtonObjects();
    }

    [Serializable]
    public class LevelNodePrefab
    {
        /// <summary>
        /// The first entry whose type matches a target is used for that target.
        /// </summary>
        public TargetInfo.TargetType targetType;
        public GameObject prefab;
    }
}
