/*
 * Owns the configured Character list, wires each character to the localizer and to state tracking
 * at startup, and keeps the player's selected character in sync with CharacterProfile. Selecting a
 * character persists its Id, starts loading its asset bundle and notifies dependents. The unlocked
 * list is a cache that is dropped whenever the profile service reports a change. A cheat GUI
 * section draws per-character controls that write states directly.
 */
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

public class CharacterManager : SingletonInitializationBehaviour<CharacterManager>
{
    public List<Character> characters = new List<Character>();

    public List<Character> unlockedCharacters
    {
        get
        {
            if (_unlockedCharacters == null)
            {
                // Cached until OnServiceChanged clears it after a profile change, so it reflects
                // unlock state as of the last rebuild.
                _unlockedCharacters = characters.FindAll(x => x.IsUnlocked);
            }
            return _unlockedCharacters;
        }
    }
    List<Character> _unlockedCharacters;

    Character _selectedCharacter;
    public Character SelectedCharacter
    {
        get
        {
            return _selectedCharacter;
        }
        set
        {
            // Reassigning the same character skips the profile write and the bundle reload.
            if (_selectedCharacter == value) { return; }
            _selectedCharacter = value;
            characterProfile.SetSelectedCharacter(_selectedCharacter.Id);
            LoadSelectedCharacterAssetBundle();
            SetChanged();
        }
    }

    CharacterProfile characterProfile;

    AssetBundleLoader bundleLoader;

    GameTracker gameTracker;

    Localizer localizer;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        // All four services must be ready before the loop below uses them.
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out characterProfile),
            GetService(out bundleLoader),
            GetService(out gameTracker),
            GetService(out localizer)
        );

        int selectedCharacterId = characterProfile.GetSelectedCharacterId();

        for (int i = 0; i < characters.Count; i++)
        {
            Character character = characters[i];
            character.OnCharacterStateChanged += OnCharacterStateChanged;
            character.localizer = localizer;

            // A character flagged as initially unlocked is moved through unlock and then hatch, so
            // each call raises OnCharacterStateChanged and the tracker logs both steps; its Id is
            // then marked via SetNewVisitedFlag.
            if (character.initiallyUnlocked && !character.IsUnlocked)
            {
                character.UnlockCharacter();
                character.HatchCharacter();

                characterProfile.SetNewVisitedFlag(character.Id);
            }

            // The stored Id is matched against the list; an Id with no match leaves the selection
            // null for the fallback below.
            if (character.Id == selectedCharacterId)
            {
                SelectedCharacter = character;
            }
        }

        // Nothing selected? Fall back to first unlocked character.
        if (SelectedCharacter == null || !SelectedCharacter.IsUnlocked)
        {
            // First needs at least one unlocked character in the list; with none it throws.
            SelectedCharacter = characters.First(x => x.IsUnlocked);
        }
    }

    void OnCharacterStateChanged(Character character)
    {
        // Reads the state back from the profile; LOCKED and any other state fall through without
        // tracking.
        switch (character.CharacterState)
        {
            case SerializedCharacter.CharacterState.UNLOCKED:
                gameTracker.TrackCharUnlocked(character);
                break;
            case SerializedCharacter.CharacterState.HATCHED:
                gameTracker.TrackCharHatched(character);
                break;
        }
    }

    public void LoadSelectedCharacterAssetBundle()
    {
        if (SelectedCharacter != null && !string.IsNullOrEmpty(SelectedCharacter.assetBundle))
        {
            // Loaded as a coroutine, so this returns before the bundle is ready.
            StartCoroutine(bundleLoader.LoadVariantBundle(SelectedCharacter.assetBundle, null));
        }
    }

    public Character GetCharacter(int id)
    {
        return characters.FirstOrDefault(x => x.Id == id);
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Only profile changes invalidate the cache, since unlock state is stored there.
        if (HasChanged(characterProfile))
        {
            _unlockedCharacters = null;
            SetChanged();
        }
    }

    #region Cheat GUI
    [TordeRel.CheatGui.CheatGuiCustomContent]
    TordeRel.CheatGui.Cursor DrawCharacters(TordeRel.CheatGui.Cursor cursor, bool isRenderPass)
    {
        Texture2D texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, Color.white);

        for (int i = 0; i < characters.Count; i++)
        {
            Character character = characters[i];
            Rect rect;

            // ID/name row

            rect = cursor.Allocate(TordeRel.CheatGui.CheatGui.lineHeight);

            if (isRenderPass)
            {
                // A 400-wide row gives a 100-wide Id box and a 300-wide name label.
                float cellWidth = rect.width / 4f;

                rect.width = cellWidth;
                GUI.Box(rect, character.Id.ToString());

                rect.x += cellWidth;
                rect.width = cellWidth * 3f;
                GUI.Label(rect, character.name, TordeRel.CheatGui.CheatGui.labelStyle);
            }

            // Buttons row

            rect = cursor.Allocate(TordeRel.CheatGui.CheatGui.buttonHeight * 2f);
            if (isRenderPass)
            {
                float cellWidth = rect.width / 3f;

                rect.width = cellWidth;
                // Each button is disabled while the character already has that state, and
                // GUI.enabled is restored afterwards so later controls are unaffected; these
                // writes go through the CharacterState setter and so are not tracked.
                GUI.enabled = character.CharacterState != SerializedCharacter.CharacterState.LOCKED;
                if (GUI.Button(rect, "LOCKED", TordeRel.CheatGui.CheatGui.buttonStyle))
                    character.CharacterState = SerializedCharacter.CharacterState.LOCKED;
                GUI.enabled = true;

                rect.x += cellWidth;
                GUI.enabled = character.CharacterState != SerializedCharacter.CharacterState.UNLOCKED;
                if (GUI.Button(rect, "EGG", TordeRel.CheatGui.CheatGui.buttonStyle))
                    character.CharacterState = SerializedCharacter.CharacterState.UNLOCKED;
                GUI.enabled = true;

                rect.x += cellWidth;
                GUI.enabled = character.CharacterState != SerializedCharacter.CharacterState.HATCHED;
                if (GUI.Button(rect, "HATCHED", TordeRel.CheatGui.CheatGui.buttonStyle))
                    character.CharacterState = SerializedCharacter.CharacterState.HATCHED;
                GUI.enabled = true;
            }

            cursor.Allocate(TordeRel.CheatGui.CheatGui.boxSpacing * 2f);
        }

        Destroy(texture);

        return cursor;
    }
    #endregion

    /* This method will try to find the character that needs to be seen for the first time.
     * If a new character needs to be seen its id will be returned.
     * If not, it will return the selected character id.
     */
    public int DeterminedCharacterToView()
    {
        var characterToView = unlockedCharacters.FirstOrDefault(x => characterProfile.IsNewAndUnvisited(x.Id));
        
        if(characterToView == null)
        {
            characterToView = SelectedCharacter;
        }
        return characterToView.Id;
    }

    public void SetAllCharactersVisited()
    {
        for (int i = 0; i < unlockedCharacters.Count; i++)
        {
            characterProfile.SetNewVisitedFlag(unlockedCharacters[i].Id);
        }
    }
}
