/*
 * Trophy for collecting enough jellies in a level, with the target floored from the first
 * parameter and the current count read from the jelly analytics.
 */
using UnityEngine;
using TordeRel;

/// <summary>
/// Trophy for jelly count in a level.
/// </summary>
public class LumsTrophy : ATrophy
{
    /// <summary>
    /// The amount of lums needed.
    /// </summary>
    public int lums;

    public LumsTrophy(int id, float[] parameters) : base(id)
	{
		lums = Mathf.FloorToInt (parameters [0]);
    }

    public override string getCurrentTrophyValue(int idx = 0)
    {
        return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount().ToString();
    }

    public override string getTrophyTarget(int idx = 0)
    {
        return lums.ToString();
    }

    public override TrophyType getTrophyType()
    {
        return TrophyType.LUMS;
    }

    protected sealed override bool IsTrophyConditionFulfilled(int idx)
    {
        // A target of -1 means all jellies: with 25 jellies in the level it needs 25, while lums
        // 10 needs at least 10.
        return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount() >= (lums != -1 ? lums : LevelAnalytic.jellyAnalyticBinding.Data.JelliesInLevel);
    }

}
