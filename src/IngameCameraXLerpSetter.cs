/*
 * Sets the camera's horizontal lerp time to 0 when a level starts or resumes, and back to 1 when
 * it resets.
 */
using System.Collections;
using TordeRel;

public class IngameCameraXLerpSetter : LevelStateListeningInitializationBehaviour
{
	private CameraMover camMover;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll (base.AwakeEx(), GetService (ref camMover));
	}
	
	public override void OnLevelStartOrResume()
	{
		base.OnLevelStartOrResume ();
		
		camMover.camXLerpTime = 0;
	}

	public override void OnLevelReset ()
	{
		base.OnLevelReset ();
		
		camMover.camXLerpTime = 1;
	}
	
}
