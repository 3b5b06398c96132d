/*
 * Stores the player's key count in the profile's serialized resources record, which AwakeEx
 * fetches after its base setup and the Profile and GameTracker services. IncreaseKeys and
 * DecreaseKeys check the amount, write the new count, raise KeysOffset, report to the tracker and
 * mark the profile changed. AwakeEx also subscribes to currency grants from ServiceCodeHandler and
 * adds matching amounts through the keys setter. DrawValueButtons adds key adjustment buttons to
 * the cheat GUI.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;
using TordeRel.UnlockCode;
using UnityEngine;
using Cursor = TordeRel.CheatGui.Cursor;

public class KeysProfile : SingletonInitializationBehaviour<KeysProfile>
{
    /// <summary>
    /// Currency id compared against the first argument passed to CurrencyGiven.
    /// </summary>
    const int KeysCurrency = 1;

    [NonSerialized]
    SerializedResources serializedResources;

    GameTracker gameTracker;

    protected override IEnumerable AwakeEx()
    {
        // (1) wait until Awake itself is done
        // (2) wait until service is obtained
        var profile = default( Profile );
        yield return WaitAll( base.AwakeEx(),
                              GetService( ref profile ),
                              GetService( ref gameTracker ) );

        // copy reference to get simplified access
        serializedResources = profile.serializedProfile.serializedResources;

        // This handler writes through the private setter only, so it does not raise KeysOffset,
        // report to the tracker or call SetChanged.
        ServiceCodeHandler.CurrencyGiven += ( currency, amount ) =>
        {
            if( currency == KeysCurrency )
            {
                keys += amount;
            }
        };
    }

    public event Profile.OffsetHandler KeysOffset;

    [CheatGuiDisplayable( true, true )]
    public int keys
    {
        get
        {
            int value = 0;
            if( serializedResources.keys.Get( ref value ) )
            {
                return value;
            }
            else
            {
                return 0;
            }
        }
        private set
        {
            serializedResources.keys.Set( value );
        }
    }

    public void IncreaseKeys( int amount, GameTracker.ResourceLocation resourceLocation )
    {
        if( amount == 0 )
        {
            return;
        }

        if( amount < 0 )
        {
            throw new ArgumentException( );
        }

        keys += amount;

        if( KeysOffset != null )
        {
            KeysOffset( amount );
        }

        this.gameTracker.TrackResourceReceived( GameTracker.ResourceType.Keys,
                                                amount,
                                                resourceLocation );

        SetChanged( );
    }

    public void DecreaseKeys( int amount, GameTracker.ResourceLocation resourceLocation )
    {
        // Asking for more keys than are held throws before the zero and sign checks, so
        // DecreaseKeys(5) with 3 keys throws InvalidOperationException.
        if( amount > this.keys )
        {
            throw new InvalidOperationException( );
        }

        if( amount == 0 )
        {
            return;
        }

        if( amount < 0 )
        {
            throw new ArgumentException( );
        }

        int originalKeys = this.keys;
        // Because of the check above, the floor at zero never takes effect, so realChange always
        // equals -amount.
        int keys = Mathf.Max( originalKeys - amount, 0 );
        this.keys = keys;

        int realChange = keys - originalKeys;
        if( KeysOffset != null )
        {
            KeysOffset( realChange );
        }

        this.gameTracker.TrackResourceSpent( GameTracker.ResourceType.Keys,
                                             Mathf.Abs( realChange ),
                                             resourceLocation );

        SetChanged( );
    }

    [CheatGuiCustomContent]
    private Cursor DrawValueButtons( Cursor cursor, bool isRenderPass )
    {
        int[] decrementArray = { 1, 10, 100 };
        // Each of the three amounts gets one row split into a minus half and a plus half. Space is
        // allocated on every pass so the layout matches, but buttons are drawn and handled only on
        // the render pass.
        for( int i = 0; i < decrementArray.Length; i++ )
        {
            Rect r = cursor.Allocate( CheatGui.buttonHeight );
            r.width /= 2;
            if( isRenderPass )
            {
                int buttonAmount = decrementArray[ i ];
                string buttonName = buttonAmount.ToString( );

                if( GUI.Button( r,
                                "-" + buttonName,
                                CheatGui.buttonStyle ) )
                {
                    // The request is capped at the current count so DecreaseKeys does not throw
                    // here; with 4 keys, the -10 button removes 4.
                    DecreaseKeys( Mathf.Min( buttonAmount,
                                             keys ),
                                  GameTracker.ResourceLocation.CheatGuiSink );
                }

                r.x += r.width;
                if( GUI.Button( r,
                                "+" + buttonName,
                                CheatGui.buttonStyle ) )
                {
                    IncreaseKeys( buttonAmount,
                                  GameTracker.ResourceLocation.CheatGuiSource );
                }
            }
        }

        return cursor;
    }
}
