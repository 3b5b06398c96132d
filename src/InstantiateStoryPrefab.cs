/*
 * Spawns the current story's prefab under this object while enabled and destroys it on disable,
 * keeping the one live copy in instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

public class InstantiateStoryPrefab : InitializationBehaviour
{
    private StoryManager storyManager;
    private GameObject instance;

    protected override IEnumerable AwakeEx()
    {
        // Both must finish before OnEnableEx, which reads storyManager without a null check.
        yield return WaitAll(base.AwakeEx(), GetService(ref storyManager));
    }


    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        // With no story, nothing spawns and instance stays null.
        if (storyManager.story != null)
        {
            instance = GameObjectHelper.Instantiate(storyManager.GetStoryPrefab(), this.transform, null, null, null, null,
                TordeRel.ActivationType.ActivateByScript);
        }
    }

    protected override void OnDisableEx()
    {
        if (instance != null)
        {
            Destroy(instance);
            // Cleared so a repeated disable skips Destroy.
            instance = null;
        }
        
        base.OnDisableEx();
    }
}
