/*
 * Picks and grants mini-game rewards. CollectRandomReward takes the fixed reward for the next play
 * count if there is one; otherwise it draws from the configured probability list and re-draws any
 * entry whose cap is reached. It then collects the reward, silently for small amounts, and records
 * it in the mini-game profile. The profile's collected and play counts drive both the caps and the
 * statistics lines that the trailing properties expose per reward id.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class MiniGameManager : SingletonInitializationBehaviour<MiniGameManager>
{
    private Configuration configuration;
    private MiniGameProfile miniGameProfile;

    public bool showMinigameScreenOnNextMainMenuSceneLoad = false;
    
    // play counts which will always get the reward
    public Dictionary<int, string> fixedRewards = new Dictionary<int, string>
        {
            {3, "PT_5_3"} // key - 3
        };
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),  GetService(ref configuration),  GetService(ref miniGameProfile));
    }

    public Reward CollectRandomReward() 
    {
        // The reward is collected before the profile records it, so its new count only affects
        // caps from the next draw on.
        Reward reward = new Reward(GetReward());
        
        reward.Collect(RewardManager.RewardContainerType.Minigame, GameTracker.ResourceLocation.MinigameReward, SerializedUngatheredReward.CollectionRequirementType.NONE, this.ShouldRewardBeSilent(reward));
        miniGameProfile.CollectReward(reward);
        return reward;
    }

    private string GetReward() 
    {
        string rewardString = string.Empty;
        // The key is one more than the recorded play count. With 2 plays recorded the lookup uses
        // 3 and yields "PT_5_3". A missing key leaves rewardString null, which falls through to
        // the random draw.
        this.fixedRewards.TryGetValue(this.TimesPlayed + 1, out rewardString);

        if(string.IsNullOrEmpty(rewardString)) 
        {
            return this.GetRandomReward();
        }

        return rewardString;
    }

    private string GetRandomReward() {
        MiniGameRewardDefinition element = null;
        
        do {
            // Each pass draws a fresh entry, and an entry is kept only once MayGatherElement
            // accepts it, so a capped reward is re-drawn instead of granted.
            element = this.configuration.miniGameRewardProbabilityList.GetRandomElement();
        } while(!this.MayGatherElement(element));

        return element.reward;
    }

    private bool MayGatherElement (MiniGameRewardDefinition element) 
    {
        // A maxCount of 0 means no cap. Otherwise the reward qualifies while its collected count
        // is below the cap, so maxCount 2 with 2 already collected is rejected.
        return element.maxCount == 0 || this.miniGameProfile.GetRewardCollectedCount(element.reward) < element.maxCount;
    }

    private string GetProbString (string rewardId) {
        // Joins the collected count, the configured normalized probability and the observed rate
        // (collected divided by play count, or 0 before any play), with both numbers passed
        // through roundTo2. Find matches on data.reward, so the id has to be in the list.
        return "got: " + this.miniGameProfile.GetRewardCollectedCount(rewardId) + "\t prob: " + this.roundTo2(this.configuration.miniGameRewardProbabilityList.Find(x => x.data.reward.Equals(rewardId)).normalizedProbability) + "%\t actual: " + this.roundTo2(this.miniGameProfile.GetPlayCount() == 0 ? 0f : (float)this.miniGameProfile.GetRewardCollectedCount(rewardId) / this.miniGameProfile.GetPlayCount()) + "%";
    }

    private double roundTo2 (double percent) {
        // Scales by 10000, truncates to int and divides by 100, which cuts a fraction to a percent
        // with two decimals instead of rounding it: 0.12345 becomes 1234 and then 12.34.
        percent *= 10000;
        int tempInt = (int)percent;

        return tempInt/100f;
    }

    private bool ShouldRewardBeSilent(Reward reward)
    {
        // Grants below a per-type threshold are silent. For example, 10 premium is silent while 15
        // is not, and a type with no case is never silent.
        switch(reward.GetRewardType())
        {
            case Reward.RewardType.Premium: return (reward.config as PremiumRewardConfigEntry).amount < 15;
            case Reward.RewardType.Key: return (reward.config as KeyRewardConfigEntry).amount < 3;
            case Reward.RewardType.Energy: return (reward.config as EnergyRewardConfigEntry).amount < 5;
            case Reward.RewardType.Jellies: return (reward.config as JelliesRewardConfigEntry).amount < 100;
            default: return false;
        }
    }

// Cheat GUI
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public int TimesPlayed 
    {
        // This count is also the basis of the fixed-reward lookup in GetReward.
        get { return this.miniGameProfile.GetPlayCount(); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Jellies5Gathered
    {
        // Each of these properties formats the statistics line for one reward id through
        // GetProbString.
        get { return this.GetProbString("JELLIES_5"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Jellies10Gathered
    {
        get { return this.GetProbString("JELLIES_10"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Jellies20Gathered
    {
        get { return this.GetProbString("JELLIES_20"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Jellies50Gathered
    {
        get { return this.GetProbString("JELLIES_50"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Jellies100Gathered
    {
        get { return this.GetProbString("JELLIES_100"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Premium1Gathered
    {
        get { return this.GetProbString("PREMIUM_1"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Premium2Gathered
    {
        get { return this.GetProbString("PREMIUM_2"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Premium5Gathered
    {
        get { return this.GetProbString("PREMIUM_5"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Premium15Gathered
    {
        get { return this.GetProbString("PREMIUM_15"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Key1Gathered
    {
        get { return this.GetProbString("KEY_1"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Key3Gathered
    {
        get { return this.GetProbString("KEY_3"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string MenergyGathered
    {
        get { return this.GetProbString("MENERGY"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Energy1Gathered
    {
        get { return this.GetProbString("ENERGY_1"); }
    }

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string Energy2Gathered
    {
        get { return this.GetProbString("ENERGY_2"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string PT_5_1Gathered
    {
        get { return this.GetProbString("PT_5_1"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string PT_5_2Gathered
    {
        get { return this.GetProbString("PT_5_2"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string PT_5_3Gathered
    {
        get { return this.GetProbString("PT_5_3"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string PT_5_4Gathered
    {
        get { return this.GetProbString("PT_5_4"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string PT_5_5Gathered
    {
        get { return this.GetProbString("PT_5_5"); }
    }
    
    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public string PT_5_6Gathered
    {
        get { return this.GetProbString("PT_5_6"); }
    }
}
