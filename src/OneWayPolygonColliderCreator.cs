/*
 * Once the Path service is available, replaces any PolygonCollider2D on this object with a trigger
 * collider outlined by the path's nodes.
 */
using UnityEngine;
using System.Collections;
using Game;
using TordeRel;
using System.Linq;


public class OneWayPolygonColliderCreator : InitializationBehaviour
{
	private Path path;


	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx (), GetService<Path>(x => path = x));
		CreatPolygonCollider ();
	}


	private void CreatPolygonCollider ()
	{
		var currentPolygonCollider = GetComponent<PolygonCollider2D> ();
		if (currentPolygonCollider != null)
			Destroy (currentPolygonCollider);

		var polygonCollider = gameObject.AddComponent<PolygonCollider2D> ();
		
		// Each node's local position becomes a vertex with x scaled by 0.99: a node at (2, 1)
		// gives (1.98, 1). The offset below then lowers the whole shape by 0.06.
		polygonCollider.points = path.nodes.Select (x => new Vector2 (x.localPosition.x * 0.99f, x.localPosition.y)).ToArray ();
		polygonCollider.offset = new Vector2 (0, -0.06f);
		polygonCollider.isTrigger = true;
	}
}
