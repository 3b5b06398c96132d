/*
 * Counts collected minigame rewards in the profile's serialized dictionary keyed by reward id,
 * resolving the Profile service in AwakeEx before any lookup can run.
 */
using System.Collections;
using System.Linq;
using TordeRel;

/// <summary>
/// Serializes everything related to the minigame.
/// </summary>
public class MiniGameProfile : SingletonInitializationBehaviour<MiniGameProfile>
{
    protected override IEnumerable AwakeEx()
    {
        // (1) wait until Awake itself is done
        // (2) wait until service is obtained

        yield return WaitAll( base.AwakeEx(),
                              GetService( ref profile ) );
    }

    Profile profile;

    public int GetRewardCollectedCount( string reward )
    {
        if(HasRewardCollected( reward ))
        {
            return profile.serializedProfile.serializedMiniGame.collectedRewards[ reward ];
        }
        else
        {
            return 0;
        }
    }

    public int GetPlayCount()
    {
        // Each collection adds one to a count, so the sum of all counts is the number of
        // collections; an empty dictionary gives 0.
        return profile.serializedProfile.serializedMiniGame.collectedRewards.Values.Sum();
    }

    bool HasRewardCollected( string reward )
    {
        return profile.serializedProfile.serializedMiniGame.collectedRewards.ContainsKey( reward );
    }

    public void CollectReward( Reward reward )
    {
        // The first collection of an id adds it with a count of 1, later ones increment it, and
        // both paths mark the profile changed.
        if( HasRewardCollected( reward.rewardId ) )
        {
            profile.serializedProfile.serializedMiniGame.collectedRewards[ reward.rewardId ] += 1;
        }
        else
        {
            profile.serializedProfile.serializedMiniGame.collectedRewards.Add( reward.rewardId, 1 );
        }

        SetChanged( );
    }
}
