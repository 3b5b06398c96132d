/*
 * Copies each Game.Path node's world position into the LineRenderer on the same object once
 * AwakeEx runs, so the line traces the path in edit mode as well as play.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

[ExecuteInEditMode]
public class LineRendererFeeder : InitializationBehaviour
{
    private Game.Path path;
    private LineRenderer line;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        path = GetComponent<Game.Path>();
        line = GetComponent<LineRenderer>();

        SetPath();
    }

    void SetPath()
    {
        Vector3[] nodes = new Vector3[path.nodes.Count];
        for (int i = 0; i < path.nodes.Count; i++)
            nodes[i] = path.GetPathPointWorldPosition(path.nodes[i].localPosition);

        // The vertex count is set to the node count so that it matches the length of the array
        // passed to SetPositions.
        line.SetVertexCount(path.nodes.Count);
        line.SetPositions(nodes);
    }
}
