/*
 * Switch that toggles its named switch when the character enters it during play, plays on/off
 * sounds and reports through OnCharacterSwitched. With OnTime above -1, FixedUpdate turns the
 * switch off once it has stayed on longer than OnTime seconds. The elapsed time is checkpointed
 * along with the base state.
 */
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class SwitchButton : Switch
{
	[SerializeFieldWithLevel(10)]
	public float OnTime = -1;
	float curTime = 0;
	float curTimeCP;

	public void OnTriggerEnter2D(Collider2D coll)
	{
		if (IsSwitchPressable() && coll == charPhysics.characterCollider && levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			switchSystem.TriggerSwitch(switchName);
			AudioController.Play("button_on", transform);

			if (OnCharacterSwitched != null)
			{
				OnCharacterSwitched();
			}

			if (switchSystem.IsSwitchOn(switchName))
			{
				AudioController.Play("power_up", transform);
			}
			else
			{
				AudioController.Play("power_down", transform);
			}

			// Checked after OnCharacterSwitched has decremented the press count, so the last
			// allowed press plays short_circuit.
			if (!IsSwitchPressable())
			{
				AudioController.Play("short_circuit", transform);
			}
		}
	}

	void FixedUpdate()
	{
		if (OnTime > -1 && switchSystem.IsSwitchOn(switchName) && levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			curTime += Time.fixedDeltaTime;
			// E.g. OnTime 2 with 0.02 s steps turns off on the step where curTime first exceeds 2;
			// curTime is only cleared here or by a full reset.
			if (curTime > OnTime)
			{
				curTime = 0;
				switchSystem.SetSwitchStateManually(switchName, false);
			}
		}
	}

	public override void OnLevelReset()
	{
		base.OnLevelReset();
		curTime = 0;
	}

	protected override void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
	{
		base.LevelCheckpointHandler_OnCheckpointTriggered(checkpointId);
		curTimeCP = curTime;
	}

	public override void OnLevelResetFromCheckpoint()
	{
		base.OnLevelResetFromCheckpoint();
		curTime = curTimeCP;
	}
}
