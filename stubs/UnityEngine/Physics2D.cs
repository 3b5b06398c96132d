// Stand-in for the Unity engine (see README): 2D physics. Bodies and colliders hold their values.
namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D { }

    public class Rigidbody2D : Component { }

    public class Joint2D : Behaviour { }

    public class HingeJoint2D : Joint2D { }

    public class Collision2D { }

    public struct RaycastHit2D { }
}
