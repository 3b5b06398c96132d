using System.Collections;
using System.Linq;
using TordeRel;

/// <summary>
/// Counts the trophies collected over all levels; it changes whenever the target profile does.
/// </summary>
public class TrophyManager : SingletonInitializationBehaviour<TrophyManager>
{
	LevelPackages levelPackages;
	TargetProfile targetProfile;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref levelPackages), GetService(ref targetProfile));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(targetProfile)) SetChanged();
	}

	public int getTotalCollectedTrophiesCount(params ATrophy.TrophyClass[] classes)
	{
		return levelPackages.levelPackages.SelectMany(p => p.targets).Sum(t => classes.Sum(c => t.GetCollectedTrophiesCount(c)));
	}
}
