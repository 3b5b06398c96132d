/*
 * Once the path service resolves, builds a trigger polygon collider from the path's nodes.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using TordeRel;

public class SpecialAttackRectangleColliderCreator : InitializationBehaviour {
	Game.Path path;

	protected override IEnumerable AwakeEx () {
		yield return WaitAll(
			base.AwakeEx()
			,GetService(out path)
		);

		CreatPolygonCollider();
	}

	void CreatPolygonCollider() {
		PolygonCollider2D coll = GetComponent<PolygonCollider2D>();
		if (coll != null) {
			Destroy(coll);
		}
		coll = gameObject.AddComponent<PolygonCollider2D>();

		// Each point is scaled by 1 + 0.1/lossyScale: with lossyScale.x 2, local x 4 becomes 4.2,
		// so that edge sits 0.4 world units further out.
		coll.points = 
			path.nodes
			.Select(x=>new Vector2(x.localPosition.x * (1f + (0.1f/transform.lossyScale.x)), x.localPosition.y * (1f + (0.1f/transform.lossyScale.y))))
			.ToArray();

		coll.isTrigger = true;
	}
}
