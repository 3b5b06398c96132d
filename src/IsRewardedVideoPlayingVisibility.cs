/*
 * Shows or hides its object to match RewardedVideoManager.isPlayingVideo. The check is
 * re-evaluated on every OnServiceChanged call, once AwakeEx has obtained the manager.
 */
using System.Collections;
using TordeRel;

public class IsRewardedVideoPlayingVisibility : Visibility
{
	private RewardedVideoManager videoManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(ref videoManager, null, false, true));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		SetVisible(videoManager.isPlayingVideo); 
	}
}
