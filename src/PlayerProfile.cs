/*
 * Keeps the player's level and the experience collected within it in the profile's serialized
 * level record, which AwakeEx fetches after its base setup and the Profile service are ready.
 */
using System;
using System.Collections;
using TordeRel;
using System.Runtime.CompilerServices;

internal class PlayerProfile : SingletonInitializationBehaviour<PlayerProfile>
{
    [NonSerialized]
    SerializedPlayerLevel serializedPlayerLevel;

    public static event Action OnPlayerLevelChanged;

    protected override IEnumerable AwakeEx()
    {
        // (1) wait until Awake itself is done
        // (2) wait until service is obtained
        var profile = default( Profile );
        yield return WaitAll( base.AwakeEx(),
                              GetService( ref profile ) );

        // copy reference to get simplified access
        serializedPlayerLevel = profile.serializedProfile.serializedPlayerLevel;
    }

    #region Player Level

    public int CollectedExperienceThisLevel
    {
        get
        {
            // Both getters start from 0, which is returned if Get does not write the local.
            int value = 0;
            serializedPlayerLevel.collectedExpInLevel.Get( ref value );
            return value;
        }
        set
        {
            serializedPlayerLevel.collectedExpInLevel.Set( value );
            SetChanged( );
        }
    }

    public int PlayerLevel
    {
        get
        {
            int value = 0;
            serializedPlayerLevel.playerLevel.Get( ref value );
            return value;
        }
        set
        {
            // The new level is stored before the static OnPlayerLevelChanged fires, so handlers
            // that read PlayerLevel see it; the event is shared by all instances and fires even
            // when the value is unchanged.
            serializedPlayerLevel.playerLevel.Set( value );


            if( OnPlayerLevelChanged != null )
            {
                OnPlayerLevelChanged( );
            }

            SetChanged( );
        }
    }

    #endregion Player Level
}
