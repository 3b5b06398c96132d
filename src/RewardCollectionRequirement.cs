/*
 * Base for components that hand their reward to RewardProfile once a subclass-defined condition
 * holds. After the awake step has the LayerManager and RewardProfile services, it listens for
 * active-scene changes. Each change rebinds the LayerChanged handler to the current LayerManager,
 * and every layer change then calls OnServiceChanged, where subclasses test RequirementMet and
 * call CollectReward. OnDestroyEx removes both handlers.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class RewardCollectionRequirement : InitializationBehaviour {

    public RewardProfile rewardProfile;
    public Reward reward;
    public SerializedUngatheredReward serializedReward;
    protected LayerManager layerManager;
    
    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref layerManager), GetService(ref rewardProfile) );
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }
    

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        if (layerManager != null)
        {
            layerManager.LayerChanged -= OnLayerChanged;
        }
    }

    private void SceneManager_activeSceneChanged(Scene oldScene, Scene newScene)
    {
        UpdateLayerManager();
    }
    
    private void UpdateLayerManager()
    {
        if (layerManager != null)
        {
            layerManager.LayerChanged -= OnLayerChanged;
        }

        layerManager = GetService<LayerManager>();

        if (layerManager != null)
        {
            layerManager.LayerChanged += OnLayerChanged;
        }
    }

    private void OnLayerChanged(string layer, string oldState, string newState)
    {
        OnServiceChanged();
    }

    public void CollectReward()
    {
        rewardProfile.RewardRequirementMet(this);
    }

    protected virtual bool RequirementMet()
    {
        // The base condition is that the Windows layer is not showing RewardWindow, so no
        // requirement collects while a reward window is open.
        return !layerManager.IsSet("Windows", "RewardWindow");
    }
}
