/*
 * Holds a single static character visibility state, sets it from level state changes, and resets
 * it to Invisible on level reset. The setter ignores repeated values and otherwise calls
 * SetChanged on the instance that last ran AwakeEx, so an instance must have woken before State
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class CharacterIngameAnimationStateMachine : LevelStateListeningInitializationBehaviour
{
    public static CharacterIngameAnimationStateMachine instance;

    public static CharacterVisibilityState State
    {
        get
        {
            return _state;
        }
        set
        {
            if (_state == value)
            {
                return;
            }

            _state = value;
            instance.SetChanged();
        }
    }

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        // The most recently awakened instance is the one whose SetChanged the static setter calls.
        instance = this;

        levelStateManager.StateChanged += LevelStateManager_StateChanged;
    }

    private void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
    {
        // Only these level states change State; any other state leaves the current value in place.
        switch (state)
        {
            case LevelStateManager.LevelState.StartAnimations:
            case LevelStateManager.LevelState.ContinueFromCheckpointStartAnimations:
                State = CharacterVisibilityState.EmergeAnimation;
                break;

            case LevelStateManager.LevelState.SpecialAttack:
                State = CharacterVisibilityState.SpecialAttack;
                break;

            case LevelStateManager.LevelState.Dead:
                State = CharacterVisibilityState.Dead;
                break;
        }
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        State = CharacterVisibilityState.Invisible;
    }


    private static CharacterVisibilityState _state;

    public enum CharacterVisibilityState
    {
        Invisible,
        EmergeAnimation,
        Jumped,
        Normal,
        Sticky,
        Wall,
        Barrel,
        Falling,
        FinishAnim,
        Dead,
        SpecialAttack
    }
}
