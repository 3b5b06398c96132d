/*
 * Represents one playable character: serialized asset and prefab references plus an Id, while its
 * lock state lives in CharacterProfile keyed by that Id. Name and description are read from a
 * Localizer on demand and refreshed whenever it raises Changed. State changes made through the
 * unlock and hatch methods raise OnCharacterStateChanged before SetChanged notifies dependents.
 */
using System;
using TordeRel;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class Character : DependencyObject
{
    public string assetBundle;
    public int Id;

    private Localizer _localizer;

    public Localizer localizer
    {
        get
        {
            return _localizer;
        }
        set
        {
            // Unsubscribing from the old localizer before swapping keeps a replaced instance from
            // still refreshing this character.
            if (_localizer != value)
            {
                if (_localizer != null)
                {
                    _localizer.Changed -= OnLocalizerChanged;
                }

                _localizer = value;
                _localizer.Changed += OnLocalizerChanged; ;

                SetChanged();
            }
        }
    }

    string _description;

    public string description
    {
        get
        {
            // An empty or null cached value triggers a lookup, so text is resolved lazily on first
            // read.
            if (string.IsNullOrEmpty(_description))
            {
                UpdateNameAndDescription();
            }
            return _description;
        }
    }

    string _name;

    public string name
    {
        get
        {
            if (string.IsNullOrEmpty(_name))
            {
                UpdateNameAndDescription();
            }
            return _name;
        }
    }

    public bool initiallyUnlocked;

    [FormerlySerializedAs("characterMetaSkillPrefab")]
    public GameObject selectedLevelNodePrefab;

    public GameObject selectedPrefab;
    public GameObject stickyPrefab;
    public GameObject winPrefab;
    public GameObject failPrefab;
    public GameObject sleepingPrefab;
    public GameObject skillMovePrefab;
    public GameObject eggPrefab;

    #region Character state

    public event Action<Character> OnCharacterStateChanged;

    public SerializedCharacter.CharacterState CharacterState
    {
        get
        {
            return CharacterProfile.instance.GetCharacterState(Id);
        }
        set
        {
            // Writes straight to the profile; unlike UnlockCharacter and HatchCharacter, this
            // raises no OnCharacterStateChanged.
            if (CharacterState != value)
            {
                CharacterProfile.instance.SetCharacterState(Id, value);
                SetChanged();
            }
        }
    }

    public bool IsUnlocked
    {
        get
        {
            // Compares enum order, so any state at or after UNLOCKED counts as unlocked.
            return CharacterProfile.instance.GetCharacterState(Id) >= SerializedCharacter.CharacterState.UNLOCKED;
        }
    }

    public bool IsHatched
    {
        get
        {
            return CharacterProfile.instance.GetCharacterState(Id) >= SerializedCharacter.CharacterState.HATCHED;
        }
    } 
    #endregion

    void OnLocalizerChanged(IDependencyObject localizer)
    {
        this.UpdateNameAndDescription();
    }

    private void UpdateNameAndDescription()
    {
        // Keys embed the Id; for Id 3 they are "LC_Char3Name" and "LC_Char3Description".
        _name = _localizer.Text("LC_Char" + Id + "Name");
        _description = localizer.Text("LC_Char" + Id + "Description");
    }

    public void UnlockCharacter()
    {
        // Returning early means repeat calls neither rewrite the profile nor fire the event again.
        if (IsUnlocked) { return; }

        CharacterProfile.instance.SetCharacterState(Id, SerializedCharacter.CharacterState.UNLOCKED);

        // The event fires after the profile write, so handlers reading CharacterState see the new
        // value.
        if (OnCharacterStateChanged != null)
            OnCharacterStateChanged(this);
        SetChanged();
    }

    public void HatchCharacter()
    {
        if (IsHatched) { return; }

        CharacterProfile.instance.SetCharacterState(Id, SerializedCharacter.CharacterState.HATCHED);

        if (OnCharacterStateChanged != null)
            OnCharacterStateChanged(this);
        SetChanged();
    }

    public void Cheat_LockCharacter()
    {
        CharacterProfile.instance.Cheat_LockCharacter(Id);
        SetChanged();
    }
}
