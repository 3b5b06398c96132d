/*
 * Holds the current story and finds its prefab by matching GameObject names against the story's
 * name. It returns null when no story is set or nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

public class StoryManager : SingletonInitializationBehaviour<StoryManager>
{
    [SerializeField]
    private List<GameObject> storyPrefabs = new List<GameObject>();

    public StoryTargetInfo story { get; set; }

    public GameObject GetStoryPrefab()
    {
        if (story == null)
        {
            return null;
        }
        return storyPrefabs.FirstOrDefault(p => p.name == story.name);
    }
}
