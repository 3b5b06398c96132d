/*
 * Shows or hides its object according to whether a rewarded video can currently be played for the
 * chosen purpose, re-checked each time OnServiceChanged runs.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class RewardedVideoAvailableVisibility : Visibility
{
    RewardedVideoManager videoManager;
    public RewardedVideoManager.PlayVideoFor playVideoFor;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref videoManager)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(videoManager.CanPlayVideo(playVideoFor));
    }
}
