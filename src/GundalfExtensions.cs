/*
 * Converts Vector3 to Vector2 by dropping z, and Vector2 to Vector3 with z set to 0.
 */
using UnityEngine;

public static class GundalfExtensions {

    public static Vector2 XY(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    public static Vector3 XYZ(this Vector2 v)
    {
        return new Vector3(v.x, v.y, 0);
    }
}
