/*
 * Owns the SerializedProfile that the other profile components read and write, and saves it as
 * bytes through ProfileStorage. AwakeEx waits for configuration and cloud storage services plus a
 * cloud sync. It then loads either the bytes left in profileToLoadOnRestart or the stored profile,
 * and creates one from configuration defaults when none exists or deserializing fails. The same
 * load runs again whenever the cloud storage instantiator begins player profile initialization.
 * Write serializes the whole SerializedProfile and is called on application quit and pause.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Runtime.CompilerServices;
using TordeRel;
using TordeRel.CheatGui;
using TordeRel.CloudStorage;
using System.Collections.Generic;

[UnityEngine.ExecuteInEditMode]
public class Profile : SingletonInitializationBehaviour<Profile>
{
    [System.NonSerialized]
    public SerializedProfile serializedProfile;
    Configuration configuration;

    public delegate void OffsetHandler(int delta);

    /// <summary>
    /// Bytes placed here are loaded instead of stored data on the next AwakeEx and then cleared, so
    /// they are used only once.
    /// </summary>
    public static byte[] profileToLoadOnRestart = null;

    [CheatGuiDisplayable(true, true)]
    public bool premiumUpgradePurchased
    {
        get { return _premiumUpgradePurchased; }
        set
        {
            if (value != _premiumUpgradePurchased)
            {
                _premiumUpgradePurchased = value;
            }
            // SetChanged runs even when the value is unchanged; the flag lives in this field, not
            // in serializedProfile, so Write does not save it.
            SetChanged();
        }
    }

    private bool _premiumUpgradePurchased;

    public event System.Action PremiumVersionUnlocked;
    public event System.Action PirateDetected;

    [CheatGuiDisplayable(true, true)]
    public bool pirate {
        get {
            bool result = false;
            serializedProfile.pirate.Get(out result);
            return result;
        } set {
            // PirateDetected fires only on an actual change; unlike the other setters this one
            // does not call SetChanged.
            if (value != pirate) {
                serializedProfile.pirate.Set(value);
                if (PirateDetected != null) {
                    PirateDetected();
                }
            }
        }
    }

    [CheatGuiDisplayable(true, true)]
    public bool unlimitedCheckpointsShopPackageBought {
        get {
            bool result = false;
            serializedProfile.unlimitedCheckpointsShopPackageBought.Get(out result);
            return result;
        } set {
            serializedProfile.unlimitedCheckpointsShopPackageBought.Set(value);
            SetChanged();
        }
    }

    [CheatGuiInvokable(true, true)]
    public void ToggleUnlimitedCheckPoint() {
        unlimitedCheckpointsShopPackageBought = !unlimitedCheckpointsShopPackageBought;
    }

    public  StatisticsProfile statistics { get; private set; }
    public  bool              initialized { get; private set; }
    public Dictionary<string, long> lastRewardedVideoWatchTimeTicks { get { return serializedProfile.lastRewardedVideoWatchTimeTicks; } }

    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out configuration),
            GetService<CloudStorageInstantiator>( out var cloudStorageInstantiator ),
            GetService( out CloudStorage cloudStorage )
        );

        // Profile data is read only after this sync wait, since ProfileStorage may read through
        // the same cloud storage.
        yield return InitializationBehaviour.WaitForServiceSync(cloudStorage);

        if(profileToLoadOnRestart != null)
        {
            Load(profileToLoadOnRestart);
            profileToLoadOnRestart = null;
        }
        else
        {
            LoadOrCreateSerializedProfile();
        }
        cloudStorageInstantiator.PlayerProfileInitializationBegan += LoadOrCreateSerializedProfile;
        // Set last: Write returns early until initialized is true, so the Write calls made while
        // AwakeEx first loads or creates a profile do not save, while later reloads through
        // PlayerProfileInitializationBegan do.
        initialized = true;       
    }

    void OnStatisticsChanged(IDependencyObject statistics) {
        this.SetChanged();
    }

    void LoadOrCreateSerializedProfile() {
        if(ProfileStorage.DoesProfileExist()) {
            byte[] serializedProfileData = ProfileStorage.Read();
            Load( serializedProfileData );
        }
        else {
            Debug.Log("No profile exists. Creating new profile.");

            serializedProfile = CreateInitialProfile();
            Write();
        }
    }

    void Load( byte[] bytes )
    {
        // Only the three failing statuses are handled; any other status, including Success, keeps
        // whatever Deserialize put into serializedProfile.
        switch( ProfileSerializer.Deserialize( bytes, out serializedProfile ) )
        {
        case ProfileSerializer.DeSerializationStatus.Exception:
        case ProfileSerializer.DeSerializationStatus.StreamNotAvailable:
            Debug.LogError("Deserializing persistent profile failed! Creating new Profile.");
            serializedProfile = CreateInitialProfile();
            Write();
            break;
        case ProfileSerializer.DeSerializationStatus.HeaderMismatch:
            Debug.Log("Profile Header Version is no longer allowed! Creating new Profile.");
            serializedProfile = CreateInitialProfile();
            Write();
            break;
        }
    }

    SerializedProfile CreateInitialProfile() {
        var serializedProfile = new SerializedProfile();

        // Needs configuration, which AwakeEx resolves before any load or create.
        serializedProfile.serializedResources.premium1.Set(configuration.initialPremium);
        serializedProfile.serializedEnergy.energy.Set(configuration.initialEnergy);

        return serializedProfile;
    }

    public void Write() {
        if( initialized == false )
            return;

        byte[] data;
        if( ProfileSerializer.Serialize( serializedProfile, out data ) == ProfileSerializer.DeSerializationStatus.Success )
            ProfileStorage.Write( data );
        else
            Debug.LogError("Error Serializing Profile!");
    }

    /// <summary>
    /// Saving on quit and pause goes through Write, so nothing is saved before initialization
    /// finishes.
    /// </summary>
    void OnApplicationQuit() {
        Write();
    }

    void OnApplicationPause() {
        Write();
    }
}
