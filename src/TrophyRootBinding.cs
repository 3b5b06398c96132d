/*
 * Binds one trophy slot of the current level. Once the level binding has data, it publishes that
 * level's trophy for trophyId. It also offers helpers that report whether the trophy is collected
 * and that pick its prefab from the trophy manager.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class TrophyRootBinding : RootBinding<ATrophy>
{
    /// <summary>
    /// TrophyStatsCreator sets slots 1 to 3 for the regular trophies and slot 4 for the special
    /// trophy.
    /// </summary>
    [Range(1, 4)]
    public int trophyId = 1;

    private IBinding<LevelTargetInfo> levelBinding;
    private TrophyManager manager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx());

        // The level binding and the manager are looked up only after base setup finishes and a
        // TargetManager service is alive.
        yield return WaitForServiceAlive<TargetManager>();

        yield return WaitAll(
            GetService(out levelBinding),
            GetService(out manager)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(levelBinding) && levelBinding.Data != null)
        {
            SetImmediate(levelBinding.Data.GetTrophyBinding(trophyId));
        }
    }

    public bool isTrophyAlreadyCollected()
    {
        return levelBinding.Data.IsLevelTrophyCollected(trophyId);
    }

    public GameObject getTrophyPrefab(bool gathered)
    {
        // Asks the manager for the gathered or ungathered prefab that matches the bound trophy's
        // type.
        return manager.getTrophyPrefab(Data.getTrophyType(), gathered);
    }
}
