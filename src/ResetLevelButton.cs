/*
 * Resets the level when clicked: normally, as a quick reset, or from a checkpoint, as picked by
 * the two inspector flags. A checkpoint reset is free when the unlimited checkpoints package was
 * bought. Otherwise it charges premium currency at the configured checkpoint cost, then resets,
 * updates statistics and tracks the spend.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ResetLevelButton : CSButton
{
    private LevelStateManager levelStateManager;
    private PremiumProfile coinProfile;
    private GameTracker gameTracker;
    private StatisticsProfile statisticsProfile;
    private LayerManager layerManager;
    private Profile profile;
    private OtherCostConfiguration checkpointCosts;
    public bool fromCheckpoint = false;
    public bool quickReset = false;
    protected override IEnumerable AwakeEx()
    {
        Configuration configuration = null;
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref levelStateManager),
            GetService(ref coinProfile),
            GetService(ref statisticsProfile),
            GetService(ref gameTracker),
            GetService(ref layerManager),
            GetService(ref configuration),
            GetService(ref profile));

        // First throws if no configured cost has the checkpoint cost id, so the configuration must
        // contain that entry.
        checkpointCosts = configuration.otherCostConfigurations.First(c => c.id == Configuration.checkpointCostName);
    }
    protected override void OnClicked()
    {
        if (fromCheckpoint)
        {
            if (profile.unlimitedCheckpointsShopPackageBought)
            {
                levelStateManager.ResetLevelAndSetToDelay(LevelStateManager.LevelResetModeEnum.FromCheckpoint);
                statisticsProfile.totalTimesCheckpointUsed++;
            }
            else
            {
                // Premium is deducted before the reset starts; both checkpoint paths count the
                // use, but only this one counts premium spent.
                coinProfile.DecreasePremium(checkpointCosts.cost, GameTracker.ResourceLocation.CheckpointUse);
                levelStateManager.ResetLevelAndSetToDelay(LevelStateManager.LevelResetModeEnum.FromCheckpoint);
                statisticsProfile.totalTimesPremiumUsedForCheckpoints++;
                statisticsProfile.totalTimesCheckpointUsed++;
                gameTracker.TrackUsePremiumForCheckpoints();
            }
        }
        else
        {
            // quickReset only matters here; when fromCheckpoint is set, it is ignored.
            levelStateManager.ResetLevelAndSetToDelay(quickReset ? LevelStateManager.LevelResetModeEnum.QuickReset : LevelStateManager.LevelResetModeEnum.Normal);
        }
    }
}
