using UnityEngine;

/// <summary>
/// A movement along a curve over time, to which bodies can be registered.
/// </summary>
public interface ITimedAnimation
{
	AnimationCurve getAnimationCurve();

	float getAnimationSpeedFactor();

	float getStartTimeOffset();

	void UnregisterFromAnimation(Rigidbody2D body);
}
