// Stand-in for the Unity engine (see README): 2D physics. Colliders, joints and effectors hold
// their values (a fixed joint also holds its body); a dynamic Rigidbody2D moves by its velocity
// and gravity each fixed step; queries find nothing. Contacts are delivered by the host, which
// builds Collision2D and ContactPoint2D.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1 }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// <summary>Finds nothing: 0 hits.</summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) { return 0; }

        /// <summary>Finds nothing: a hit without a collider.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }

        /// <summary>No contacts are known here: false.</summary>
        public static bool IsTouching(Collider2D collider1, Collider2D collider2) { return false; }
    }

    /// <summary>A dynamic body (not kinematic) moves each fixed step: its velocity gains gravity
    /// times gravityScale and the forces added since the last step over the mass, then it moves by
    /// its velocity and turns by its angular velocity, unless an enabled FixedJoint2D holds it to
    /// its connected body. A kinematic body moves only by MovePosition and MoveRotation. Its
    /// position and rotation are its transform's.</summary>
    public class Rigidbody2D : Component
    {
        Vector2 force;

        public Vector2 velocity { get; set; }

        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }

        public bool isKinematic { get; set; }

        public bool freezeRotation { get; set; }

        public float gravityScale { get; set; } = 1f;

        public float mass { get; set; } = 1f;

        public RigidbodyInterpolation2D interpolation { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>Degrees about the z axis.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        /// <summary>A force acts over the next fixed step; an impulse changes the velocity at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        public void MovePosition(Vector2 position) { this.position = position; }

        public void MoveRotation(float angle) { rotation = angle; }

        internal static void StepAll(float dt)
        {
            foreach (var body in Engine.AllComponents(false).OfType<Rigidbody2D>().ToList())
                if (!body.isDestroyed) body.Step(dt);
        }

        void Step(float dt)
        {
            var pending = force;
            force = Vector2.zero;
            if (isKinematic) return;
            var joint = GetComponent<FixedJoint2D>();
            if (joint != null && joint.enabled && joint.connectedBody != null)
            {
                // Held by a fixed joint: its anchor stays on the connected body's anchor.
                velocity = Vector2.zero;
                angularVelocity = 0f;
                position += (Vector2)(joint.connectedBody.transform.TransformPoint(joint.connectedAnchor) - transform.TransformPoint(joint.anchor));
                return;
            }
            velocity += (Physics2D.gravity * gravityScale + pending / mass) * dt;
            position += velocity * dt;
            if (!freezeRotation && angularVelocity != 0f) rotation += angularVelocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }

        public bool usedByEffector { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }

        public Vector2 connectedAnchor { get; set; }

        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public class HingeJoint2D : AnchoredJoint2D { }

    public class FixedJoint2D : AnchoredJoint2D
    {
        public float dampingRatio { get; set; }
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;

        public bool autoConfigureDistance { get; set; } = true;
    }

    public class Effector2D : Behaviour
    {
        public bool useColliderMask { get; set; } = true;
    }

    public class PlatformEffector2D : Effector2D
    {
        public float surfaceArc { get; set; } = 180f;

        public float sideArc { get; set; }
    }

    /// <summary>A contact between two colliders as the host reports it.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; set; }

        public Rigidbody2D rigidbody { get; set; }

        public bool enabled { get; set; } = true;

        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];

        /// <summary>The incoming body's object, else the incoming collider's.</summary>
        public GameObject gameObject
        {
            get
            {
                if (rigidbody != null) return rigidbody.gameObject;
                return collider != null ? collider.gameObject : null;
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public Collider2D collider { get; set; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public Collider2D collider { get; set; }

        public Rigidbody2D rigidbody { get; set; }
    }
}
