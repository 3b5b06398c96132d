/*
 * Builds the game's level packages from configuration and tracks which package is selected. Once
 * its services are ready, LevelPackages turns each package configuration into a PackageInfo that
 * holds that package's targets in configuration order. It creates a typed target object for each
 * entry, hooks level events to statistics and tracking, and then selects the first package.
 * PackageInfo answers questions about its own target list, such as which playable target follows
 * the selected one or which story or barrier is still open. A flat list of every target across
 * packages backs the service-code unlock.
 */
using TordeRel;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Its fields are NonSerialized, so they hold only what LevelPackages assigns at runtime.
/// </summary>
public class PackageInfo
{
    [NonSerialized]
    public string name;

    [NonSerialized]
    public string[] prePackages;
    [NonSerialized]
    public List<TargetInfo> targets;

    public bool IsUnlocked()
    {
        return TargetProfile.instance.IsLevelPackageUnlocked(this);
    }

    public bool containsTarget(TargetInfo level)
    {
        return this.targets.Contains(level);
    }

    /// <summary>
    /// Looks up a target by exact name and reports the outcome through callbacks instead of
    /// returning it; the first matching target wins.
    /// </summary>
    public void GetLevelInfo(string levelname, Action<TargetInfo> onFound, Action onNotFound = null)
    {
        TargetInfo levelInfo = targets.Find(x => x.name.Equals(levelname));
        if (levelInfo != null)
        {
            if (onFound != null)
            {
                onFound(levelInfo);
            }
        }
        else if (onNotFound != null)
        {
            onNotFound();
        }
    }

    /// <summary>
    /// Runs the same search as SelectNextLevel, but only stores the result in ToSetOnSceneLoad
    /// instead of selecting it now.
    /// </summary>
    public void SelectNextLevelOnNextSceneLoad()
    {
        // Returns without a change when no target is selected, when the selected target lies in
        // another package, or when it is already this package's last target.
        if (TargetManager.instance.SelectedTarget == null || !this.containsTarget(TargetManager.instance.SelectedTarget) || TargetManager.instance.SelectedTarget == this.targets[targets.Count - 1])
        {
            return;
        }
        int selectedIndex = targets.ToList().FindIndex(x => x == TargetManager.instance.SelectedTarget);
        // The index is clamped to the last position, and equal indices mean there is no following
        // target.
        int nextLevelIndex = Mathf.Min(selectedIndex + 1, targets.Count - 1);
        if (selectedIndex == nextLevelIndex)
        {
            return;
        }
        TargetInfo nextTargetInfo = targets[nextLevelIndex];
        // Barriers and rewards are skipped, and the lock check applies only to targets reached by
        // skipping. Example: with targets [L1, Reward, L2] and L1 selected, index 1 is a reward,
        // so index 2 is checked; L2 is chosen if unlocked, otherwise nothing is set. Running past
        // the end also sets nothing.
        while (nextTargetInfo.GetTargetType() == TargetInfo.TargetType.BARRIER || nextTargetInfo.GetTargetType() == TargetInfo.TargetType.REWARD)
        {
            ++nextLevelIndex;
            if (nextLevelIndex == this.targets.Count)
            {
                return;
            }
            nextTargetInfo = targets[nextLevelIndex];
            if (!nextTargetInfo.IsTargetUnlocked())
            {
                return;
            }
        }
        TargetManager.instance.ToSetOnSceneLoad = nextTargetInfo;
    }

    /// <summary>
    /// triggerNextTargetButton and delay are passed on unchanged to
    /// TargetManager.SetSelectedTarget.
    /// </summary>
    public void SelectNextLevel(bool triggerNextTargetButton, float delay = 0)
    {
        if (TargetManager.instance.SelectedTarget == null || !this.containsTarget(TargetManager.instance.SelectedTarget) || TargetManager.instance.SelectedTarget == this.targets[targets.Count - 1])
        {
            return;
        }
        int selectedIndex = targets.ToList().FindIndex(x => x == TargetManager.instance.SelectedTarget);
        int nextLevelIndex = Mathf.Min(selectedIndex + 1, targets.Count - 1);
        if (selectedIndex == nextLevelIndex)
        {
            return;
        }

        TargetInfo nextTargetInfo = targets[nextLevelIndex];
        while (nextTargetInfo.GetTargetType() == TargetInfo.TargetType.BARRIER || nextTargetInfo.GetTargetType() == TargetInfo.TargetType.REWARD)
        {
            ++nextLevelIndex;
            if (nextLevelIndex == this.targets.Count)
            {
                return;
            }
            nextTargetInfo = targets[nextLevelIndex];
            if (!nextTargetInfo.IsTargetUnlocked())
            {
                return;
            }
        }
        TargetManager.instance.SetSelectedTarget(nextTargetInfo, triggerNextTargetButton, delay);
    }

    /// <summary>
    /// Returns null when curTarget is not in this package; otherwise returns the first not-done
    /// story or barrier in list order.
    /// </summary>
    public TargetInfo GetFirstUnreadStoryOrBarrierAfterTarget(TargetInfo curTarget)
    {
        if (!this.containsTarget(curTarget))
        {
            return null;
        }
        // With a null target, every not-done story or barrier qualifies, and no assignedIdAtMap
        // comparison is made.
        if (curTarget == null)
        {
            return this.targets.FirstOrDefault(x => !x.IsTargetDone() && (x.GetTargetType() == TargetInfo.TargetType.BARRIER || x.GetTargetType() == TargetInfo.TargetType.STORY));
        }
        else
        {
            return this.targets.FirstOrDefault(x => x.assignedIdAtMap > curTarget.assignedIdAtMap && !x.IsTargetDone() && (x.GetTargetType() == TargetInfo.TargetType.BARRIER || x.GetTargetType() == TargetInfo.TargetType.STORY));
        }
    }
}

/// <summary>
/// Singleton service that owns all packages; SetChanged notifies listeners when the selected
/// package changes.
/// </summary>
public class LevelPackages : SingletonInitializationBehaviour<LevelPackages>
{
    public List<PackageInfo> levelPackages;

    private PackageInfo selectedLevelPackage;
    public PackageInfo SelectedLevelPackage
    {
        get { return selectedLevelPackage; }
        private set
        {
            // Assigning the package that is already selected does not raise a change notification.
            if (this.selectedLevelPackage == value)
            {
                return;
            }
            this.selectedLevelPackage = value;
            SetChanged();
        }
    }

    private Configuration configuration;
    private StatisticsProfile statisticsProfile;
    private CharacterManager characterManager;
    private GameTracker gameTracker;

    /// <summary>
    /// Every target of every package in creation order. It is also used to resolve preLevels, so a
    /// target can only reference targets created before it.
    /// </summary>
    private List<TargetInfo> allTargets = new List<TargetInfo>(100);

    protected override System.Collections.IEnumerable AwakeEx()
    {
        // Parsing needs the configuration, so the file is read only after all services have
        // resolved.
        yield return WaitAll(base.AwakeEx(), this.GetService(ref this.configuration), this.GetService(ref this.statisticsProfile), this.GetService(ref this.characterManager), this.GetService(ref this.gameTracker));
        this.levelPackages = new List<PackageInfo>();
        this.DeSerializeLevelsFile();
        // The handler ignores the package argument and unlocks by position in the flat target
        // list.
        TordeRel.UnlockCode.ServiceCodeHandler.AllLevelsUpToGivenLevelUnlocked += delegate(int package, int level)
        {
            this.UnlockAllTargetsUntil(level);
        };
    }

    private void DeSerializeLevelsFile()
    {
        levelPackages.Clear();
        for (int i = 0; i < configuration.levelPackageConfigurations.Count; ++i)
        {
            PackageInfo packageInfo = new PackageInfo();
            packageInfo.name = configuration.levelPackageConfigurations[i].name;
            packageInfo.prePackages = configuration.levelPackageConfigurations[i].prePackages;
            // A target belongs to the package whose name equals its levelPackage field, and
            // targets keep their configuration order.
            List<TargetConfigEntry> packageLevels = configuration.levelConfigurations.FindAll(x => x.levelPackage.Equals(packageInfo.name));
            List<TargetInfo> targets = new List<TargetInfo>(packageLevels.Count);
            // Per-type counters start at 1, in the order level, story, barrier, reward. Only the
            // level and reward counters are passed to constructors, so the third level in a
            // package gets index 3 no matter how many stories come between.
            int[] levelIndices = new[] {1, 1, 1, 1};
            for (int j = 0; j < packageLevels.Count; ++j)
            {
                TargetInfo targetInfo = null;
                TargetConfigEntry targetConfigEntry = packageLevels[j];
                // Names in preLevels that match no target created so far, such as later entries or
                // targets in later packages, are left out without any error.
                TargetInfo[] preLevels = this.allTargets.Where(x => targetConfigEntry.preLevels.Any(y => y == x.name)).ToArray();
                // An entry whose type matches no case adds a null target to both lists.
                switch (targetConfigEntry.GetTargetType())
                {
                    case TargetInfo.TargetType.LEVEL:
                        LevelTargetConfigEntry levelTargetConfig = (LevelTargetConfigEntry)targetConfigEntry;
                        int levelIndexInLevelPackage = levelIndices[0];
                        LevelTargetInfo levelTargetInfo = new LevelTargetInfo(packageInfo, levelIndexInLevelPackage, levelTargetConfig.name, preLevels, levelTargetConfig.pathName, levelTargetConfig.distanceBias, levelTargetConfig.lums, levelTargetConfig.energyCosts, levelTargetConfig.levelTrophies, levelTargetConfig.levelRewards);
                        ++levelIndices[0];
                        // Only level targets raise these events, so only levels feed statistics
                        // and tracking.
                        levelTargetInfo.FirstTimeDone += OnLevelFirstTimeDone;
                        levelTargetInfo.NewTrophiesUnlocked += OnLevelFirstTimeTrophiesCollected;
                        levelTargetInfo.ResetFromCheckpoint += OnLevelResetFromCheckpoint;
                        targetInfo = levelTargetInfo;
                        break;
                    case TargetInfo.TargetType.STORY:
                        StoryTargetConfigEntry storyTargetConfig = (StoryTargetConfigEntry)targetConfigEntry;
                        targetInfo = new StoryTargetInfo(packageInfo, storyTargetConfig.name, preLevels, storyTargetConfig.pathName, storyTargetConfig.distanceBias);
                        ++levelIndices[1];
                        break;
                    case TargetInfo.TargetType.BARRIER:
                        BarrierTargetConfigEntry barrierTargetConfig = (BarrierTargetConfigEntry)targetConfigEntry;
                        targetInfo = new BarrierTargetInfo(packageInfo, barrierTargetConfig.name, preLevels, barrierTargetConfig.pathName, barrierTargetConfig.distanceBias, barrierTargetConfig.trophyCost);
                        ++levelIndices[2];
                        break;
                    case TargetInfo.TargetType.REWARD:
                        RewardTargetConfigEntry rewardTargetConfig = (RewardTargetConfigEntry)targetConfigEntry;
                        int rewardIndexInLevelPackage = levelIndices[3];
                        targetInfo = new RewardTargetInfo(packageInfo, rewardIndexInLevelPackage, rewardTargetConfig.name, preLevels, rewardTargetConfig.pathName, rewardTargetConfig.distanceBias, rewardTargetConfig.reward);
                        ++levelIndices[3];
                        break;
                }
                targets.Add(targetInfo);
                this.allTargets.Add(targetInfo);
            }
            packageInfo.targets = targets;
            levelPackages.Add(packageInfo);
        }

        if (levelPackages.Count > 0)
        {
            // The first package is selected at load; a failure is only logged.
            SelectLevelPackage(levelPackages[0].name, () => Debug.LogError("Level Package not unlocked!"));
        }
    }

    private void OnLevelResetFromCheckpoint(EnergyBarrier energyBarrier)
    {
        if (energyBarrier == null)
        {
            return;
        }
        this.gameTracker.TrackCheckpointUsed(energyBarrier);
    }

    private void OnLevelFirstTimeDone(LevelTargetInfo level)
    {
        // highestSucceededLevel only grows, and only for main-path levels. For example, a first
        // win of index 5 after a highest of 7 leaves it at 7.
        if (level.isOnMainPath && level.index > statisticsProfile.highestSucceededLevel)
        {
            statisticsProfile.highestSucceededLevel = level.index;
        }
        this.gameTracker.TrackLevelFirstSuccess(level, this.characterManager.characters);
    }

    private void OnLevelFirstTimeTrophiesCollected(List<ATrophy> trophies)
    {
        for (int i = 0; i < trophies.Count; ++i)
        {
            this.gameTracker.TrackTrophyUnlocked(trophies[i]);
        }
    }

    public PackageInfo GetPackageInfo(string packageName)
    {
        // First throws InvalidOperationException when no package has that name, unlike
        // SelectLevelPackage, which logs and calls back.
        return this.levelPackages.First(x => x.name.Equals(packageName));
    }

    public void SelectLevelPackage(string packageName, Action onFailedToSelect = null)
    {
        // Guards against calls made before AwakeEx creates the list.
        if (this.levelPackages == null)
        {
            Debug.LogError("LevelPackageContainer not loaded!");
            if (onFailedToSelect != null)
            {
                onFailedToSelect();
            }
            return;
        }
        PackageInfo packageInfo = this.levelPackages.ToList().Find(x => x.name == packageName);
        if (packageInfo != null)
        {
            SelectedLevelPackage = packageInfo;
            return;
        }
        Debug.LogError("Package " + packageName + " not found!");
        if (onFailedToSelect != null)
        {
            onFailedToSelect();
        }
    }

    /// <summary>
    /// Asks each package in order and returns the first hit. Each package returns null for a target
    /// it does not contain.
    /// </summary>
    public TargetInfo GetFirstUnreadStoryOrBarrierAfterTarget(TargetInfo info)
    {
        for (int i = 0; i < this.levelPackages.Count; ++i)
        {
            TargetInfo targetInfo = this.levelPackages[i].GetFirstUnreadStoryOrBarrierAfterTarget(info);
            if (targetInfo != null)
            {
                return targetInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Marks the first target entries of allTargets done, across package boundaries and counting
    /// stories, barriers and rewards. For example, target 3 marks entries 0, 1 and 2; values past
    /// the list length stop at its end.
    /// </summary>
    private void UnlockAllTargetsUntil(int target)
    {
        for (int i = 0; i < target; ++i)
        {
            if (i >= allTargets.Count)
            {
                break;
            }
            TargetProfile.instance.SetTargetDone(allTargets[i]);
        }
    }
}
