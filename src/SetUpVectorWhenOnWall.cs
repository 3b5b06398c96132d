/*
 * While the character animation state is Wall, forces the object's up vector to a configurable
 * direction; the flag is re-evaluated when the animation state service reports a change.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class SetUpVectorWhenOnWall : InitializationBehaviour {
	CharacterIngameAnimationStateMachine state;
	bool active = false;
	public Vector3 up = Vector3.up;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(
			base.AwakeEx()
			,GetService(out state)
		);
	}

	/// <summary>
	/// LateUpdate runs after Update, so this orientation overrides rotations set earlier in the
	/// frame.
	/// </summary>
	void LateUpdate() {
		if (active) {
			transform.up = up;
		}
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged();
		if (this.HasChanged(state)) { 
			active = CharacterIngameAnimationStateMachine.State == CharacterIngameAnimationStateMachine.CharacterVisibilityState.Wall;
		}
	}
}
