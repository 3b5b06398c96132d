/*
 * Waits during initialization until a LevelCheckpointHandler service is alive, then recomputes its
 * visibility on every service change from the handler's static last triggered respawnable
 * checkpoint.
 */
using System.Collections;
using TordeRel;

public class IsCheckpointAvailableVisibility : Visibility {

	protected override IEnumerable AwakeEx() {
		yield return InitializationBehaviour.WaitAll( 
			base.AwakeEx (), 
			WaitForServiceAlive<LevelCheckpointHandler>()
			);
	}
	protected override void OnServiceChanged () {
		base.OnServiceChanged ();
		// Shown only once a respawnable checkpoint has been triggered.
		SetVisible (LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint != null);
	}
}
