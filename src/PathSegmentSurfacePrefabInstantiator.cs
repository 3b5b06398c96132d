/*
 * Places prefab instances along the surface segments of a Game.Path, choosing prefabs by each
 * segment's surface type. AwakeEx caches the Path and PathSegmentSetter from the same object and
 * waits for the PatchPalette service. Sync then calls RecreateButton under Initializer.Lock.
 * RecreateButton deletes the child named "_P", recreates it, and for each segment looks up the
 * matching SegmentPrefabDefinition and passes its settings to CreatePrefabs. CreatePrefabs places
 * optional end prefabs at the run's ends and fills the rest either at a fixed spacing or with
 * copies stretched to fit exactly.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using TordeRel.Coroutines;
using UnityEngine;
using System.Collections.Generic;
using System;
using TordeRel.Math;

[ExecuteInEditMode]
public class PathSegmentSurfacePrefabInstantiator : AGundalfLoadingManagerSyncIniBehaviour
{
    Game.Path pt;
    PathSegmentSetter pss;

    /// <summary>
    /// Looked up by surfaceType with FirstOrDefault, so when types repeat only the first matching
    /// entry is used.
    /// </summary>
    public List<SegmentPrefabDefinition> segmentPrefabDefinitions = new List<SegmentPrefabDefinition>();

    protected override IEnumerable AwakeEx()
    {
        pt = GetComponent<Game.Path>();
        pss = GetComponent<PathSegmentSetter>();

        yield return base.AwakeEx();
        yield return WaitForServiceAlive<PatchPalette>();
    }

	

    /// <summary>
    /// Logs an error and stops when either component is missing; otherwise it always removes the
    /// previous output first, so repeated calls do not stack instances.
    /// </summary>
    public void RecreateButton()
    {
        if (pss == null)
        {
            Debug.LogError("no path-segment-setter found!", this);
            return;
        }
        if (pt == null)
        {
            Debug.LogError("no path found!", this);
            return;
        }

        Transform parent = transform.FindChild("_P");
        if (parent != null)
            DestroyImmediate(parent.gameObject);

		
        // A single segment without usable prefabs leaves nothing at all, not even an empty "_P".
        if (pss.segments.Count == 1)
        {
            SegmentPrefabDefinition definition = segmentPrefabDefinitions.FirstOrDefault(s => s.surfaceType == pss.segments[0].type);
            if (definition == null || definition.prefabs.Count == 0)
                return;
        }
		
		
        parent = new GameObject("_P").transform;
        parent.SetParent(transform, false);
        // Inverse of this object's world scale, so children positioned in world units keep their
        // own scale; lossyScale (2, 2, 1) gives (0.5, 0.5, 1).
        parent.localScale = new Vector3(1f / transform.lossyScale.x, 1f / transform.lossyScale.y, 1f / transform.lossyScale.z);

        // When the last segment has the same type as the first, both are treated as one run across
        // the start point: the loop skips the last segment and index 0 passes both.
        bool pathClosesWithSameSurfaceType = pss.segments.Count > 1 &&
                                             pss.segments[pss.segments.Count - 1].type == pss.segments[0].type;
		
		
        for (int i = 0; i < pss.segments.Count - (pathClosesWithSameSurfaceType ? 1 : 0); i++)
        {
            PathSegment segment = pss.segments[i];
            PathSegment.SurfaceType surfaceType = pss.segments[i].type;
            SegmentPrefabDefinition definition = segmentPrefabDefinitions.FirstOrDefault(s => s.surfaceType == surfaceType);

            // Segments whose type has no definition get no prefabs.
            if (definition == null)
                continue;

            List<GameObject> prefabs = definition.prefabs;

            if (prefabs == null || !prefabs.Any())
            {
                if (prefabs == null)
                {
                    Debug.LogError("Prefab-Collection: " + definition.patchCollectionName + " not found!");
                }
                continue;
            }

            // The merged run passes [last, first] and never counts as onlyOneSegment, so its end
            // prefabs sit at the last segment's start and at the first segment's end.
            if (i == 0 && pathClosesWithSameSurfaceType)
            {
                //instantiate special first/last because in this case they are not instantiated somewhere in the middle because only one segment
                CreatePrefabs(prefabs, parent.gameObject, !definition.settings.autoScaleToFit
                    ? 1f/definition.settings.objectsPerUnitOnSpline
                    : -1, new[] {pss.segments[pss.segments.Count - 1], segment}, definition.settings.firstAndLastSpecial, 
                    definition.settings.FixedScaleMultiplier,
                    definition.settings.RandomScaleMultiplierMaxPercent,
                    definition.settings.RandomPositionOffsetMaxPercent,
                    definition.settings.FixedPositionOffset,
                    definition.settings.pivotNormalOffset, false);
            }
            else
            {
                // Density is the spacing in path units, 1 / objectsPerUnitOnSpline (2 per unit
                // gives 0.5), or -1 to select auto-fit. onlyOneSegment is true only for a closed
                // path made of a single segment.
                CreatePrefabs(prefabs, parent.gameObject, !definition.settings.autoScaleToFit ? 1f/definition.settings.objectsPerUnitOnSpline : -1, new[] {segment}, 
                    definition.settings.firstAndLastSpecial, 
                    definition.settings.FixedScaleMultiplier,
                    definition.settings.RandomScaleMultiplierMaxPercent,
                    definition.settings.RandomPositionOffsetMaxPercent,
                    definition.settings.FixedPositionOffset,
                    definition.settings.pivotNormalOffset,
                    pt.pathClosed && pss.segments.Count == 1);
            }
        }
    }

 
    void CreatePrefabs(List<GameObject> prefabs, GameObject parent, float density, PathSegment[] segments, bool firstAndLastSpecial, float scalemult, float randomScaleOffsetMax, float randomPositionOffsetMaxPercent, float fixedPosOffset, float normalOffset, bool onlyOneSegment)
    {
        if (prefabs.Count == 0)
            return;
	
        if (density == -1)
        {
            // Auto-fit needs exactly one prefab, or three when the first and last are special;
            // otherwise it falls back to a spacing of 1 unit. When auto-fit applies, random scale
            // and position jitter are switched off so the copies still meet exactly.
            if ((!firstAndLastSpecial && prefabs.Count != 1) || (firstAndLastSpecial && prefabs.Count != 3))
            {
                Debug.LogWarning("\"autoscale to fit\" only works with 1 or 3 (first and last special) prefabs in list! -> ignored!");
                density = 1;
            }
            else if (randomPositionOffsetMaxPercent != 0 || randomScaleOffsetMax != 0)
            {
                Debug.LogWarning("Random offsets are not supported when using \"autoscale to fit\" function. Values are ignored!");
                randomPositionOffsetMaxPercent = 0;
                randomScaleOffsetMax = 0;
            }
        }

        var totalSegmentLength = segments.Sum(x => x.Length());
        var totalSegmentStart = 0f;
		
        // Special ends need at least three prefabs: index 0 for the start, the last index for the
        // end, and the ones in between for the middle.
        if (firstAndLastSpecial && prefabs.Count < 3)
            firstAndLastSpecial = false;

        GameObject prefab = null;
        PrefabShadow prefabShadow;
        Vector2 scale;
        SpriteRenderer sr;
        Vector2 srscale;
        Vector2 normal;

        // A closed single segment has no ends, so end prefabs are placed only otherwise.
        if (!onlyOneSegment)
        {
            //special first and last prefabs
            prefab = prefabs[!firstAndLastSpecial ? UnityEngine.Random.Range(0, prefabs.Count) : 0].Instantiate(activation: TordeRel.ActivationType.Active);
            prefabShadow = prefab.GetComponent<PrefabShadow>();
            scale = (scalemult * prefab.transform.localScale * (1f + UnityEngine.Random.Range(-randomScaleOffsetMax, randomScaleOffsetMax))).XY();
            sr = prefabShadow.prefab.GetComponentInChildren<SpriteRenderer>(true);
            // Width comes from the sprite bounds of the source prefab referenced by PrefabShadow,
            // times scalemult; without a SpriteRenderer it is 1.
            srscale = sr != null ? sr.sprite.bounds.size.XY() * scalemult : Vector2.one;
            normal = pt.GetNormalOfPathPosition(segments[0].start + (srscale.x)/2, 0.001f);
            prefab.transform.rotation = Quaternion.LookRotation(Vector3.forward, (Vector3) normal);
            prefab.transform.localScale = scale;
            // Centred half its width after the run start so its edge sits on the start, turned so
            // its up axis follows the path normal, and pushed out by normalOffset along that
            // normal.
            prefab.transform.position = pt.PathToWorldPosition(segments[0].start + (srscale.x)/2) + normalOffset*normal;
			
            // Fixed spacing removes only half the end prefab's width from the run, while auto-fit
            // removes the full width so stretched copies begin right at its edge; the same applies
            // at the far end.
            totalSegmentStart += segments[0].start + (srscale.x) / (density != -1 ? 2 : 1);
            totalSegmentLength -= (srscale.x) / (density != -1 ? 2 : 1);

            prefab.transform.SetParent(parent.transform, worldPositionStays: true);
			
			
            prefab = prefabs[!firstAndLastSpecial ? UnityEngine.Random.Range(0, prefabs.Count) : prefabs.Count - 1].Instantiate(activation: TordeRel.ActivationType.Active);
            prefabShadow = prefab.GetComponent<PrefabShadow>();
            scale = (scalemult * prefab.transform.localScale * (1f + UnityEngine.Random.Range(-randomScaleOffsetMax, randomScaleOffsetMax))).XY();
            sr = prefabShadow.prefab.GetComponentInChildren<SpriteRenderer>(true);
            srscale = sr != null ? sr.sprite.bounds.size.XY() * scalemult : Vector2.one;
            normal = pt.GetNormalOfPathPosition(segments[segments.Length - 1].end - (srscale.x)/2, 0.001f);
            prefab.transform.rotation = Quaternion.LookRotation(Vector3.forward, (Vector3) normal);
            prefab.transform.localScale = scale;
            prefab.transform.position = pt.PathToWorldPosition(segments[segments.Length - 1].end - (srscale.x)/2) + normalOffset*normal;

            prefab.transform.SetParent(parent.transform, worldPositionStays: true);
			
            totalSegmentLength -= (srscale.x) / (density != -1 ? 2 : 1);
        }

        //regular prefabs
        int amount = 0;
        Vector2 scaleMult = Vector2.one;
        float distance = 0;
        if (density == -1)
        {
            // Auto-fit uses the one middle prefab: index 0, or index 1 when the ends are special.
            prefab = prefabs[!firstAndLastSpecial ? 0 : 1];
            sr = prefab.GetComponent<PrefabShadow>().prefab.GetComponentInChildren<SpriteRenderer>(true);
            srscale = sr != null ? sr.sprite.bounds.size.XY() * scalemult : Vector2.one;

            // The copy count is the run length over the sprite width, rounded, and each copy is
            // stretched along x to fill the run. Length 10 and width 3 give 3 copies, scale 10/9 ≈
            // 1.11 and a step of 3.33.
            amount = Mathf.RoundToInt(totalSegmentLength / srscale.x);
            scaleMult = new Vector2(totalSegmentLength / (amount * srscale.x), 1);
            distance = srscale.x * scaleMult.x;
        }
        else
        {
            // Fixed spacing: amount = floor(length / density), and the run is split into amount +
            // 1 equal steps, so length 10 and density 3 give 3 prefabs every 2.5. With end
            // prefabs, the first regular one moves one step in; on a closed single segment, one
            // more is added instead.
            amount = (int)(totalSegmentLength / density);
            distance = totalSegmentLength / (amount + 1);
            if (!onlyOneSegment)
                totalSegmentStart += distance;
            else
                amount++;
        }

        for (int i = 0; i < amount; i++)
        {

            // Auto-fit adds half a step to centre each copy in its slot, while fixed spacing adds
            // fixedPosOffset. Jitter is up to ±half a step times the percent, and the first and
            // last copies get none unless the ends are special.
            float position = totalSegmentStart + (density != -1 ? fixedPosOffset : distance/2) + i * distance + ((firstAndLastSpecial || (i != 0 && i != amount - 1)) ? UnityEngine.Random.Range(-distance * randomPositionOffsetMaxPercent / 2, distance * randomPositionOffsetMaxPercent / 2) : 0);

            // Random.Range with ints excludes the upper bound, so with special ends only indices 1
            // to Count - 2 are drawn.
            prefab = prefabs[!firstAndLastSpecial ? UnityEngine.Random.Range(0, prefabs.Count) : UnityEngine.Random.Range(1, prefabs.Count - 1)].Instantiate(activation: TordeRel.ActivationType.Active);
            normal = pt.GetNormalOfPathPosition(position, 0.001f);
            prefab.transform.rotation = Quaternion.LookRotation(Vector3.forward, (Vector3) normal);
            prefab.transform.localScale = Vector2.Scale(scaleMult, (Vector2)(scalemult * prefab.transform.localScale * (1f + UnityEngine.Random.Range(-randomScaleOffsetMax, randomScaleOffsetMax))));
            prefab.transform.position = pt.PathToWorldPosition(position) + normalOffset*normal;
            prefab.transform.SetParent(parent.transform, worldPositionStays: true);
        }
		
		
    }

    /// <summary>
    /// Rebuilds while holding the lock from Initializer.Lock, which is released when the using
    /// block ends, then yields once.
    /// </summary>
    protected override IEnumerable Sync(CustomCoroutines.SyncMode mode)
    {
        using (Initializer.Lock())
        {
            RecreateButton();
        }

        yield return null;
    }
	
}
