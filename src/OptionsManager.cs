/*
 * Holds the player's audio volumes and notification choice, stored in OptionsProfile. Each
 * property reads and writes the profile, and a setter calls SetChanged only when the value really
 * differs. At initialization, the stored music and effect volumes are pushed to every audio
 * category listed for each.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class OptionsManager : SingletonInitializationBehaviour<OptionsManager>
{
    private OptionsProfile optionsProfile;

    /// <summary>
    /// These category arrays are set in the inspector and handed to the VolumeSlider subclasses to
    /// scope their volume.
    /// </summary>
    [SerializeField]
    public string[] musicCategories;

    [SerializeField]
    public string[] effectCategories;

    //---------------------------------------------------------------------------
    // PROPERTIES
    //---------------------------------------------------------------------------
    public float effectVolume
    {
        get
        {
            return this.optionsProfile.effectVolume;
        }
        set
        {
            // An equal value skips both the write and SetChanged, so re-applying the current
            // value, as a slider does when it is synchronised from here, signals nothing.
            if(this.optionsProfile.effectVolume != value)
            {
                this.optionsProfile.effectVolume = value;
                this.SetChanged();
            }
        }
    }

    public float musicVolume
    {
        get
        {
            return this.optionsProfile.musicVolume;
        }
        set
        {
            if(this.optionsProfile.musicVolume != value)
            {
                this.optionsProfile.musicVolume = value;
                this.SetChanged();
            }
        }
    }

    public bool showNotifications
    {
        get
        {
            return this.optionsProfile.showNotifications;
        }
        set
        {
            if(this.optionsProfile.showNotifications != value)
            {
                this.optionsProfile.showNotifications = value;
                this.SetChanged();
            }
        }
    }

    //---------------------------------------------------------------------------
    // INIT
    //---------------------------------------------------------------------------
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),  GetService(ref this.optionsProfile));
        
        // This runs only after the profile service is obtained, because the volumes are read from
        // it.
        foreach (string category in this.musicCategories)
        {
            AudioController.SetCategoryVolume(category, this.musicVolume);
        }

        foreach (string category in this.effectCategories)
        {
            AudioController.SetCategoryVolume(category, this.effectVolume);
        }
    }
}
