using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Splits the path on the same object into segments, each with its surface type.
/// </summary>
public class PathSegmentSetter : MonoBehaviour
{
	public List<PathSegment> segments = new List<PathSegment>();
}
