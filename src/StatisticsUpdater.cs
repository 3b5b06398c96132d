/*
 * Adds every jelly amount reported by the player level manager to the profile's allJellies total.
 * It subscribes once services are resolved in awake and unsubscribes on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class StatisticsUpdater : InitializationBehaviour
{
    private PlayerLevelManager playerManager;
    private StatisticsProfile statisticsProfile;
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref statisticsProfile),
            GetService(ref playerManager));

        playerManager.OnJelliesGathered += OnJelliesGathered;
    }

    private void OnJelliesGathered(int jellies)
    {
        statisticsProfile.allJellies += jellies;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        playerManager.OnJelliesGathered -= OnJelliesGathered;
    }
}
