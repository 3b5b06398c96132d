/*
 * Grants the reward whenever the service-change hook fires and RequirementMet holds.
 */
using UnityEngine;
using TordeRel;

internal class InstantRewardRequirement : RewardCollectionRequirement {

    protected override void OnServiceChanged()
    {
        if(RequirementMet())
        {
            CollectReward();
        }
    }
}
