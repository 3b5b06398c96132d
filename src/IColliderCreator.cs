/// <summary>
/// Builds the colliders of its object; others wait for its sync before they use them.
/// </summary>
public interface IColliderCreator
{
}
