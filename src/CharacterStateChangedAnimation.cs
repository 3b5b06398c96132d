using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets the animator "trigger" bool when the character state changes to one listed in triggerOn.
/// </summary>
public class CharacterStateChangedAnimation : Visibility
{
    public List<CharacterIngameAnimationStateMachine.CharacterVisibilityState> triggerOn;

    private CharacterIngameAnimationStateMachine characterAnimState;

    public Animator animator;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref characterAnimState));
    }
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(characterAnimState) && triggerOn.Contains(CharacterIngameAnimationStateMachine.State))
        {
            // The bool stays true until ResetTrigger runs; nothing in the code calls it, so the
            // animator is expected to.
            animator.SetBool("trigger", true);
        }
    }
    void ResetTrigger()
    {
        animator.SetBool("trigger", false);
    }
}
