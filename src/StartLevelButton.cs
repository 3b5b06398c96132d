/*
 * Start button: when no retries remain and there is enough energy, it resets the retries and pays
 * the level cost, then starts the level animations.
 */
using UnityEngine;
using TordeRel;
using System.Collections;

public class StartLevelButton : CSButton {

	LevelStateManager levelStateManager;
	LevelCheckpointHandler levelCheckpointHandler;
	LevelRetries levelRetries;
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out levelStateManager), GetService(out levelCheckpointHandler), GetService(out levelRetries));
	}

	protected override void OnClicked ()
	{
		StartLevelCheckCosts();
	}

	public void StartLevelCheckCosts()
	{
		if(levelRetries.RetriesLeft <= 0 && levelCheckpointHandler.HasEnoughEnergyToReset())
		{
			levelRetries.ResetRetries();
			levelCheckpointHandler.PayLevelCosts();
		}
		
		// Runs whether or not the reset branch was taken.
		levelStateManager.StartAnimations();


	}
	
}
