/*
 * Lever that toggles its named switch only when the character moves into it within a cone around
 * transform.up rotated by -90 or +90 degrees. The switch state XOR leftIsOff picks the direction,
 * so the accepted side flips with each toggle. collisionConeRadius is the full cone width in
 * degrees. OnDrawGizmos draws the two cone edges.
 */
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class SwitchLever : Switch
{
	[SerializeFieldWithLevel(11)]
	public bool leftIsOff = false;
	[SerializeFieldWithLevel(10)]
	public float collisionConeRadius = 180.0f;

	public void OnTriggerEnter2D(Collider2D coll)
	{
		// dot product between velocity and this transform normal rotated to correct side. calculate angle between these two.
		float viewAngle = Vector3.Dot(charPhysics.RigidBody2D.velocity.normalized, 
			switchSystem.IsSwitchOn(this.switchName) ^ leftIsOff ? Quaternion.Euler(0, 0, -90.0f) * transform.up : Quaternion.Euler(0, 0, 90.0f) * transform.up);
		// Clamping keeps Acos defined when rounding pushes the dot past ±1. With the default 180,
		// the half-angle 90 accepts any positive dot; 90 accepts within 45 degrees. A zero
		// velocity normalizes to zero, giving 90 degrees, which the default rejects.
		bool inViewAngle = Mathf.Acos(Mathf.Clamp(viewAngle, -1.0f, 1.0f))*Mathf.Rad2Deg < (collisionConeRadius/2.0f);

		if (IsSwitchPressable())
		{
			if (inViewAngle && coll == charPhysics.characterCollider && levelStateManager.State == LevelStateManager.LevelState.Playing)
			{
				switchSystem.TriggerSwitch(switchName);
				if (OnCharacterSwitched != null)
				{
					OnCharacterSwitched();
				}

				AudioController.Play("button_on", transform);

				if (switchSystem.IsSwitchOn(switchName))
				{
					AudioController.Play("power_up", transform);
				}
				else
				{
					AudioController.Play("power_down", transform);
				}

				// Checked after OnCharacterSwitched has decremented the press count, so the final
				// allowed press plays short_circuit.
				if (!IsSwitchPressable())
				{
					AudioController.Play("short_circuit", transform);
				}
			}
		}
	}

	void OnDrawGizmos()
	{
		if (Application.isPlaying)
		{
			Gizmos.DrawLine(transform.position, transform.position + (switchSystem.IsSwitchOn(this.switchName) ^ leftIsOff ? Quaternion.Euler(0, 0, 90.0f - (collisionConeRadius / 2.0f)) * transform.up : Quaternion.Euler(0, 0, -90.0f - (collisionConeRadius / 2.0f)) * transform.up));
			Gizmos.DrawLine(transform.position, transform.position + (switchSystem.IsSwitchOn(this.switchName) ^ leftIsOff ? Quaternion.Euler(0, 0, 90.0f + (collisionConeRadius / 2.0f)) * transform.up : Quaternion.Euler(0, 0, -90.0f + (collisionConeRadius / 2.0f)) * transform.up));
		}
		else
		{
			// Outside play mode the state is inferred from whether the name contains ON, the same
			// rule RuntimeSwitch uses for its starting state.
			Gizmos.DrawLine(transform.position, transform.position + (switchName.ToString().Contains("ON") ^ leftIsOff ? Quaternion.Euler(0, 0, 90.0f - (collisionConeRadius / 2.0f)) * transform.up : Quaternion.Euler(0, 0, -90.0f - (collisionConeRadius / 2.0f)) * transform.up));
			Gizmos.DrawLine(transform.position, transform.position + (switchName.ToString().Contains("ON") ^ leftIsOff ? Quaternion.Euler(0, 0, 90.0f + (collisionConeRadius / 2.0f)) * transform.up : Quaternion.Euler(0, 0, -90.0f + (collisionConeRadius / 2.0f)) * transform.up));
		}
	}
}
