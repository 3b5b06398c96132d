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

	/// <summary>
	/// Opening the chest hands its reward to the reward pipeline.
	/// </summary>
	public override void SetDone()
	{
		base.SetDone();
		reward.Collect(RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.RewardTarget);
	}

	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
		return 0;
	}
}
