/*
 * Shows the object while the checkpoint handler reports the bound energy barrier's checkpoint as
 * triggered. Awake waits until the handler is alive, then fetches it and the barrier binding.
 */
using System.Collections;
using System.Collections.Generic;

using TordeRel;


public class IsCheckpointTriggeredVisibility : Visibility
{
	LevelCheckpointHandler levelCheckpointHandler;
	IBinding<EnergyBarrier> energyBarrier;

	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll (
			base.AwakeEx(),
			WaitForServiceAlive<LevelCheckpointHandler>());

		yield return InitializationBehaviour.WaitAll (
			GetService<LevelCheckpointHandler> (ref levelCheckpointHandler),
			GetService<IBinding<EnergyBarrier>> (ref energyBarrier));
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		// Visibility updates only when the handler changed and a barrier is bound.
		if( HasChanged(levelCheckpointHandler) && energyBarrier.Data!=null )
			SetVisible (levelCheckpointHandler.IsCheckpointTriggered (energyBarrier.Data));
	}
}
