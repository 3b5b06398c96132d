/*
 * Lets the player character collect the bound reward by touching it. On a 2D trigger entry it acts
 * only when a reward is bound, the level is Playing and the collider is the character's own. It
 * then collects the reward as an Ingame pickup from InLevelPickupReward and calls the level state
 * manager's Reward.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class RewardPickup : LevelStateListeningInitializationBehaviour {

    private IBinding<Reward> rewardBinding;

    private CharacterPhysics charPhysics;

    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
            GetService(ref rewardBinding),
            GetService(ref charPhysics));
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if(rewardBinding!=null && rewardBinding.Data != null && levelStateManager.State == LevelStateManager.LevelState.Playing && coll == charPhysics.characterCollider) {
            Reward reward = rewardBinding.Data;

            reward.Collect(RewardManager.RewardContainerType.Ingame, GameTracker.ResourceLocation.InLevelPickupReward, SerializedUngatheredReward.CollectionRequirementType.Ingame, false);
            levelStateManager.Reward();
        }
        
    }
}
