using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The segments of the path on the same object, each with its surface type.
/// </summary>
public class PathSegmentSetter : MonoBehaviour
{
	public List<PathSegment> segments = new List<PathSegment>();
}
