/*
 * Shows this object only when the selected level reports the bound reward as collected, checking
 * again on every service change. A missing binding, or null data in either binding, hides it.
 */
using System.Collections;
using TordeRel;

public class IsIngameRewardCollectedVisibility : Visibility
{
	private TordeRel.IBinding<LevelTargetInfo> selectedLevelBinding;

	private TordeRel.IBinding<Reward> rewardBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref selectedLevelBinding), GetService(ref rewardBinding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (selectedLevelBinding != null && selectedLevelBinding.Data != null && rewardBinding != null && rewardBinding.Data != null)
		{
			SetVisible(selectedLevelBinding.Data.IsRewardCollected(rewardBinding.Data));
		}
		else
		{
			SetVisible(false);
		}
	}
}
