/// <summary>
/// Told when its object has been built from level data, and when the whole level has.
/// </summary>
public interface ILevelDeserializationListener
{
	void OnObjectDeserialized();

	void OnLevelDeserialized();
}
