/*
 * Resume button: in the Pause, Reward or Tutorial state it restarts play through
 * TapToStartWithoutRetryCost; in any other state it restores the Windows layer from the stack.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class ResumeLevelButton : CSButton {

	LevelStateManager levelStateManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), TryGetService(out levelStateManager));

	}

	protected override void OnClicked ()
	{
		// The manager is fetched with TryGetService, so it may be absent, and then clicks do
		// nothing.
		if(levelStateManager == null)
			return;

		switch(levelStateManager.State)
		{
		
		case LevelStateManager.LevelState.Pause:
		case LevelStateManager.LevelState.Reward:
		case LevelStateManager.LevelState.Tutorial:
			levelStateManager.TapToStartWithoutRetryCost();
			break;

		default:
			LayerManager.instance.SetFromStack("Windows");
			break;
		}


	}

}
