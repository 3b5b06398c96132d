/*
 * Holds the player's energy in the profile's serialized energy record. AwakeEx fetches that record
 * once its base setup and the Profile and GameTracker services are ready. The current value
 * changes only through IncreaseEnergy and DecreaseEnergy, which store the new value, raise
 * EnergyOffset with the change actually applied, report it to the tracker and mark the profile
 * changed. The cap comes from maximumEnergy, built from configuration, collected packages and the
 * shop boost.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;
using UnityEngine;

/// <summary>
/// Contains all the methods and properties necessary for reading and writing of energy related stuff
/// </summary>
[ExecuteInEditMode]
public class EnergyProfile : SingletonInitializationBehaviour<EnergyProfile>
{
    [NonSerialized]
    SerializedEnergy serializedEnergy;

    GameTracker gameTracker;

    protected override IEnumerable AwakeEx()
    {
        // (1) wait until Awake itself is done
        // (2) wait until service is obtained
        var profile = default( Profile );
        // Both services must be resolved before serializedEnergy is assigned and the initial
        // energy is tracked, because the energy getter dereferences serializedEnergy.
        yield return WaitAll( base.AwakeEx(),
                              GetService( ref profile ),
                              GetService( ref gameTracker ) );

        // copy reference to get simplified access
        serializedEnergy = profile.serializedProfile.serializedEnergy;

        // track initial energy
        this.gameTracker.TrackInitialEnergy( this.energy );
    }

    public event Profile.OffsetHandler EnergyOffset;

    /// <summary>
    /// Counts the collected +1 packages and reads as 0 if nothing is stored; each write marks the
    /// profile changed.
    /// </summary>
    private int collectedMaxEnergyPlus1Packages
    {
        get
        {
            var result = 0;
            serializedEnergy.collectedMaxEnergyPlus1Packages.Get( ref result );
            return result;
        }
        set
        {
            serializedEnergy.collectedMaxEnergyPlus1Packages.Set( value );
            SetChanged( );
        }
    }

    [CheatGuiDisplayable( true, true )]
    public int energy
    {
        get
        {
            int value = 0;
            if( serializedEnergy.energy.Get( ref value ) )
            {
                return value;
            }
            else
            {
                return 0;
            }
        }
    }

    [CheatGuiDisplayable( true, true )]
    public int maximumEnergy
    {
        get
        {
            // Example: a base of 10, 2 collected packages and a bought boost worth 5 give 17;
            // without the boost the last term adds 0.
            return Configuration.instance.maximumBaseEnergy
                   + this.collectedMaxEnergyPlus1Packages
                   + ( !this.maxEnergyBonusShopPackageBought ? 0 : Configuration.instance.energyShopBoostPackageValue );
        }
    }

    public void MaxEnergyPlus1PackageCollected()
    {
        this.collectedMaxEnergyPlus1Packages += 1;
    }

    public bool maxEnergyBonusShopPackageBought
    {
        get
        {
            var result = false;
            serializedEnergy.maxEnergyBonusShopPackageBought.Get( ref result );
            return result;
        }

        set
        {
            serializedEnergy.maxEnergyBonusShopPackageBought.Set( value );
        }
    }

    [CheatGuiDisplayable( true, true )]
    public DateTime energyTimestamp
    {
        get
        {
            // The setter converts to UTC before ToBinary, so the value read back has UTC kind.
            return DateTime.FromBinary( serializedEnergy.energyTimestamp );
        }
        set
        {
            serializedEnergy.energyTimestamp = value.ToUniversalTime( ).ToBinary( );
            SetChanged( );
        }
    }

    public void IncreaseEnergy( int amount, bool clampToMax, GameTracker.ResourceLocation resourceLocation )
    {
        if( amount == 0 )
        {
            return;
        }

        if( amount < 0 )
        {
            throw new ArgumentException( );
        }

        int originalEnergy = this.energy;
        // With clamping, energy 8, maximum 10 and amount 5 give 10, a real change of 2; without
        // clamping the result is 13.
        int energy = !clampToMax ? this.energy + amount : Mathf.Min( this.energy + amount,
                                                                     this.maximumEnergy );

        // When clamping leaves the value no higher, for example when energy is already at or above
        // the maximum, nothing is stored, raised or tracked.
        if( energy <= originalEnergy )
        {
            return;
        }

        serializedEnergy.energy.Set( energy );

        int realChange = energy - originalEnergy;
        if( EnergyOffset != null )
        {
            EnergyOffset( realChange );
        }

        this.gameTracker.TrackResourceReceived( GameTracker.ResourceType.Energy,
                                                realChange,
                                                resourceLocation );

        SetChanged( );
    }

    /// <summary>
    /// Call this method for decreasing the player energy
    /// </summary>
    /// <param name="amount">The amount.</param>
    public bool DecreaseEnergy( int amount, bool forceDecrease, GameTracker.ResourceLocation resourceLocation )
    {
        // Spending more than the current energy fails, unless forceDecrease takes it down to zero.
        if( amount > this.energy && !forceDecrease )
        {
            return false;
        }

        if( amount == 0 )
        {
            return false;
        }

        if( amount < 0 )
        {
            throw new ArgumentException( );
        }

        // Repeats the shortfall test as a difference; with forceDecrease the spend goes ahead and
        // is floored at zero below.
        if( this.energy - amount < 0 && !forceDecrease )
        {
            return false;
        }

        // Spending from a pool at or above the maximum resets energyTimestamp to the current UTC
        // time; below the maximum the existing timestamp is kept.
        if( this.energy >= maximumEnergy )
        {
            energyTimestamp = DateTime.UtcNow;
        }

        int originalEnergy = this.energy;
        // Example: energy 3, amount 5, forced, gives 0; realChange is -3, EnergyOffset receives -3
        // and the tracker is given 3 as spent.
        int energy = Mathf.Max( originalEnergy - amount, 0 );
        serializedEnergy.energy.Set( energy );

        int realChange = energy - originalEnergy;
        if( EnergyOffset != null )
        {
            EnergyOffset( realChange );
        }

        this.gameTracker.TrackResourceSpent( GameTracker.ResourceType.Energy,
                                             Mathf.Abs( realChange ),
                                             resourceLocation );

        SetChanged( );

        return true;
    }
}
