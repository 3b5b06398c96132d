/*
 * Copies each path node's local position into the attached LineRenderer during awake, as 2D points
 * so z is dropped, to draw the path.
 */
using UnityEngine;
using TordeRel;
using System.Collections;
using Game;

public class SplineLineRenderer : InitializationBehaviour {

	public Path path;
		
	private LineRenderer rend;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx());

		rend = GetComponent<LineRenderer>();
		rend.SetVertexCount(path.nodes.Count);

		for(int i = 0; i<path.nodes.Count; i++)
		{
			Vector2 pos = path.nodes[i].localPosition;
			rend.SetPosition(i, pos);
		}


	}
	
}
