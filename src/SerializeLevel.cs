/// <summary>
/// Which level data a field is kept in: the editor's, the runtime's, or both.
/// </summary>
public static class SerializeLevel
{
	public enum Level { Editor, Runtime, Both }
}
