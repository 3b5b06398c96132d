/*
 * Once the Path service is ready, replaces any PolygonCollider2D on this object with a trigger
 * whose outline follows the path nodes' local positions, lowered by 0.2 units.
 */
using System.Linq;
using TordeRel;
using Game;
using UnityEngine;

public class OneWayRectangleDeactivatorColliderCreator : InitializationBehaviour
{
    Path path;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out path));

        this.CreatPolygonCollider();
    }

    void CreatPolygonCollider()
    {
        PolygonCollider2D polygonCollider = GetComponent<PolygonCollider2D>();
        if (polygonCollider != null)
        {
            // Destroy is deferred to the end of the frame, so the old collider briefly exists
            // alongside the new one.
            Destroy(polygonCollider);
        }
        polygonCollider = this.gameObject.AddComponent<PolygonCollider2D>();
        polygonCollider.points = path.nodes
            .Select(x => new Vector2(x.localPosition.x, x.localPosition.y - 0.2f))
            .ToArray();
        polygonCollider.isTrigger = true;
    }
}
