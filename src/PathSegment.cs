/// <summary>
/// A stretch of a path between two distances from its start, with the kind of surface it has.
/// </summary>
[System.Serializable]
public class PathSegment
{
	public enum SurfaceType
	{
		Normal = 0,
		Bouncy = 1,
		Wall = 2,
		Lethal = 3,
		Sticky = 4,
	}

	public SurfaceType type;
	public float start;
	public float end;

	public float Length()
	{
		return end - start;
	}
}
