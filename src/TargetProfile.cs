/*
 * Answers and records per-level and per-package progress: completion, unlocks, trophies, secret
 * rooms and hints, rewards, best times and counters. AwakeEx waits for the Profile service and
 * then takes its level package and level lists; other methods find entries there by name through
 * the GetOrCreate helpers. Because those helpers append a fresh entry when no name matches, even
 * read queries can add entries to the profile. Setters mark the profile with SetChanged and many
 * also call SetChanged on the affected target, trophy or rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

[ExecuteInEditMode]
public class TargetProfile : SingletonInitializationBehaviour<TargetProfile>
{
	/// <summary>
	/// Excluded from Unity serialization; these hold the profile's own lists, assigned in AwakeEx,
	/// so entries added here land directly in the profile's data.
	/// </summary>
	[NonSerialized]
	private List<SerializedLevelPackage> levelPackages;
	[NonSerialized]
	private List<SerializedLevel> levels;
	private Profile profile;

	protected override IEnumerable AwakeEx()
	{
		// Both lists are read only after the Profile service is available.
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService<Profile>(ref profile, null, false, true));

		levelPackages = profile.serializedProfile.serializedLevelPackages;
		levels = profile.serializedProfile.serializedLevels;
	}

	public bool IsLevelPackageUnlocked(PackageInfo package)
	{
		// A package with no prerequisites is always unlocked. Otherwise one finished prerequisite
		// is enough: with prePackages A and B, a done entry named B unlocks it even if A was never
		// played.
		if (package.prePackages == null || package.prePackages.Length == 0)
			return true;

		for (int i = 0; i < package.prePackages.Length; i++)
		{
			int index = i;
			// A prerequisite with no saved entry, or one not marked done, does not count, and this
			// lookup creates no entries.
			if (levelPackages.Exists(x => x.name.Equals(package.prePackages[index]) && x.done))
				return true;
		}
		return false;
	}

	public void SetLevelPackageDone(PackageInfo package)
	{
		GetOrCreateSerializedLevelPackage(package).done = true;
		SetChanged();
	}

	public bool IsTargetUnlocked(TargetInfo target)
	{
		// Same rule as for packages: no prerequisites means unlocked, otherwise any single
		// finished pre-target is enough.
		if (target.preTargets == null || target.preTargets.Length == 0)
			return true;

		for (int i = 0; i < target.preTargets.Length; i++)
		{
			if (target.preTargets[i].IsTargetDone())
				return true;
		}
		return false;
	}

	public void SetTargetDone(TargetInfo target)
	{
		// Notifies both the profile and the target itself of the new state.
		GetOrCreateSerializedTarget(target).done = true;
		SetChanged();
		target.SetChanged();
	}

	public void SetTargetNotDone(TargetInfo target)
	{
		GetOrCreateSerializedTarget(target).done = false;
		SetChanged();
		target.SetChanged();
	}

	public bool IsLevelDone(TargetInfo target)
	{
		// Reading creates an entry for a target never seen before, which then reports whatever
		// done value SerializedLevel's constructor gives.
		return GetOrCreateSerializedTarget(target).done;
	}

	public bool IsEnergyBarrierRefundAvailable(LevelTargetInfo level, int barrierID)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		// A barrier refund stays available until its ID is stored as collected.
		return !serializedLevel.collectedEnergyBarrierRefunds.Contains(barrierID);
	}

	public void SetEnergyBarrierRefundCollected(LevelTargetInfo level, int barrierID)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		serializedLevel.collectedEnergyBarrierRefunds.Add(barrierID);
		SetChanged();
	}

	public bool IsLevelSecretRoomUnlocked(LevelTargetInfo level, string secretID)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		return serializedLevel.foundLevelSecretRooms.Contains(secretID);
	}

	public void SetLevelSecretRoomUnlocked(LevelTargetInfo level, string secretID)
	{
		// Adds the room only when absent, so the list holds each ID once and SetChanged runs only
		// on a real change.
		if (!IsLevelSecretRoomUnlocked(level, secretID))
		{
			SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
			serializedLevel.foundLevelSecretRooms.Add(secretID);
			SetChanged();
		}
	}

	public void SetLevelSecretRoomLocked(LevelTargetInfo level, string secretID)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		// Remove drops the first matching ID and does nothing when it is absent; SetChanged runs
		// either way.
		serializedLevel.foundLevelSecretRooms.Remove(secretID);
		SetChanged();
	}

	public List<string> GetUnlockedLevelSecretRooms(LevelTargetInfo level)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		// Returns the stored list itself, not a copy, so changes made by the caller alter the
		// profile without SetChanged.
		return serializedLevel.foundLevelSecretRooms;
	}

	public bool IsLevelSecretHintUnlocked(LevelTargetInfo level, string hintID)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		return serializedLevel.unlockedLevelHints.Contains(hintID);
	}

	public void SetLevelSecretHintUnlocked(LevelTargetInfo level, string hintID)
	{
		if (!IsLevelSecretHintUnlocked(level, hintID))
		{
			SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
			serializedLevel.unlockedLevelHints.Add(hintID);
			SetChanged();
		}
	}

	public void SetLevelSecretHintLocked(LevelTargetInfo level, string hintID)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		serializedLevel.unlockedLevelHints.Remove(hintID);
		SetChanged();
	}

	public List<string> GetUnlockedLevelSecretHints(LevelTargetInfo level)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		// Also the stored list itself, as with secret rooms.
		return serializedLevel.unlockedLevelHints;
	}

	public bool IsTrophyCollected(LevelTargetInfo level, ATrophy trophy)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		return serializedLevel.collectedLevelTrophies.Contains(trophy.Id);
	}

	public void SetTrophyCollected(LevelTargetInfo level, ATrophy trophy)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		// Stores only the trophy's ID, then notifies the trophy, the level and the profile.
		serializedLevel.collectedLevelTrophies.Add(trophy.Id);
		trophy.SetChanged();
		level.SetChanged();
		SetChanged();
	}

	public void SetTrophyUncollected(LevelTargetInfo level, ATrophy trophy)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		serializedLevel.collectedLevelTrophies.Remove(trophy.Id);
		trophy.SetChanged();
		level.SetChanged();
		SetChanged();
	}

	public bool IsSpecialTrophyUnlocked(LevelTargetInfo level)
	{
		// The special trophy opens once the level holds exactly three entries with normal IDs.
		return CollectedTrophyCountInLevel(level, ATrophy.TrophyClass.Normal) == 3;
	}

	public int CollectedTrophyCountInLevel(LevelTargetInfo level, ATrophy.TrophyClass trophyClass)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		switch (trophyClass)
		{
			case ATrophy.TrophyClass.Normal:
				// Normal trophies are IDs 1 to 3 and the special one is ID 4. Count counts list
				// entries, so a repeated ID is counted each time it appears. Any other class reads
				// as 0.
				return serializedLevel.collectedLevelTrophies.Where(x => x == 1 || x == 2 || x == 3).Count();
			case ATrophy.TrophyClass.Special:
				return serializedLevel.collectedLevelTrophies.Where(x => x == 4).Count();
			default:
				return 0;
		}
	}

	public long GetBestTime(LevelTargetInfo level)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		return serializedLevel.bestTimeInMs;
	}

	public long GetSpecialBestTime(LevelTargetInfo level)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		return serializedLevel.bestTimeSpecialTrophyInMs;
	}

	public void SetBestTime(LevelTargetInfo level, long time)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		// Overwrites without comparing against the stored time.
		serializedLevel.bestTimeInMs = time;
		SetChanged();
	}

	public void SetSpecialBestTime(LevelTargetInfo level, long time)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		serializedLevel.bestTimeSpecialTrophyInMs = time;
		SetChanged();
	}

	public void SetCheckpointBestTimes(LevelTargetInfo level, Dictionary<int, long> checkpointTimes)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		// Stores a copy, so later changes to checkpointTimes do not reach the profile; the stored
		// times are replaced as a whole.
		serializedLevel.checkpointBestTimes = new Dictionary<int, long>(checkpointTimes);
		SetChanged();
	}

	public long GetCheckpointBestTime(LevelTargetInfo level, int checkPoint)
	{
		// Returns -1 when the checkpoint has no stored time, instead of letting the dictionary
		// indexer throw for a missing key.
		if (!DoesCheckpointHaveBestTime(level, checkPoint))
			return -1L;

		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		return serializedLevel.checkpointBestTimes[checkPoint];
	}

	public bool DoesCheckpointHaveBestTime(LevelTargetInfo level, int id)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		// A null dictionary counts as having no times, so ContainsKey is never called on it.
		if (serializedLevel.checkpointBestTimes == null || serializedLevel.checkpointBestTimes.Count == 0 || !serializedLevel.checkpointBestTimes.ContainsKey(id))
			return false;
		return true;
	}

	public bool IsLevelRewardCollected(LevelTargetInfo level, int id)
	{
		return GetOrCreateSerializedTarget(level).collectedLevelRewards.Contains(id);
	}

	public void SetRewardCollected(LevelTargetInfo level, int id)
	{
		GetOrCreateSerializedTarget(level).collectedLevelRewards.Add(id);
		// Notifies every reward of the level, not only the one with this id.
		level.rewards.ToList().ForEach(x => x.Value.SetChanged());
		SetChanged();
	}

	public void SetRewardUncollected(LevelTargetInfo level, int id)
	{
		GetOrCreateSerializedTarget(level).collectedLevelRewards.Remove(id);
		level.rewards.ToList().ForEach(x => x.Value.SetChanged());
		SetChanged();
	}

	public int GetNumberOfLevelStarts(LevelTargetInfo level)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		return serializedLevel.numberOfLevelStarts;
	}

	public void SetNumberOfLevelStarts(LevelTargetInfo level, int numberOfLevelStarts)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		serializedLevel.numberOfLevelStarts = numberOfLevelStarts;
		SetChanged();
	}

	public int GetNumberOfDeaths(LevelTargetInfo level)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		return serializedLevel.numberOfDeaths;
	}

	public void SetNumberOfDeaths(LevelTargetInfo level, int numberOfDeaths)
	{
		SerializedLevel serializedLevel = GetOrCreateSerializedTarget(level);
		serializedLevel.numberOfDeaths = numberOfDeaths;
		SetChanged();
	}

	/// <summary>
	/// Reads the levels list directly rather than through GetOrCreateSerializedTarget, so it adds
	/// no entries, and it skips the given level by matching its name.
	/// </summary>
	public bool IsAnyOtherSpecialTrophyUnlocked(LevelTargetInfo thislevel)
	{
		// Another level counts once it holds the three normal trophies, IDs 1 to 3.
		return levels.Exists(x => x.name != thislevel.name && x.collectedLevelTrophies.Where(t => t == 1 || t == 2 || t == 3).Distinct().Count() == 3);
	}

	public SerializedLevel GetOrCreateSerializedTarget(TargetInfo target)
	{
		return GetOrCreateSerializedTarget(target.name);
	}

	/// <summary>
	/// Linear search by exact name, first match wins. TargetInfo and LevelTargetInfo lookups share
	/// this one list because they are keyed only by name.
	/// </summary>
	public SerializedLevel GetOrCreateSerializedTarget(string target)
	{
		for (int i = 0; i < levels.Count; i++)
		{
			if (levels[i].name.Equals(target))
				return levels[i];
		}
		// With no match a new entry is appended and returned, so later calls with the same name
		// find it. The profile is not marked changed here; only the setters do that.
		levels.Add(new SerializedLevel(target));
		return levels[levels.Count - 1];
	}

	public SerializedLevelPackage GetOrCreateSerializedLevelPackage(PackageInfo package)
	{
		return GetOrCreateSerializedLevelPackage(package.name);
	}

	public SerializedLevelPackage GetOrCreateSerializedLevelPackage(string packageName)
	{
		// Same find-or-append scheme for packages, over their own list.
		for (int i = 0; i < levelPackages.Count; i++)
		{
			if (levelPackages[i].name.Equals(packageName))
				return levelPackages[i];
		}
		levelPackages.Add(new SerializedLevelPackage(packageName));
		return levelPackages[levelPackages.Count - 1];
	}
}
