/*
 * Grants the reward on any service change once every check passes. No RewardWindow may be open,
 * the scene must be MainMenu, a LayerManager must be present and the LoadingScreen layer must hold
 * its empty state. The Screens layer must not be TapToStart, and TutorialManager.tutorial, fetched
 * in an extra awake step, must be null or empty.
 */
using System.Collections;
using TordeRel;
using UnityEngine.SceneManagement;

class SceneMainMenuRewardRequirement : RewardCollectionRequirement {

    TutorialManager tutorialManager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref tutorialManager));
    }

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

        if (layerManager.IsSet("Screens", "TapToStart"))
        {
            return false;
        }

        if (!string.IsNullOrEmpty(tutorialManager.tutorial))
        {
            return false;
        }

        return true;
    }
}
