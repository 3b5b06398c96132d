/*
 * Shows this object only while the character animation state appears in visibleOn, re-evaluated
 * when that service reports a change.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterStateVisibility : Visibility
{
    public List<CharacterIngameAnimationStateMachine.CharacterVisibilityState> visibleOn;

    private CharacterIngameAnimationStateMachine characterAnimState;
    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref characterAnimState));
    }
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(characterAnimState))
        {
            // An empty visibleOn list leaves the object hidden.
            bool visible = false;
            for (int i = 0; i < visibleOn.Count; i++)
            {
                if (visibleOn[i] == CharacterIngameAnimationStateMachine.State)
                {
                    visible = true;
                    break;
                }
            }
            SetVisible(visible);
        }
    }
}
