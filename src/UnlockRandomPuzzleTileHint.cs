/*
 * Spends premium currency to unlock a random hint in the bound puzzle. It charges the configured
 * hint cost, counts the use in statistics and tracks it with the puzzle ID.
 */
using TordeRel;
using System.Collections;
using System.Linq;

public class UnlockRandomPuzzleTileHint : CSButton
{
    IBinding<PuzzleTreasure> puzzleBinding;
    PremiumProfile coinProfile;
    OtherCostConfiguration hintCost;
    StatisticsProfile statisticsProfile;
    GameTracker gameTracker;
    LayerManager layerManager;

    protected override IEnumerable AwakeEx()
    {
        Configuration configuration = null;
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
            GetService(ref puzzleBinding),
            GetService(ref coinProfile),
            GetService(ref configuration),
            GetService(ref statisticsProfile),
            GetService(ref gameTracker),
            GetService(ref layerManager));

        // First throws if no entry matches the hint cost name, so the configuration must contain
        // that entry.
        hintCost = configuration.otherCostConfigurations.First(c => c.id == Configuration.hintCostName);
    }

    protected override void OnClicked()
    {
        if(puzzleBinding.Data != null)
        {
            // Nothing is charged when no puzzle is bound or the puzzle has no locked hints left.
            if (puzzleBinding.Data.LockedHintsAvailable())
            {
                coinProfile.DecreasePremium(hintCost.cost, GameTracker.ResourceLocation.PuzzleHint);
                puzzleBinding.Data.UnlockRandomHint();
                statisticsProfile.totalTimesPremiumUsedForPuzzleHints += 1;
                gameTracker.TrackUsePremiumForPuzzleHints(puzzleBinding.Data.puzzleId);
            }
        }
    }
}
