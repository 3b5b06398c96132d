/*
 * Turns the respawn direction into a two-node path that starts at the object's origin, then
 * rebuilds that path's mesh. A zero direction switches off both the path and the mesh instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game;
using TordeRel;

[SerializeWithLevel]
public class CharacterRespawn : InitializationBehaviour {
	
	private Game.Path path;
	private PathMeshCreator creator;

	[SerializeFieldWithLevel(1)]
	public Vector2 restartVector = Vector2.down;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll (
			base.AwakeEx ());
		path = GetComponentInChildren<Game.Path>(true);
		creator = GetComponentInChildren<PathMeshCreator>(true);
		if (restartVector == Vector2.zero)
		{
			creator.enabled = false;
			path.enabled = false;
		} else{
			List<PathPoint2D> nodes = new List<PathPoint2D>();
			nodes.Add(new PathPoint2D(Vector2.zero, 0));
			// Converts the world direction into local space by undoing the z rotation and then
			// dividing by the scale. For example, (0,-1) with a 90° rotation and scale 2 gives
			// (-0.5, 0).
			nodes.Add(new PathPoint2D(
				Vector2.Scale(new Vector2(1 / transform.lossyScale.x, 1 / transform.lossyScale.y), 
				Quaternion.AngleAxis(-transform.rotation.eulerAngles.z, Vector3.forward) * restartVector), 
				0
				));
			path.nodes = nodes;
			creator.InterruptAndResetSyncronization();
			creator.StartSyncronization();
		}

	}

	void OnDrawGizmos()
	{
		var from = transform.position;
		var to = transform.position.XY() + restartVector;
		Gizmos.color = Color.green;
		Gizmos.DrawLine(from, to);
	}
}
