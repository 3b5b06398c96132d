/*
 * Holds rewards that have been earned but not yet collected. Each one is paired with a
 * collection-requirement component added to this GameObject and with a SerializedUngatheredReward
 * in the Profile's ungatheredRewards list, so it survives restarts. New rewards come from
 * CreateCachedRewardFromGameData, and saved ones are rebuilt the first time the MainMenu scene
 * becomes active. Requirement components report through RewardRequirementMet, and LateUpdate then
 * collects one reward through RewardManager and removes its component and saved entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RewardProfile : SingletonInitializationBehaviour<RewardProfile> {
    Profile profile;
    /// <summary>
    /// Makes saved rewards rebuild only once for this component, even when MainMenu becomes active
    /// again.
    /// </summary>
    bool savedRewardsLoaded = false;
    /// <summary>
    /// Maps each reward to its requirement component; a reward is cached only once, since
    /// CreateCachedRewardFromGameData returns early on a known key.
    /// </summary>
    private Dictionary<Reward, RewardCollectionRequirement> cachedRewards = new Dictionary<Reward, RewardCollectionRequirement>();
    /// <summary>
    /// Requirements reported since the last LateUpdate.
    /// </summary>
    private List<RewardCollectionRequirement> requirementMet = new List<RewardCollectionRequirement>();

    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(out profile));

        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    protected override void OnDestroyEx() {
        base.OnDestroyEx();
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
    }

    void SceneManager_activeSceneChanged(Scene oldScene, Scene newScene) {
        if (savedRewardsLoaded || !newScene.name.Equals("MainMenu"))
            return;

        for(int i = 0; i < profile.serializedProfile.ungatheredRewards.Count; i++)
            CreateCachedRewardFromSerializedData(profile.serializedProfile.ungatheredRewards[i]);

        savedRewardsLoaded = true;
    }

    void LateUpdate() {
        if( requirementMet.Count == 0 ) 
            return;


        // Only the met reward with the earliest timestamp is collected per frame. With timestamps
        // 5 and 3 pending, 3 is collected and 5 is dropped by Clear, to be collected only if its
        // requirement reports again.
        requirementMet.Sort(
             (x,y) => x.reward.timestamp.CompareTo(y.reward.timestamp)
        );

        RewardManager.instance.CollectReward( requirementMet[0].reward );
        RemoveCachedReward( requirementMet[0].reward );
        requirementMet.Clear();
    }

    public void CreateCachedRewardFromGameData(SerializedUngatheredReward.CollectionRequirementType requirementType, Reward reward) {
        if( cachedRewards.ContainsKey( reward ) )
        {
            Debug.Log("Already cached", this);
            return;
        }

        // The reward is stored in serialized form and added to the profile list before its
        // component is created.
        var newSerialized = new SerializedUngatheredReward(requirementType, reward.Serialize());

        profile.serializedProfile.ungatheredRewards.Add(newSerialized);

        CreateRewardBehaviour(reward, newSerialized);
        SetChanged();
    }

    // App restart
    void CreateCachedRewardFromSerializedData(SerializedUngatheredReward serializedReward) {
        // Rebuilds the Reward from the XML string kept in rewardData.
        Reward reward = XmlFileReader.DeserializeXmlStringStream<Reward>(serializedReward.rewardData);
        CreateRewardBehaviour(reward, serializedReward);
    }

    void CreateRewardBehaviour(Reward reward, SerializedUngatheredReward serializedReward) {
        using (Initializer.Lock()){
            RewardCollectionRequirement newScript = null;
            // The requirement type chooses which requirement component is added; only Instant,
            // LayerMap and MainMenu are mapped.
            switch (serializedReward.requirementType) {
                case SerializedUngatheredReward.CollectionRequirementType.Instant: {
                    newScript = gameObject.AddComponent<InstantRewardRequirement>();
                    break;
                }
                case SerializedUngatheredReward.CollectionRequirementType.LayerMap: {
                    newScript = gameObject.AddComponent<LayerMapRewardRequirement>();
                    break;
                }
                case SerializedUngatheredReward.CollectionRequirementType.MainMenu: {
                    newScript = gameObject.AddComponent<SceneMainMenuRewardRequirement>();
                    break;
                }
            }
            newScript.reward = reward;
            newScript.serializedReward = serializedReward;
            cachedRewards.Add(reward, newScript);
        }
    }

    public void RewardRequirementMet(RewardCollectionRequirement requirement) {
        if(requirementMet.Contains(requirement))
            return;

        // ContainsValue scans every cached component; requirements not created here are logged and
        // ignored.
        if (cachedRewards.ContainsValue(requirement))
            requirementMet.Add(requirement);
        else {
            Debug.LogError("Tried to gather uncached reward!");
        }
    }

    void RemoveCachedReward(Reward reward) {
        if(!cachedRewards.ContainsKey(reward))
            return;

        // Removes the saved entry, destroys the component, drops the cache key and marks the
        // profile changed, so the reward is not rebuilt on the next restart.
        profile.serializedProfile.ungatheredRewards.Remove(cachedRewards[reward].serializedReward);

        Destroy(cachedRewards[reward]);
        cachedRewards.Remove(reward);

        SetChanged();
    }

    internal bool isRewardCached(Reward reward) {
        return cachedRewards.ContainsKey(reward);
    }
}
