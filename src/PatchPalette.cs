/*
 * Holds named groups of patch prefabs and named segment settings that are set in the Inspector,
 * and looks each up by exact, case-sensitive name.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PatchPalette : MonoBehaviour {
    public List<PatchCollection> collections = new List<PatchCollection> ();
    public List<SegmentSettings> settings = new List<SegmentSettings> ();
    /// <summary>
    /// Returns the first collection whose name matches, or null if none does. The list returned is
    /// the palette's own, so changes made by the caller show up here.
    /// </summary>
    public List<GameObject> getCollection (string name) {
        PatchCollection collection = collections.FirstOrDefault (x => x.name.Equals (name));

        return collection != null ? collection.patches : null;
    }

    /// <summary>
    /// Returns the first match, or null when no entry has that name.
    /// </summary>
    public SegmentSettings getSettings (string name) {
        return settings.FirstOrDefault (x => x.name.Equals (name));
    }
}

[System.Serializable]
public class PatchCollection {
    public string name;
    public List<GameObject> patches = new List<GameObject> ();
}

/// <summary>
/// Plain serializable data. The Range attributes only limit the Inspector sliders, not values set
/// from code.
/// </summary>
[System.Serializable]
public class SegmentSettings {
    public string name;
    public bool firstAndLastSpecial;
    public bool autoScaleToFit;
    [Range (0.1f, 5)]
    public float objectsPerUnitOnSpline;
    [Range (0, 1)]
    public float RandomPositionOffsetMaxPercent;
    [Range (-1, 1)]
    public float FixedPositionOffset;
    [Range (0, 1)]
    public float RandomScaleMultiplierMaxPercent;
    [Range (0, 2)]
    public float FixedScaleMultiplier;
    [Range (-2, 2)]
    public float pivotNormalOffset;
}
