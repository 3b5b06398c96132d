using TordeRel;

/// <summary>
/// Marks a body that a path mover carries at its own offset from the path.
/// </summary>
public class RigidBodyOffset : InitializationBehaviour
{
}
