/*
 * Describes an object's 2D bounds in local space and exposes the centre of those bounds in world
 * space.
 */
using UnityEngine;
using TordeRel;

public class LevelObject : MonoBehaviour
{

    [System.Serializable]
    public class Bounds2D
    {
        [Tooltip("Center of the bounds in percent of scale")]
        public Vector2 center = new Vector2(0f, 0f);
        [Tooltip("Extents (half of size) of the bounds in percent of scale")]
        public Vector2 extents = new Vector2(0.5f, 0.5f);
    }

    [Tooltip("Object bounds in percent of scale")]
    public Bounds2D bounds = new Bounds2D();

    public Vector3 globalCenter
    {
        // TransformPoint applies position, rotation and scale, so center (0.5, 0) on a scale-2
        // object lies one unit right of its pivot.
        get { return this.transform.TransformPoint(bounds.center); }
    }
}
