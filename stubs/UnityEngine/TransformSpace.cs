// Stand-in for the Unity engine (see README): the spatial half of Transform, and RectTransform. A
// transform keeps its local position, rotation and scale; world values are composed through the
// parent chain (translation, rotation, scale) and the world setters convert back to local values.
namespace UnityEngine
{
    public partial class Transform
    {
        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        /// <summary>As Unity: the diagonal of the world rotation-and-scale matrix taken back through
        /// the world rotation, exact unless a non-uniform scale sits above a rotation.</summary>
        public Vector3 lossyScale
        {
            get
            {
                var back = Quaternion.Inverse(rotation);
                return new Vector3((back * WorldVector(Vector3.right)).x, (back * WorldVector(Vector3.up)).y, (back * WorldVector(Vector3.forward)).z);
            }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        /// <summary>Setting it turns the world rotation the shortest way from the y axis to the value.</summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromTo(Vector3.up, value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            point = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? point : parentTransform.TransformPoint(point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentTransform != null) point = parentTransform.InverseTransformPoint(point);
            return Unscale(Quaternion.Inverse(localRotation) * (point - localPosition));
        }

        /// <summary>A local vector in world space: scaled and rotated, not moved.</summary>
        Vector3 WorldVector(Vector3 v)
        {
            v = localRotation * Vector3.Scale(localScale, v);
            return parentTransform == null ? v : parentTransform.WorldVector(v);
        }

        Vector3 LocalVector(Vector3 v)
        {
            if (parentTransform != null) v = parentTransform.LocalVector(v);
            return Unscale(Quaternion.Inverse(localRotation) * v);
        }

        /// <summary>Divides by the local scale; a zero scale component gives zero, as in Unity.</summary>
        Vector3 Unscale(Vector3 v)
        {
            var s = localScale;
            return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
        }

        static float Divide(float v, float s) { return Mathf.Abs(s) < 0.00001f ? 0f : v / s; }

        /// <summary>Hook for SetParent(p, true): called after the parent changed from oldParent, it
        /// sets the local values so that the world position, rotation and scale stay as they were.</summary>
        internal void KeepWorldPose(Transform oldParent)
        {
            var newParent = parentTransform;
            parentTransform = oldParent;
            var worldPosition = position;
            var worldRotation = rotation;
            var axes = new[] { WorldVector(Vector3.right), WorldVector(Vector3.up), WorldVector(Vector3.forward) };
            parentTransform = newParent;
            rotation = worldRotation;
            localScale = Vector3.one;
            localScale = new Vector3(LocalVector(axes[0]).x, LocalVector(axes[1]).y, LocalVector(axes[2]).z);
            position = worldPosition;
        }
    }

    /// <summary>The anchors are taken to sit together at the parent's pivot and the pivot at the
    /// centre, so the anchored position is the local position's x and y and the rect is sizeDelta
    /// around the origin.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }
}
