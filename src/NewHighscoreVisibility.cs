/*
 * Shows a new-highscore marker when the level's current best time is lower than the one recorded
 * when the run started. This can be checked for the normal time, the special trophy time or either
 * one. The marker is hidden whenever LevelCheckpointHandler.checkpointUsed is set, and also when
 * the level data or the time analytic is missing.
 */
using System.Collections;
using TordeRel;

public class NewHighscoreVisibility : Visibility
{
	public enum BestTimeType
	{
		Normal,
		Special,
		Any
	}

	public BestTimeType timeType;

	private TordeRel.IBinding<LevelTargetInfo> binding;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref binding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (LevelCheckpointHandler.checkpointUsed)
		{
			SetVisible(value: false);
			return;
		}
		switch (timeType)
		{
		case BestTimeType.Normal:
			SetVisible(binding.Data != null && LevelAnalytic.timeAnalyticBinding != null && LevelAnalytic.timeAnalyticBinding.Data != null && binding.Data.GetBestTime(LevelTargetInfo.BestTimeType.Normal) < LevelAnalytic.timeAnalyticBinding.Data.lastStartBestTime);
			break;
		case BestTimeType.Special:
			// This case also requires that the special trophy was already unlocked when the level
			// started.
			SetVisible(binding.Data != null && LevelAnalytic.timeAnalyticBinding != null && LevelAnalytic.timeAnalyticBinding.Data != null && binding.Data.WasSpecialTrophyUnlockedOnLevelstart() && binding.Data.GetBestTime(LevelTargetInfo.BestTimeType.SpecialTrophy) < LevelAnalytic.timeAnalyticBinding.Data.lastStartSpecialBestTime);
			break;
		case BestTimeType.Any:
			// Either time beating its start value is enough.
			SetVisible(binding.Data != null && LevelAnalytic.timeAnalyticBinding != null && LevelAnalytic.timeAnalyticBinding.Data != null && (binding.Data.GetBestTime(LevelTargetInfo.BestTimeType.Normal) < LevelAnalytic.timeAnalyticBinding.Data.lastStartBestTime || binding.Data.GetBestTime(LevelTargetInfo.BestTimeType.SpecialTrophy) < LevelAnalytic.timeAnalyticBinding.Data.lastStartSpecialBestTime));
			break;
		}
	}
}
