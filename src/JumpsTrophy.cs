using UnityEngine;
using TordeRel;

/// <summary>
/// Trophy for jumps in a level.
/// </summary>
public class JumpsTrophy : ATrophy
{
    /// <summary>
    /// The maximum amount of jumps allowed.
    /// </summary>
    public int cnt;

    public JumpsTrophy(int id, float[] parameters) : base(id)
    {
        // Fractional parameters are floored, so 5.9 allows 5 jumps.
        cnt = Mathf.FloorToInt(parameters[0]);
    }

    public override string getCurrentTrophyValue(int idx = 0)
    {
        return LevelAnalytic.jumpAnalyticBinding.Data.JumpCount.ToString();
    }

    public override string getTrophyTarget(int idx = 0)
    {
        return cnt.ToString();
    }

    public override TrophyType getTrophyType()
    {
        return TrophyType.JUMPS;
    }

    protected sealed override bool IsTrophyConditionFulfilled(int idx)
    {
        // Reaching exactly the jump limit still earns the trophy.
        return LevelAnalytic.jumpAnalyticBinding.Data.JumpCount <= cnt;
    }

}
