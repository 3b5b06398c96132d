/*
 * Exposes the sound volumes and the notification setting stored in the profile's serialized
 * options record, which AwakeEx fetches after its base setup and the Profile service are ready.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;

public class OptionsProfile : SingletonInitializationBehaviour<OptionsProfile>
{
    [NonSerialized]
    SerializedOptions serializedOptions;

    protected override IEnumerable AwakeEx()
    {
        // (1) wait until Awake itself is done
        // (2) wait until service is obtained
        var profile = default( Profile );
        yield return WaitAll( base.AwakeEx(),
                              GetService( ref profile ) );

        // copy reference to get simplified access
        serializedOptions = profile.serializedProfile.serializedOptions;
    }

    [CheatGuiDisplayable( true, true )]
    public float effectVolume
    {
        // Getters return the stored fields directly, with no default or range handling; each
        // setter writes its field and then marks the profile changed.
        get
        {
            return serializedOptions.effectVolume;
        }
        set
        {
            serializedOptions.effectVolume = value;
            SetChanged( );
        }
    }

    [CheatGuiDisplayable( true, true )]
    public float musicVolume
    {
        get
        {
            return serializedOptions.musicVolume;
        }
        set
        {
            serializedOptions.musicVolume = value;
            SetChanged( );
        }
    }

    [CheatGuiDisplayable( true, true )]
    public bool showNotifications
    {
        get
        {
            return serializedOptions.showNotifications;
        }
        set
        {
            serializedOptions.showNotifications = value;
            SetChanged( );
        }
    }
}
