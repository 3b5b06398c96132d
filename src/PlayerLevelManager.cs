/*
 * Tracks player level progress in PlayerProfile against the configured level list. Levels count
 * from 1, and level N uses definition N-1 for its jelly requirement and its reward. A level past
 * the end of the list is max level. AddJellies carries any overflow across several level-ups in
 * one call.
 */
using System.Collections;
using System;
using TordeRel;

public class PlayerLevelManager : SingletonInitializationBehaviour<PlayerLevelManager>
{
    private PlayerProfile playerProfile;
    private Configuration configuration;

    public event Action<int> OnJelliesGathered;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),  GetService(ref this.playerProfile),  GetService(ref this.configuration));
    }
    
	public int GetPlayerLevel ()
    {
        return this.playerProfile.PlayerLevel;
    }

    public bool IsMaxLevel ()
    {
        // With 3 definitions, levels 1 to 3 can progress and level 4 is max.
        return GetPlayerLevel() - 1 >= this.configuration.playerLevelDefinitions.Count;
    }
    
    public int GetCollectedJelliesThisLevel ()
    {
        return this.playerProfile.CollectedExperienceThisLevel;
    }
    
    public int GetMaxNeededJelliesForNextLevel ()
    {
        // At max level this returns -1, meaning there is no further requirement.
        return !IsMaxLevel() ? this.configuration.playerLevelDefinitions[GetPlayerLevel() - 1].jellies : -1;
    }

    [TordeRel.CheatGui.CheatGuiInvokable(true, true)]
    public void AddJellies (int cnt)
    {

        // Listeners hear the full amount before it is applied, even at max level.
        if (this.OnJelliesGathered != null)
            this.OnJelliesGathered(cnt);

        int remainder = cnt;

        while (remainder > 0 && !IsMaxLevel())
        {
            // Example: level 1 needs 10 and has 8 collected. Adding 5 gives 13, so level 1's
            // reward is granted, tagged with the new level 2, and the next pass adds the remaining
            // 3 to level 2. Jellies left over when max level is reached are dropped.
            this.playerProfile.CollectedExperienceThisLevel += remainder;
            if (this.playerProfile.CollectedExperienceThisLevel >= GetMaxNeededJelliesForNextLevel())
            {
                remainder = this.playerProfile.CollectedExperienceThisLevel - GetMaxNeededJelliesForNextLevel();

                string reward = this.configuration.playerLevelDefinitions[GetPlayerLevel() - 1].reward;
                if (!string.IsNullOrEmpty(reward))
                {
                    Reward r = new Reward(reward);
                    r.additionalData.Add(this.playerProfile.PlayerLevel + 1);
                    r.Collect(RewardManager.RewardContainerType.LevelUp, GameTracker.ResourceLocation.LevelUp, SerializedUngatheredReward.CollectionRequirementType.MENU_OPEN, false);
                }

                this.playerProfile.PlayerLevel++;
                this.playerProfile.CollectedExperienceThisLevel = 0;
            }
            else break;
        }

        SetChanged();
    }
}
