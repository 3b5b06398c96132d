/*
 * Trophy that needs a jelly count reached within a time limit. lums and the millisecond limit come
 * from the parameter array, and the current values are read from the level analytics. idx picks
 * jellies (0), time (1) or both (any other value).
 */
using UnityEngine;
using TordeRel;

/// <summary>
/// Trophy for jelly count and time in a level.
/// </summary>
public class LumsInTimeTrophy : ATrophy
{
    /// <summary>
    /// The amount of lums needed.
    /// </summary>
    public float lums;
    /// <summary>
    /// The amount of time in milliseconds needen.
    /// </summary>
    public int timeInMs;

    public LumsInTimeTrophy(int id, float[] parameters) : base(id)
    {
        // Floored jelly target; -1 is kept and makes LumsGoalReached require all jellies in the
        // level.
        lums = Mathf.FloorToInt(parameters[0]);
        // The parameter is in seconds: 12.345 becomes 12345 ms.
        timeInMs = Mathf.RoundToInt(parameters[1] * 1000);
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
                return StringFormatFunctions.getTimeStringForce0Values(LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS);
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
                return StringFormatFunctions.getTimeStringForce0Values(timeInMs);
            default:
                return string.Empty;
        }
    }

    public override TrophyType getTrophyType()
    {
        return TrophyType.LUMSINTIME;
    }

    protected sealed override bool IsTrophyConditionFulfilled(int idx = -1)
    {
        switch (idx)
        {
            case 0:
                return LumsGoalReached();
            case 1:
                return TimeGoalReached();
            default:
                return TimeGoalReached() && LumsGoalReached();
        }
    }

    bool LumsGoalReached()
    {
        return LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount() >= (lums != -1f ? lums : LevelAnalytic.jellyAnalyticBinding.Data.JelliesInLevel);
    }

    bool TimeGoalReached()
    {
        // Dividing by 10 compares in hundredths of a second. A limit of 12345 ms becomes 1234, so
        // the goal holds while the round time divided by 10 does not exceed 1234.
        return LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS / 10 <= timeInMs / 10;
    }

}
