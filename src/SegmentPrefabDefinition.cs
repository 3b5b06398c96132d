/*
 * Serializable entry tying a surface type to a named patch collection and a named settings entry;
 * every property read searches the scene for a PatchPalette and looks the name up there, caching
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using TordeRel;

[System.Serializable]
public class SegmentPrefabDefinition
{
    public PathSegment.SurfaceType surfaceType;
    public string patchCollectionName;
    public string settingsName;

    public List<GameObject> prefabs { get { return GameObject.FindObjectOfType<PatchPalette>().getCollection(patchCollectionName); } }

    public SegmentSettings settings { get { return GameObject.FindObjectOfType<PatchPalette>().getSettings(settingsName); } }
}
