/*
 * Trophy for finishing a level within a time limit, given in seconds by the first parameter and
 * compared against the round time from the time analytics.
 */
using UnityEngine;
using TordeRel;

/// <summary>
/// Trophy for time in a level.
/// </summary>
public class TimeTrophy : ATrophy
{

    /// <summary>
    /// The amount of milliseconds needed.
    /// </summary>
    public int timeInMs;

    public TimeTrophy(int id, float[] parameters) : base(id)
    {
        timeInMs = Mathf.RoundToInt(parameters[0] * 1000);
    }

    public override string getCurrentTrophyValue(int idx = 0)
    {
        return StringFormatFunctions.getTimeStringForce0Values(LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS);
    }

    public override string getTrophyTarget(int idx = 0)
    {
        return StringFormatFunctions.getTimeStringForce0Values(timeInMs);
    }

    public override TrophyType getTrophyType()
    {
        return TrophyType.TIME;
    }

    protected sealed override bool IsTrophyConditionFulfilled(int idx)
    {
        // Dividing both sides by 10 compares hundredths of a second: a 12.345 s limit is 12345 ms,
        // giving a bound of 1234.
        return LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS / 10 <= timeInMs / 10;
    }

}
