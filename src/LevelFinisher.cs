/*
 * Exposes a cheat action that marks chosen trophies of the selected level as collected and then
 * triggers the scene's finish. The target manager is resolved during initialization before the
 * action can use it.
 */
using TordeRel;
using TordeRel.CheatGui;
using System.Collections;
using UnityEngine;

public class LevelFinisher : InitializationBehaviour
{
    private TargetManager targetManager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService<TargetManager>(ref targetManager, null, false, true));
    }

    [CheatGuiInvokable(true, true)]
    private void FinishCurrentLevel(bool trophy1, bool trophy2, bool trophy3, bool trophy4)
    {
        // The cast throws if the selected target is not a LevelTargetInfo, and the target must
        // have at least four trophies.
        LevelTargetInfo target = (LevelTargetInfo)targetManager.SelectedTarget;
        if (trophy1)
        {
            target.trophies[0].forceCollected = true;
        }
        if (trophy2)
        {
            target.trophies[1].forceCollected = true;
        }
        if (trophy3)
        {
            target.trophies[2].forceCollected = true;
        }
        if (trophy4)
        {
            target.trophies[3].forceCollected = true;
        }
        // There must be an active Finish in the scene, because a missing one gives null here.
        Object.FindObjectOfType<Finish>().FinReached();
    }
}
