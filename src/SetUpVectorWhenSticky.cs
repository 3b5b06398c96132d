/*
 * While the animation state is Sticky, aligns the object's up vector every frame with the
 * character's static jump vector.
 */
using UnityEngine;
using TordeRel;
using System.Collections;

public class SetUpVectorWhenSticky : LevelStateListeningInitializationBehaviour {
	CharacterIngameAnimationStateMachine state;
	bool active = false;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx()
			,GetService(out state)
		);
	}

	void LateUpdate() {
		if (active) {
			transform.up = CharacterPhysics.jumpVector;
		}
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged();
		// Outside the Playing level state the flag keeps whatever value it last had.
		if (this.HasChanged(state) && levelStateManager.State == LevelStateManager.LevelState.Playing) { 
			active = CharacterIngameAnimationStateMachine.State == CharacterIngameAnimationStateMachine.CharacterVisibilityState.Sticky;
		}
	}
}
