using UnityEngine;
using System.Collections;
using TordeRel;
using UnityEngine.Serialization;

/// <summary>
/// Instantiates the trophy prefab as a child based on the trophy data of <see cref="TrophyRootBinding"/>.
/// </summary>
public class SetTrophySprite : InitializationBehaviour
{
    TrophyRootBinding binding;
    /// <summary>
    /// Shall the prefab of the state of the trophy the selected level version was in at the begining of the level be used?
    /// </summary>
    [FormerlySerializedAs("getSpriteOfLevelStartTrophyState")]
    public bool getPrefabOfLevelStartTrophyState;

    GameObject instance;

    protected override IEnumerable AwakeEx ()
	{
        return InitializationBehaviour.WaitAll(base.AwakeEx(), 
            GetService(out binding)
            );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // The prefab is rebuilt only when the trophy binding changed.
        if (HasChanged(binding))
        {
            if (binding.IsBound)
            {
                // The old instance is destroyed first so only one trophy prefab is ever a child.
                if (instance != null)
                    Destroy(instance);
                // Uses either the live collected state or the state recorded at level start,
                // depending on the flag.
                instance = GameObjectHelper.Instantiate(
               binding.getTrophyPrefab(!getPrefabOfLevelStartTrophyState ? binding.isTrophyAlreadyCollected() : binding.Data.alreadyGatheredOnLevelstart), transform);
            }
        }
    }


}
