/*
 * Pauses the level through the level state manager when clicked; the manager is resolved during
 * awake.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;

public class PauseLevelButton : CSButton
{
    private LevelStateManager levelStateManager;
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref levelStateManager));
    }
    protected override void OnClicked()
    {
        levelStateManager.Pause();
    }
}
