using TordeRel;

/// <summary>
/// A behaviour of which one instance serves as the service; the first to awake is it.
/// </summary>
public class SingletonInitializationBehaviour<T> : InitializationBehaviour where T : InitializationBehaviour
{
	static T current;

	public static T instance
	{
		get
		{
			if (current == null) current = FindObjectOfType<T>();
			return current;
		}
	}

	public static bool DoesSingletonInstanceExist()
	{
		return current != null;
	}

	protected override void Awake()
	{
		if (current == null) current = this as T;
		base.Awake();
	}
}
