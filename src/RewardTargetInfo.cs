/// <summary>
/// A chest of the map that grants its reward.
/// </summary>
public class RewardTargetInfo : TargetInfo
{
	public int index;
	public Reward reward;

	public RewardTargetInfo(PackageInfo packageInfo, int index, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias, Reward reward)
		: base(packageInfo, name, preLevels, pathName, pathPositionBias)
	{
		this.index = index;
		this.reward = reward;
	}

	public override TargetType GetTargetType()
	{
		return TargetType.REWARD;
	}

	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
		return 0;
	}
}
