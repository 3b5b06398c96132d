/*
 * Binds a Character and exposes whether it is the CharacterManager's selected character as
 * CharacterMetaState, recomputed whenever a watched service changes.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterRootBinding : RootBinding<Character>
{
    public enum CharacterMetaStateEnum { Selected, Unselected, }
    private CharacterManager characterManager;
    private CharacterMetaStateEnum _metaState = CharacterMetaStateEnum.Unselected;
    public CharacterMetaStateEnum CharacterMetaState
    {
        get { return _metaState; }
        // Repeated values return early, so SetChanged fires only on an actual switch.
        private set
        {
            if (value == _metaState)
                return;
            _metaState = value;
            SetChanged();
        }
    }
    protected override IEnumerable AwakeEx()
    {
        // Waits for base initialization and the CharacterManager service together.
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref characterManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        UpdateMetaState();
    }

    private void UpdateMetaState()
    {
        // While unbound the previous meta state is kept unchanged.
        if (!IsBound)
            return;
        if (Data == characterManager.SelectedCharacter)
            CharacterMetaState = CharacterMetaStateEnum.Selected;
        else
            CharacterMetaState = CharacterMetaStateEnum.Unselected;
    }
}
