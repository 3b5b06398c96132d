using UnityEngine;

/// <summary>
/// One contact of the character: where, the surface normal, what it touched and the layer that
/// counts for it.
/// </summary>
public struct CollisionInfo
{
	public Vector3 position;
	public Vector3 normal;
	public Rigidbody2D incomingBody;
	public Collider2D incomingCollider;
	public int colliderLayer;
}
