/*
 * Starts the registered timers when the character touches any collider under this object. When the
 * character leaves, the AsLongAs run types reset, stop or reverse the timers, and the Once types
 * ignore leaving.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class OffsetAnimation
{
	public Rigidbody2D rb;
	public float offset;

	public OffsetAnimation(Rigidbody2D rb, float offset)
	{
		this.rb = rb;
		this.offset = offset;
	}
}

[SerializeWithLevel]
public class StartAnimationTimerOnCollision : ExternalAnimationTimerController {
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		var colliderCreators = GetComponentsInChildren<IColliderCreator>(true);
		for (int i = 0; i < colliderCreators.Length; i++)
		{
			// Each collider creator is awaited first so the colliders it builds exist before the
			// search below.
			yield return WaitForServiceSync((SyncInitializationBehaviour)colliderCreators[i]);
		}
		// The search includes colliders on inactive objects, and each of them gets its own
		// CharacterCollisionTrigger.
		var colliders = GetComponentsInChildren<Collider2D>(true).ToList();
		colliders.ForEach(x => {
			x.gameObject.AddComponent<CharacterCollisionTrigger>().AddOnCharacterCollision(b => {
				if (b)
				{
					StartAnimations();
				} else
				{
					switch (controlType) {
						case RunType.AsLongAsOnResetOnEnd:
							ResetAnimations();
							break;
						case RunType.AsLongAsOnLeaveOnEnd:
							StopAnimations();
							break;
						case RunType.AsLongAsOnReverseOnEnd:
							ReverseAnimations();
							break;
						default:
							break;
					}
				}
			});
		});
	}
}
