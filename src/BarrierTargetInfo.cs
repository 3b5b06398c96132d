/// <summary>
/// A barrier of the map that needs trophyCost collected trophies to pass.
/// </summary>
public class BarrierTargetInfo : TargetInfo
{
	public int trophyCost;

	public BarrierTargetInfo(PackageInfo packageInfo, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias, int trophyCost)
		: base(packageInfo, name, preLevels, pathName, pathPositionBias)
	{
		this.trophyCost = trophyCost;
	}

	public override TargetType GetTargetType()
	{
		return TargetType.BARRIER;
	}

	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
		return 0;
	}
}
