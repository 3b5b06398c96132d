/*
 * Holds one offset float, marked for serialization with the level.
 */
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class AnimationTimerStartOffset : InitializationBehaviour {
	[SerializeFieldWithLevel(0)]
	public float offset;
}
