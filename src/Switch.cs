/*
 * Base for level objects bound to a named switch in SwitchSystem. OnSwitched decides from the
 * switch's new state whether the character may toggle it. The OnCharacterSwitched hook counts
 * presses down toward breaking. A checkpoint reset restores maySwitch and pressCountLeft, while a
 * full reset only refills the press count. Subclasses invoke OnCharacterSwitched after the
 * character changes the switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public abstract class Switch : LevelStateListeningInitializationBehaviour
{
	[SerializeFieldWithLevel(2)]
	public bool allowCharacterSwitchOn = true;
	[SerializeFieldWithLevel(3)]
	public bool allowCharacterSwitchOff = true;
	public System.Action OnCharacterSwitched;

	bool maySwitch = true;
	bool maySwitchCP;

	[SerializeFieldWithLevel(22)]
	public SwitchSystem.SwitchName switchName;
	[SerializeFieldWithLevel(4)]
	public int switchCountTillBreak;
	protected int pressCountLeft;
	int pressCountLeftCP;

	protected SwitchSystem switchSystem;
	protected CharacterPhysics charPhysics;


	protected override IEnumerable AwakeEx()
	{
		pressCountLeft = switchCountTillBreak;

		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService<SwitchSystem>(ref switchSystem),
			GetService<CharacterPhysics>(ref charPhysics)
			);

		OnCharacterSwitched += () =>
		{
			// With switchCountTillBreak 0 the count stays at 0 and IsSwitchBroken stays false;
			// with 2, the second press leaves 0 and breaks it.
			if (pressCountLeft > 0)
			{
				pressCountLeft--;
			}
			SetChanged();
		};

		// Registration calls OnSwitched at once with the current state, so maySwitch is set before
		// any press.
		switchSystem.RegisterOnSwitch(switchName, OnSwitched);

		LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
	}

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
	}

	protected virtual void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
	{
		maySwitchCP = maySwitch;
		pressCountLeftCP = pressCountLeft;
	}

	public override void OnLevelReset()
	{
		base.OnLevelReset();
		pressCountLeft = switchCountTillBreak;
		SetChanged();
	}

	public override void OnLevelResetFromCheckpoint()
	{
		maySwitch = maySwitchCP;
		pressCountLeft = pressCountLeftCP;

		SetChanged();
	}

	protected void OnSwitched(bool on)
	{
		// E.g. with allowCharacterSwitchOff false, a switch that turns on can no longer be changed
		// by the character.
		maySwitch = (on && allowCharacterSwitchOff) || (!on && allowCharacterSwitchOn);
		SetChanged();
	}

	public bool IsSwitchBroken()
	{
		return switchCountTillBreak > 0 && pressCountLeft == 0;
	}

	public bool IsSwitchPressable()
	{
		return maySwitch && !IsSwitchBroken();
	}
}
