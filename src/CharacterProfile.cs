using System;
using System.Collections;
using System.Linq;
using TordeRel;
using TordeRel.CheatGui;
using UnityEngine;
using UnityEngine.Assertions;
using Debug = UnityEngine.Debug;

/// <summary>
/// Contains the character state serialization.
/// </summary>
public class CharacterProfile : SingletonInitializationBehaviour<CharacterProfile>
{
    [NonSerialized]
    SerializedCharacters serializedCharacters;

#region Character state/selected character

    public static event Action OnCharacterStateChanged;

    protected override IEnumerable AwakeEx()
    {
        // (1) wait until Awake itself is done
        // (2) wait until service is obtained
        var profile = default( Profile );
        yield return WaitAll( base.AwakeEx(),
                              GetService( ref profile ) );

        // copy reference to get simplified access
        serializedCharacters = profile.serializedProfile.serializedCharacters;
    }

    public int GetCountOfCharactersInState( SerializedCharacter.CharacterState state )
    {
        // Counts only characters that already have an entry; characters never looked up by id are
        // not counted in any state.
        return serializedCharacters.serializedCharacters.Count( x => x.characterState == state );
    }

    public int GetSelectedCharacterId()
    {
        // Defaults to character 1 when the stored value cannot be read; Get leaves the local
        // untouched in that case.
        int selectedCharacterId = 1;
        serializedCharacters.selectedCharacterId.Get( ref selectedCharacterId );
        return selectedCharacterId;
    }

    public void SetSelectedCharacter( int id )
    {
        serializedCharacters.selectedCharacterId.Set( id );
        SetChanged();
    }

    public bool IsCharacterSelected( int id )
    {
        return id == GetSelectedCharacterId();
    }

    public SerializedCharacter.CharacterState GetCharacterState( int id )
    {
        return GetOrCreateSerializedCharacter( id ).characterState;
    }

    internal void SetCharacterState( int id, SerializedCharacter.CharacterState value )
    {
        GetOrCreateSerializedCharacter( id ).characterState = value;

        SetChanged();

        // Listeners are raised only after the change is stored and marked, so they read the new
        // state.
        if( OnCharacterStateChanged != null )
        {
            OnCharacterStateChanged();
        }
    }

#endregion

#region visited flags

    public bool IsNewAndUnvisited( int id )
    {
        return !GetOrCreateSerializedCharacter( id ).onceVisitedFlag;
    }

    /// <summary>
    /// Stores the fact that the character was once visited. Is used to see if the character has to play its metro say animation.
    /// </summary>
    public void SetNewVisitedFlag( int id )
    {
        GetOrCreateSerializedCharacter( id ).onceVisitedFlag = true;

        SetChanged();
    }

#endregion

#region Cheat Gui

    public void Cheat_LockCharacter( int id )
    {
        // Relies on enum ordering: only states at or above LOCKED are reset to LOCKED; lower
        // states are left as they are and an error is logged.
        if( GetCharacterState( id ) >= SerializedCharacter.CharacterState.LOCKED )
        {
            GetOrCreateSerializedCharacter( id ).characterState = SerializedCharacter.CharacterState.LOCKED;
        }
        else
        {
            Debug.LogError( "Character is not unlocked!" );
        }

        SetChanged();
    }

#endregion

    /// <summary>
    /// Linear search by characterId; when no entry exists a new one is appended, so even read-only
    /// calls like GetCharacterState or IsNewAndUnvisited grow the saved list.
    /// </summary>
    SerializedCharacter GetOrCreateSerializedCharacter( int id )
    {
        for( int i = 0; i < serializedCharacters.serializedCharacters.Count; i++ )
        {
            if( serializedCharacters.serializedCharacters[ i ].characterId == id )
            {
                return serializedCharacters.serializedCharacters[ i ];
            }
        }

        // didn't find one
        serializedCharacters.serializedCharacters.Add( new SerializedCharacter( id ) );
        // The new entry was just added, so it is the last element of the list.
        return serializedCharacters.serializedCharacters[ serializedCharacters.serializedCharacters.Count( ) -1 ];
    }
}
