/*
 * Trophy earned just by finishing a level: its condition check returns true unconditionally, and
 * both its current and target value read as the fixed text "fin".
 */
using UnityEngine;
using TordeRel;

public class FinishTrophy : ATrophy
{
    public FinishTrophy(int id) : base(id) { }

    public override string getCurrentTrophyValue(int idx = 0)
    {
        return "fin";
    }

    public override string getTrophyTarget(int idx = 0)
    {
        return "fin";
    }

    public override TrophyType getTrophyType()
    {
        return TrophyType.FINISH;
    }

    protected sealed override bool IsTrophyConditionFulfilled(int idx)
    {
        return true;
    }

}
