/// <summary>
/// A story node of the map; it is done once its story has been shown.
/// </summary>
public class StoryTargetInfo : TargetInfo
{
	public StoryTargetInfo(PackageInfo packageInfo, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias)
		: base(packageInfo, name, preLevels, pathName, pathPositionBias)
	{
	}

	public override TargetType GetTargetType()
	{
		return TargetType.STORY;
	}

	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
		return 0;
	}
}
