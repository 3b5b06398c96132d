/*
 * Keeps one view object per treasure under a parent object. It builds any missing view from the
 * prefab for that treasure's type, then orders all views to match a sort of the manager's
 * treasures. The rebuild runs when the treasure manager changes and on each sync. Created views
 * are stored by treasure ID in createdTreasures, so later rebuilds only move them.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreasureViewCreator : AGundalfLoadingManagerSyncIniBehaviour
{
    [System.Serializable]
    public class TreasureViewPrefab
    {
        public Treasure.TreasureType type;
        public GameObject prefab;
    }

    public List<TreasureViewPrefab> treasureViewPrefabs;
    public GameObject parent;
    private TreasureManager manager;

    /// <summary>
    /// Completion percentages below this value all sort as 0, so they are not ranked by progress.
    /// </summary>
    public int orderPercentageThreshold = 50;
    public Dictionary<int, Transform> createdTreasures = new Dictionary<int, Transform>();

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService<TreasureManager>(ref manager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if(HasChanged(manager))
            BuildAnRearrangeTreasuresView();
    }

    public void BuildAnRearrangeTreasuresView()
    {
        // Treasures with uncollected rewards come first. Within each group, treasures below the
        // threshold share key 0 and keep their input order, and the rest rank by higher percent.
        // With threshold 50 and no collected rewards, percents 30, 80 and 60 sort as 80, 60, 30.
        List<Treasure> treasures = manager.treasures.OrderBy(x => x.IsRewardCollected()).ThenByDescending(x => x.GetCompletionPercent() < orderPercentageThreshold ? 0 : x.GetCompletionPercent()).ToList();

        for (int i = 0; i < treasures.Count; i++)
        {
            Treasure treasure = treasures[i];
            if(createdTreasures.ContainsKey(treasure.treasureId) == false)
            {
                using (Initializer.Lock())
                {
                    GameObject go = GameObjectHelper.Instantiate(treasureViewPrefabs.FirstOrDefault(x => x.type == treasure.treasureType).prefab, parent.transform, Vector3.zero, Quaternion.identity, Vector3.one, treasure.treasureId.ToString());
                    // The new view is placed at its sorted position among the parent's children.
                    go.transform.SetSiblingIndex(i);
                    createdTreasures.Add(treasure.treasureId, go.transform);
                    switch (treasure.treasureType)
                    {
                        case Treasure.TreasureType.Puzzle:
                            go.GetComponent<PuzzleTreasureRootBinding>().SetImmediate(treasure as PuzzleTreasure);
                            break;
                    }
                    // Puzzle treasures also get the puzzle-specific binding, and every new view
                    // gets the general treasure binding.
                    go.GetComponent<TreasureRootBinding>().SetImmediate(treasure);
                    RectTransform go_rt = go.GetComponent<RectTransform>();
                    // Keeps the view's local x and y and sets its local z to -10.
                    go_rt.localPosition = new Vector3(go_rt.localPosition.x, go_rt.localPosition.y, -10);
                }
            }
            else
            {
                // Existing views move to their sorted index, as new views are put at theirs.
                createdTreasures[treasure.treasureId].SetSiblingIndex(i);
            }
        }
    }

    protected override IEnumerable Sync(TordeRel.Coroutines.CustomCoroutines.SyncMode mode)
    {
        BuildAnRearrangeTreasuresView();

        yield return null;
    }
}
