using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// A polyline of nodes in the object's local space, measured by the distance along it from the
	/// first node; a closed path runs on from the last node back to the first.
	/// </summary>
	public class Path : InitializationBehaviour
	{
		[SerializeField]
		List<PathPoint2D> pathNodes = new List<PathPoint2D>();

		public bool pathClosed;

		/// <summary>
		/// Setting the nodes measures their distances from the start again.
		/// </summary>
		public List<PathPoint2D> nodes
		{
			get { return pathNodes; }
			set
			{
				pathNodes = value;
				Measure();
			}
		}

		public float lengthOfPath
		{
			get
			{
				if (pathNodes.Count == 0) return 0f;
				var last = pathNodes[pathNodes.Count - 1];
				return last.distanceFromStart + (pathClosed ? Vector2.Distance(last.localPosition, pathNodes[0].localPosition) : 0f);
			}
		}

		protected override IEnumerable AwakeEx()
		{
			Measure();
			return base.AwakeEx();
		}

		void Measure()
		{
			for (int i = 0; i < pathNodes.Count; i++)
				pathNodes[i].distanceFromStart = i == 0 ? 0f : pathNodes[i - 1].distanceFromStart + Vector2.Distance(pathNodes[i - 1].localPosition, pathNodes[i].localPosition);
		}

		public Vector2 GetPathPointWorldPosition(Vector2 localPosition)
		{
			return transform.TransformPoint(localPosition);
		}

		public Vector2 GetPathPointLocalPosition(Vector2 worldPosition)
		{
			return transform.InverseTransformPoint(worldPosition);
		}

		/// <summary>
		/// The world position at a distance along the path; a closed path wraps the distance, an
		/// open one continues its end segments past either end.
		/// </summary>
		public Vector2 PathToWorldPosition(float distance)
		{
			var length = lengthOfPath;
			if (pathClosed && length > 0f) distance = Mathf.Repeat(distance, length);
			var count = pathClosed ? pathNodes.Count : pathNodes.Count - 1;
			for (int i = 0; i < count; i++)
			{
				var from = pathNodes[i];
				var to = pathNodes[(i + 1) % pathNodes.Count];
				var end = i + 1 < pathNodes.Count ? to.distanceFromStart : length;
				if (distance <= end || i == count - 1)
				{
					var t = (distance - from.distanceFromStart) / Mathf.Max(end - from.distanceFromStart, Mathf.Epsilon);
					return GetPathPointWorldPosition(Vector2.LerpUnclamped(from.localPosition, to.localPosition, t));
				}
			}
			return GetPathPointWorldPosition(pathNodes.Count > 0 ? pathNodes[0].localPosition : Vector2.zero);
		}

		/// <summary>
		/// The world normal at a distance along the path: the tangent over delta either side,
		/// turned a quarter counter-clockwise.
		/// </summary>
		public Vector2 GetNormalOfPathPosition(float distance, float delta = 0.001f)
		{
			var tangent = (PathToWorldPosition(distance + delta) - PathToWorldPosition(distance - delta)).normalized;
			return new Vector2(-tangent.y, tangent.x);
		}
	}
}

/// <summary>
/// A node of a path: its position and its distance along the path from the first node.
/// </summary>
[System.Serializable]
public class PathPoint2D
{
	public Vector2 localPosition;
	public float distanceFromStart;

	public PathPoint2D(Vector2 localPosition, float distanceFromStart)
	{
		this.localPosition = localPosition;
		this.distanceFromStart = distanceFromStart;
	}
}
