/*
 * Spawns pooled effect prefabs under this transform when the character animation state changes to
 * a state listed in an effect's visibleOn.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterEffect
{
    public List<CharacterIngameAnimationStateMachine.CharacterVisibilityState> visibleOn;
    public GameObject prefab;
}
public class CharacterStateMachineEffect : Visibility
{
    public CharacterEffect[] characterEffects;

    private CharacterIngameAnimationStateMachine characterAnimState;

    protected override IEnumerable AwakeEx()
    {
        for (int i = 0; i < characterEffects.Length; i++)
        {
            // Every prefab is preloaded into the pool before initialization waits on services.
            Poolable.Preload(characterEffects[i].prefab);
        }

        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref characterAnimState));
    }
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Each matching entry spawns its own instance, so one state change can start several
        // effects.
        if(HasChanged(characterAnimState))
        {
            for (int i = 0; i < characterEffects.Length; i++)
            {
                if(characterEffects[i].visibleOn.Contains(CharacterIngameAnimationStateMachine.State))
                    GameObjectHelper.Instantiate(characterEffects[i].prefab, transform, null, null, null, null, ActivationType.Activate);
            }
        }
        
    }
}
