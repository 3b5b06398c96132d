using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

/// <summary>
/// Counts the trophies collected over all levels; it changes whenever the target profile does.
/// </summary>
public class TrophyManager : SingletonInitializationBehaviour<TrophyManager>
{
	[System.Serializable]
	public class TrophyPrefab
	{
		public ATrophy.TrophyType type;
		public GameObject gathered;
		public GameObject notGathered;
	}

	public List<TrophyPrefab> trophyPrefabs = new List<TrophyPrefab>();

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

	/// <summary>
	/// The prefab that shows a trophy of the type, gathered or not; null when none is set.
	/// </summary>
	public GameObject getTrophyPrefab(ATrophy.TrophyType type, bool gathered)
	{
		var prefab = trophyPrefabs.FirstOrDefault(p => p.type == type);
		return prefab == null ? null : gathered ? prefab.gathered : prefab.notGathered;
	}

	public int getTotalCollectedTrophiesCount(params ATrophy.TrophyClass[] classes)
	{
		return levelPackages.levelPackages.SelectMany(p => p.targets).Sum(t => classes.Sum(c => t.GetCollectedTrophiesCount(c)));
	}
}
