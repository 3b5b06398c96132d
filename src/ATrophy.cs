using UnityEngine;
using TordeRel;

/// <summary>
/// Trophy for a level.
/// </summary>
public abstract class ATrophy : DependencyObject
{

    /// <summary>
    /// Did the player collect this trophy when the selected version was played for the first time?
    /// </summary>
    public bool alreadyGatheredOnLevelstart = false;
    /// <summary>
    /// Has this trophy been force collected?
    /// </summary>
    public bool forceCollected = false;

    protected ATrophy(int id)
    {
        this.Id = id;
    }

    /// <summary>
    /// The id as defined in the xml.
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// Did this trophy goal reach the conditions?
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public bool GetTrophyGoalReached(int idx = -1)
    {
        // A force collected trophy counts as reached whatever its condition says.
        return forceCollected || IsTrophyConditionFulfilled(idx);
    }

    /// <summary>
    /// An index of -1 asks about the whole trophy; 0 and up ask about one sub goal of a trophy with
    /// several.
    /// </summary>
    protected abstract bool IsTrophyConditionFulfilled(int idx);

    /// <summary>
    /// Determines which class the trophy belongs to.
    /// </summary>
    /// <returns>The trophy class.</returns>
    public TrophyClass getTrophyClass()
    {
        // The class follows only from the id: 1 to 3 are normal, 4 is special, and any other id is
        // undefined.
        switch (Id)
        {
            case 1:
            case 2:
            case 3:
                return TrophyClass.Normal;
            case 4:
                return TrophyClass.Special;
            default:
                return TrophyClass.Undefined;
        }
    }

    public abstract TrophyType getTrophyType();

    /// <summary>
    /// Get the target value of the trophy as string.
    /// </summary>
    /// <param name="idx">Used if there are multiple values to distinguish between them.</param>
    /// <returns>The target value of the trophy as string.</returns>
    public abstract string getTrophyTarget(int idx = 0);

    /// <summary>
    /// Get the current value of the trophy as string.
    /// </summary>
    /// <param name="idx">Used if there are multiple values to distinguish between them.</param>
    /// <returns>The current value of the trophy as string.</returns>
    public abstract string getCurrentTrophyValue(int idx = 0);

    /// <summary>
    /// The different classes a trophy can belong to.
    /// </summary>
    public enum TrophyClass
    {
        /// <summary>
        /// Normal trophies are platin, gold, silver.
        /// </summary>
        Normal,
        /// <summary>
        /// Special trophies can be defined in the xml, but are not platin, gold or silver.
        /// </summary>
        Special,
        /// <summary>
        /// A not existing trophy class.
        /// </summary>
        Undefined
    }

    /// <summary>
    /// The different types of trophies.
    /// </summary>
    public enum TrophyType
    {
        /// <summary>
        /// Trophy related to time in a level.
        /// </summary>
        TIME,
        /// <summary>
        /// Trophy related to lum count in a level.
        /// </summary>
        LUMS,
        /// <summary>
        /// Trophy related to number of jumps in a level.
        /// </summary>
        JUMPS,
        /// <summary>
        /// Trophy related to lum count and time in a level.
        /// </summary>
        LUMSINTIME,
        /// <summary>
        /// Trophy related to simply finishing a level.
        /// </summary>
        FINISH,
        /// <summary>
        /// Trophy related to lum count and number of jumps in a level.
        /// </summary>
        LUMSINJUMPS
    }
}
