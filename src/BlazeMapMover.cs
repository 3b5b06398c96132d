/*
 * Slides this UI marker across the level map toward the first unread story or barrier after the
 * selected target. OnServiceChanged takes a new destination only when it lies further along the
 * map or is null, keeping the old one as the start point, and restarts Sync. Sync waits for
 * loading, places the marker, waits for the Map screen layer and a 1.5 second real-time pause,
 * then eases it toward the destination each frame. A null destination sets endReached, which sends
 * the marker to blazeEndPosition and blocks later moves.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class BlazeMapMover : SyncInitializationBehaviour
{
    private RectTransform rt;
    public RectTransform blazeEndPosition;
    public RectTransform blazeStartPosFirstTime;
    private TargetManager targetManager;
    private LevelPackages levelPackages;
    private LevelButtonsCreator lbc;
    private LayerManager layerManager;
    private LoadingManager loadingManager;
    private TargetInfo lastTarget;
    private TargetInfo curTarget;
    private bool endReached;
    private Vector2 curVel;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll
        (
           base.AwakeEx(),
           GetService(ref targetManager),
           GetService(ref levelPackages),
           GetService(ref lbc),
           GetService(ref layerManager),
           GetService(ref loadingManager)
        );

        rt = GetComponent<RectTransform>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(targetManager) && targetManager.SelectedTarget != null)
        {
            if (targetManager.SelectedTarget.preTargets == null || targetManager.SelectedTarget.preTargets.Length == 0 || endReached)
                return;

            TargetInfo target = levelPackages.GetFirstUnreadStoryOrBarrierAfterTarget(targetManager.SelectedTarget);

            // Example: with curTarget at map id 5, a target with id 7 is taken, while one with id
            // 3 or the same target is ignored; a null target is taken and ends the path.
            if (target == null || ((target != curTarget) && (curTarget == null || target.assignedIdAtMap > curTarget.assignedIdAtMap)))
            {
                lastTarget = curTarget;
                curTarget = target;

                StartAni();
            }
                
        }
    }

    private void StartAni()
    {
        InterruptAndResetSyncronization();
        StartSyncronization(TordeRel.Coroutines.CustomCoroutines.SyncMode.EaseIn);
    }

    protected override IEnumerable Sync(TordeRel.Coroutines.CustomCoroutines.SyncMode mode)
    {
        while (loadingManager.State != LoadingManager.LoadingState.Loaded)
            yield return null;

        // Without a previous target the start is the selected node, except for map id 2, which
        // starts from blazeStartPosFirstTime; the start is then raised 200 units.
        Vector2 curPosition = lastTarget != null ? lbc.getCanvasPositionOfTargetNode(lastTarget).XY()
            : (targetManager.SelectedTarget.assignedIdAtMap != 2 ? lbc.getCanvasPositionOfTargetNode(targetManager.SelectedTarget).XY() : blazeStartPosFirstTime.anchoredPosition);
        curPosition = new Vector2(curPosition.x, curPosition.y + (lastTarget != null ? 0 : 200));
        
        if (curTarget == null)
            endReached = true;

        Vector2 nextPosition = !endReached ? lbc.getCanvasPositionOfTargetNode(curTarget).XY() : blazeEndPosition.anchoredPosition;

        rt.anchoredPosition = curPosition;

        while (!layerManager.IsSet("Screens", "Map"))
            yield return null;

        yield return new WaitForSecondsRealtime(1.5f);

        // The loop never ends by itself; curVel is a field, so velocity carries over when the next
        // move starts.
        while (true)
        {
            rt.anchoredPosition = Vector2.SmoothDamp(rt.anchoredPosition, nextPosition, ref curVel, 1.5f);

            yield return null;
        }
    }

}
