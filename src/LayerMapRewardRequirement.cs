/*
 * Grants the reward on any service change once every check passes. No RewardWindow may be open,
 * the scene must be MainMenu, a LayerManager must be present, the LoadingScreen layer must hold
 * its empty state and the Screens layer must be set to Map.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

class LayerMapRewardRequirement : RewardCollectionRequirement
{
    protected override void OnServiceChanged()
    {
        if (RequirementMet())
        {
            CollectReward();
        }
    }

    protected override bool RequirementMet()
    {
        if (!base.RequirementMet())
        {
            return false;
        }

        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            return false;
        }

        if (layerManager == null)
        {
            return false;
        }

        if (!layerManager.IsSet("LoadingScreen", string.Empty))
        {
            return false;
        }

        if (!layerManager.IsSet("Screens", "Map"))
        {
            return false;
        }

        return true;
    }
}
