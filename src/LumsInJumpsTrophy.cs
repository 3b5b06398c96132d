/*
 * Trophy that needs a jelly count reached while staying within a jump limit. The targets come from
 * the parameter array and the current values from the level analytics. idx picks a sub-goal: 0 for
 * jellies, 1 for jumps, any other value for both.
 */
using UnityEngine;
using TordeRel;

/// <summary>
/// Trophy for jelly count and jump count.
/// </summary>
public class LumsInJumpsTrophy : ATrophy
{
    /// <summary>
    /// The amount of lums needed.
    /// </summary>
    public float lums;
    /// <summary>
    /// The maximum amount of jumps allowed.
    /// </summary>
    public int jumps;

    public LumsInJumpsTrophy(int id, float[] parameters) : base(id)
    {
        // Floored, so a parameter of 12.7 needs 12 jellies; -1 stays -1 and means every jelly in
        // the level.
        lums = Mathf.FloorToInt(parameters[0]);
        // The cast truncates, so 5.9 allows 5 jumps.
        jumps = (int)parameters[1];
    }

    public override string getCurrentTrophyValue(int idx = 0)
    {
        switch (idx)
        {
            case 0:
                {
                    return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount().ToString();
                }
            case 1:
                return LevelAnalytic.jumpAnalyticBinding.Data.JumpCount.ToString();
            default:
                return string.Empty;
        }
    }

    public override string getTrophyTarget(int idx = 0)
    {
        switch (idx)
        {
            case 0:
                return lums.ToString();
            case 1:
                return jumps.ToString();
            default:
                return string.Empty;
        }
    }

    public override TrophyType getTrophyType()
    {
        return TrophyType.LUMSINJUMPS;
    }

    protected sealed override bool IsTrophyConditionFulfilled(int idx = -1)
    {
        switch (idx)
        {
            case 0:
                return LumsGoalReached();
            case 1:
                return JumpsGoalReached();
            default:
                // Reached through the base default idx of -1, so the whole trophy counts only when
                // both goals hold.
                return JumpsGoalReached() && LumsGoalReached();
        }
    }

    bool LumsGoalReached()
    {
        return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount() >= (lums != -1f ? lums : LevelAnalytic.jellyAnalyticBinding.Data.JelliesInLevel);
    }

    bool JumpsGoalReached()
    {
        // Inclusive: with jumps 5, exactly five jumps still pass.
        return LevelAnalytic.jumpAnalyticBinding.Data.JumpCount <= jumps;
    }

}
