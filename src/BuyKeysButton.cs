/*
 * Button that trades premium currency for keys. On click it spends the configured premium cost,
 * grants the configured key amount, counts the purchase in statistics and reports it to the game
 * tracker. Every service used in OnClicked is resolved in AwakeEx, so clicks depend on that setup
 * having completed.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using TordeRel;

 

public class BuyKeysButton : CSButton {

 

    PremiumProfile premiumProfile;

    KeysProfile keysProfile;

    Configuration configuration;

    LayerManager layerManager;

    StatisticsProfile statisticsProfile;

    GameTracker gameTracker;

 

    protected override IEnumerable AwakeEx () {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (),

                                                      GetService (out premiumProfile),

                                                      GetService (out keysProfile),

                                                      GetService (out configuration),

                                                      GetService (out layerManager),

                                                      GetService (out gameTracker),

                                                      GetService (out statisticsProfile));

    }

 

    protected override void OnClicked ()

    {

        // Premium is taken before keys are added, and both changes are tagged with the KeysStore
        // resource location; with buyKeysCosts 20 and buyKeysAmount 5, one click removes 20
        // premium and adds 5 keys.
        premiumProfile.DecreasePremium (configuration.buyKeysCosts, GameTracker.ResourceLocation.KeysStore);

        keysProfile.IncreaseKeys (configuration.buyKeysAmount, GameTracker.ResourceLocation.KeysStore);

        statisticsProfile.totalTimesPremiumUsedForKeys++;

        gameTracker.TrackUsePremiumForKeys ();

    }

}
