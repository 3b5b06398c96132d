/*
 * Builds a flat ribbon mesh of width lineWidth along a Game.Path and stores it in the MeshFilter.
 * AwakeEx caches the path and the filter. Sync waits one coroutine step and then calls Regenerate,
 * which rebuilds the whole mesh each time. Regenerate first collects PathPoint2D samples, each
 * holding a position and a distance along the ribbon. It then emits two edge vertices per sample,
 * UVs chosen by the cap settings, and one quad between each pair of neighbouring samples. On open
 * paths, positive startOffset and endOffset lengthen the ends and negative ones trim them, while
 * startRect and endRect reserve a lineWidth-long cap at either end with its own texture area.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using TordeRel;
using TordeRel.Coroutines;
using TordeRel.Math;

[RequireComponent(typeof (MeshFilter))]
[RequireComponent(typeof (MeshRenderer))]
[RequireComponent(typeof (Game.Path))]
[ExecuteInEditMode]
public class PathMeshCreator : AGundalfLoadingManagerSyncIniBehaviour
{

    private Game.Path path;
    private MeshFilter mFilter;

    [SerializeFieldWithLevel(0)]
    public float lineWidth = 0.5f;
	[SerializeFieldWithLevel(1)]
    public float startOffset = 0;
	[SerializeFieldWithLevel(2)]
    public float midXTiling = 1f;
	[SerializeFieldWithLevel(3)]
    public float endOffset = 0;
	[SerializeFieldWithLevel(4)]
    public bool startRect = true;
	[SerializeFieldWithLevel(5)]
    public bool endRect = true;

    /// <summary>
    /// Only fills references that are still null, so values already set are kept; base.AwakeEx runs
    /// after that.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        if (path == null)
            path = GetComponent<Game.Path>();
        if (mFilter == null)
            mFilter = GetComponent<MeshFilter>();

        yield return base.AwakeEx();
    }

    private void Regenerate()
    {
        // Returns without work when no MeshFilter has been cached, for example before AwakeEx has
        // run.
        if (mFilter == null)
            return;

        // The previous mesh is destroyed immediately, which also works in edit mode, so each
        // rebuild does not leave the old mesh behind.
        if (mFilter.sharedMesh != null)
            DestroyImmediate(mFilter.sharedMesh);
        Mesh mesh = new Mesh();

        // Half width: each sample gets one vertex at +w and one at -w along its normal.
        float w = lineWidth / 2;

        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        List<Vector2> uvs = new List<Vector2>();
        List<PathPoint2D> ppoints = new List<PathPoint2D>();

        
        float pathLength = path.lengthOfPath;
        // Clamped and written back to the field, so a negative tiling never reaches the UVs and
        // the inspector shows the clamped value.
        midXTiling = Mathf.Max(0, midXTiling);
				
        // Closed paths ignore offsets and caps. Every node becomes a sample, the first is forced
        // to distance 0, and node 0's position is appended again so the last quad joins the strip
        // back to its start.
        if (path.pathClosed)
        {
            ppoints.AddRange(path.nodes.Select(x => new PathPoint2D(path.GetPathPointWorldPosition(x.localPosition), x.distanceFromStart)));
            ppoints[0].distanceFromStart = 0;
            ppoints.Add(new PathPoint2D(path.GetPathPointWorldPosition(path.nodes[0].localPosition), path.nodes[0].distanceFromStart));
        }
        else
        {
            // Positive offsets add length beyond the ends and negative ones remove it; for
            // example, length 10 with startOffset 1 and endOffset -2 gives 9. All distances below
            // are measured on this adjusted length, with 0 at the new start.
            pathLength += startOffset + endOffset;
            // Interior nodes are kept only when their shifted distance lies strictly between 0 and
            // pathLength and is not exactly a cap boundary, so trimmed nodes drop out and cap
            // point pairs are not split.
            for (int i = 0; i < path.nodes.Count; i++)
            {
                if (i == 0)
                {
                    // A negative offset moves the start point onto the path at distance
                    // -startOffset; a positive one extends it straight back from node 0, opposite
                    // the direction toward node 1.
                    if (startOffset < 0)
                        ppoints.Add(new PathPoint2D(path.PathToWorldPosition(-startOffset), 0));
                    else if (startOffset > 0)
                        ppoints.Add(new PathPoint2D(path.GetPathPointWorldPosition(path.nodes[0].localPosition) + (path.GetPathPointWorldPosition(path.nodes[1].localPosition) - path.GetPathPointWorldPosition(path.nodes[0].localPosition)).normalized * -startOffset, 0));
                    else
                        ppoints.Add(new PathPoint2D(path.GetPathPointWorldPosition(path.nodes[0].localPosition), 0));
                    if (startRect)
                    {
                        // The cap end sits at ribbon distance lineWidth. If startOffset exceeds
                        // lineWidth, that point is still on the straight extension, so it goes
                        // lineWidth from the start toward node 0. Otherwise it goes to path
                        // distance lineWidth - startOffset, e.g. 0.5 - 0.2 = 0.3.
                        if (lineWidth - startOffset < 0)
                            ppoints.Add(new PathPoint2D(ppoints[0].localPosition + (path.GetPathPointWorldPosition(path.nodes[0].localPosition) - ppoints[0].localPosition).normalized * lineWidth, lineWidth));
                        else
                            ppoints.Add(new PathPoint2D(path.PathToWorldPosition(lineWidth - startOffset), lineWidth));
                        // Duplicate of the cap end at the same distance: the pair lets the cap and
                        // the middle section carry different UVs at one position, and the
                        // zero-length quad between them has no area.
                        ppoints.Add(new PathPoint2D(ppoints[1].localPosition, lineWidth));
                    }
                }
                else if (i == path.nodes.Count - 1)
                {
                    if (endRect)
                    {
                        // The end cap mirrors the start. The cap begins lineWidth before the
                        // ribbon end, on the straight extension past the last node when endOffset
                        // exceeds lineWidth, and otherwise on the path at the last node's distance
                        // minus lineWidth plus endOffset.
                        if (lineWidth - endOffset < 0)
                            ppoints.Add(new PathPoint2D(path.GetPathPointWorldPosition(path.nodes.Last().localPosition) + (path.GetPathPointWorldPosition(path.nodes.Last().localPosition) - ppoints.Last().localPosition).normalized * (endOffset - lineWidth), pathLength - lineWidth));
                        else
                            ppoints.Add(new PathPoint2D(path.PathToWorldPosition(path.nodes.Last().distanceFromStart - lineWidth + endOffset), pathLength - lineWidth));
                        ppoints.Add(new PathPoint2D(ppoints.Last().localPosition, pathLength - lineWidth));
                    }
                    // A negative endOffset trims the end point to path distance lengthOfPath +
                    // endOffset; a positive one extends it past the last node along the direction
                    // from the second-to-last node.
                    if (endOffset < 0)
                        ppoints.Add(new PathPoint2D(path.PathToWorldPosition(path.lengthOfPath + endOffset), pathLength));
                    else if (endOffset > 0)
                        ppoints.Add(new PathPoint2D(path.GetPathPointWorldPosition(path.nodes.Last().localPosition) + (path.GetPathPointWorldPosition(path.nodes[path.nodes.Count - 2].localPosition) - path.GetPathPointWorldPosition(path.nodes.Last().localPosition)).normalized * -endOffset, pathLength));
                    else
                        ppoints.Add(new PathPoint2D(path.GetPathPointWorldPosition(path.nodes.Last().localPosition), pathLength));
                }
                else if ((path.nodes[i].distanceFromStart + startOffset) > 0 && (path.nodes[i].distanceFromStart + startOffset) != lineWidth && (path.nodes[i].distanceFromStart + startOffset) < pathLength && (path.nodes[i].distanceFromStart + startOffset) != (pathLength - lineWidth))
                    ppoints.Add(new PathPoint2D(path.GetPathPointWorldPosition(path.nodes[i].localPosition), path.nodes[i].distanceFromStart + startOffset));
            }
            // Sorting puts caps and interior nodes in ribbon order. LINQ OrderBy is stable, so
            // each duplicated cap pair keeps its insertion order, which the UV code relies on when
            // it checks ppoints[i + 1].
            ppoints = ppoints.OrderBy(x => x.distanceFromStart).ToList();
        }

        for (int i = 0; i < ppoints.Count; i++)
        {
            Vector2 pointA = ppoints[i].localPosition;
            Vector2 pointB;

            // Searches for the next sample at a distinct position, so zero-length neighbours such
            // as the duplicated cap points still yield a direction; the last sample looks at the
            // one before it instead.
            int j = i;
            do
            {
                pointB = ppoints[j != ppoints.Count - 1 ? j + 1 : j - 1].localPosition;
                j++;
            } while (Mathf.Approximately(Vector2.Distance(pointA, pointB), 0));

								
            // For the last sample the direction points backwards, so the arguments are swapped to
            // keep the normal on the same side as for the other samples. Positions are converted
            // through GetPathPointLocalPosition because mesh vertices are in object space.
            vertices.Add(path.GetPathPointLocalPosition(pointA + (i != ppoints.Count - 1
                ? getNormal(pointA, pointB)
                : getNormal(pointB, pointA)) * w));

            vertices.Add(path.GetPathPointLocalPosition(pointA - (i != ppoints.Count - 1
                ? getNormal(pointA, pointB)
                : getNormal(pointB, pointA)) * w));
				
            // Without caps, the lower half of the texture (v 0 to 0.5) tiles along the ribbon with
            // u = distance * midXTiling.
            if (path.pathClosed || (!startRect && !endRect))
            {
                uvs.Add(new Vector2(ppoints[i].distanceFromStart * midXTiling, 0.5f));
                uvs.Add(new Vector2(ppoints[i].distanceFromStart * midXTiling, 0));
            }
            else
            {
                // With caps, the upper half of the texture (v 0.5 to 1) holds the cap and the
                // lower half the tiled middle. Start-cap u runs distance / lineWidth from 0 to 1,
                // and the small tolerance keeps the cap end sample inside this branch.
                if (startRect && ppoints[i].distanceFromStart <= lineWidth + 0.00001f)
                {
                    if (Mathf.Approximately(ppoints[i].distanceFromStart, lineWidth))
                    {
                        // At the duplicated cap end, the first copy closes the cap at u 1 and the
                        // second opens the middle at u 0, which matches the middle formula at
                        // distance lineWidth.
                        if (Mathf.Approximately(ppoints[i + 1].distanceFromStart, lineWidth))
                        {
                            uvs.Add(new Vector2(1, 1));
                            uvs.Add(new Vector2(1, 0.5f));
                        }
                        else
                        {
                            uvs.Add(new Vector2(0, 0.5f));
                            uvs.Add(new Vector2(0, 0));
                        }
                    }
                    else
                    {
                        uvs.Add(new Vector2(ppoints[i].distanceFromStart / lineWidth, 1));
                        uvs.Add(new Vector2(ppoints[i].distanceFromStart / lineWidth, 0.5f));
                    }
                }
                else if (endRect && ppoints[i].distanceFromStart >= pathLength - lineWidth - 0.00001f)
                {
                    // The end cap runs in reverse: the first copy at pathLength - lineWidth
                    // continues the middle, the second starts the cap at u 1, and u falls to 0 at
                    // the ribbon end. With lineWidth 0.5 and pathLength 10, samples at 9.5, 9.5
                    // and 10 get u 9 * midXTiling, 1 and 0.
                    if (Mathf.Approximately(ppoints[i].distanceFromStart, pathLength - lineWidth))
                    {
                        if (Mathf.Approximately(ppoints[i + 1].distanceFromStart, pathLength - lineWidth))
                        {
                            uvs.Add(new Vector2((ppoints[i].distanceFromStart - lineWidth) * midXTiling, 0.5f));
                            uvs.Add(new Vector2((ppoints[i].distanceFromStart - lineWidth) * midXTiling, 0));
                        }
                        else
                        {
                            uvs.Add(new Vector2(1, 1));
                            uvs.Add(new Vector2(1, 0.5f));
                        }
                    }
                    else
                    {
                        uvs.Add(new Vector2((pathLength - ppoints[i].distanceFromStart) / lineWidth, 1));
                        uvs.Add(new Vector2((pathLength - ppoints[i].distanceFromStart) / lineWidth, 0.5f));
                    }
                }
                else
                {
                    // Middle u starts at 0 right after the start cap.
                    uvs.Add(new Vector2((ppoints[i].distanceFromStart - lineWidth) * midXTiling, 0.5f));
                    uvs.Add(new Vector2((ppoints[i].distanceFromStart - lineWidth) * midXTiling, 0));
                }
            }
        }

        // One quad per pair of neighbouring samples, from vertices 2i, 2i+2, 2i+3 and 2i+1, which
        // are the +normal and -normal edge vertices of samples i and i+1.
        for (int i = 0; i < ppoints.Count - 1; i++)
        {
            triangles.Add(2 * i);
            triangles.Add(2 * i + 2);
            triangles.Add(2 * i + 3);

            triangles.Add(2 * i + 1);
        }

        mesh.SetVertices(vertices);
        // Quad topology, so each group of four indices forms one face.
        mesh.SetIndices(triangles.ToArray(), MeshTopology.Quads, 0);
        mesh.SetUVs(0, uvs);

        mFilter.sharedMesh = mesh;

    }

    /// <summary>
    /// Direction from p1 to p2 rotated by 90 through Vector2Helper.Rotate and normalized; it serves
    /// as the offset direction for the two edge vertices.
    /// </summary>
    private Vector2 getNormal(Vector2 p1, Vector2 p2)
    {
        return Vector2Helper.Rotate(p2 - p1, 90).normalized;
    }

    /// <summary>
    /// Waits one coroutine step, then rebuilds the mesh from the current path and field values.
    /// </summary>
    protected override IEnumerable Sync(CustomCoroutines.SyncMode mode)
    {
        yield return null;

        Regenerate();
    }
	
}
