/*
 * Registry of named switches for a level. Every query or change goes through GetSwitch, which
 * creates the RuntimeSwitch on first use, so objects can refer to a switch by name without prior
 * setup. Level resets, checkpoint resets and checkpoint snapshots are forwarded to every
 * registered switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TordeRel;

public class SwitchSystem : LevelStateListeningInitializationBehaviour
{
	public List<RuntimeSwitch> switches = new List<RuntimeSwitch>();

	public enum SwitchName
	{
		OFF1,
		OFF2,
		OFF3,
		OFF4,
		OFF5,
		OFF6,
		OFF7,
		OFF8,
		OFF9,
		OFF10,
		ON1,
		ON2,
		ON3,
		ON4,
		ON5,
		ON6,
		ON7,
		ON8,
		ON9,
		ON10,
		IOFF1,
		IOFF2,
		IOFF3,
		ION1,
		ION2,
		ION3,
		HIERARCHY
	}

	protected override IEnumerable AwakeEx()
	{
		LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
		// Returns the base iterator instead of yielding, so the subscription happens as soon as
		// AwakeEx is called, not when its result is enumerated.
		return base.AwakeEx();
	}

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
	}

	void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
	{
		for (int i = 0; i < switches.Count; i++)
		{
			switches[i].CheckpointTriggered();
		}
	}

	public override void OnLevelReset()
	{
		for (int i = 0; i < switches.Count; i++)
		{
			switches[i].LevelReset();
		}

		base.OnLevelReset();
	}

	public override void OnLevelResetFromCheckpoint()
	{
		for (int i = 0; i < switches.Count; i++)
		{
			switches[i].LevelResetFromCheckpoint();
		}
	}

	void RegisterSwitch(SwitchName sw)
	{
		// HIERARCHY is never added, so a GetSwitch call for it finds no match in First and throws.
		if (sw == SwitchName.HIERARCHY)
		{
			Debug.LogError("You are trying to directly register the hierarchySwitch which is not allowed. this is only a placeholder to get overwritten by another switchName!");
			return;
		}

		// Keeps one RuntimeSwitch per name, so every object using a name shares its state and
		// listeners.
		if (!switches.Exists(x => x.switchName == sw))
		{
			switches.Add(new RuntimeSwitch(sw));
		}
	}

	RuntimeSwitch GetSwitch(SwitchName sw)
	{
		RegisterSwitch(sw);
		return switches.First(x => x.switchName == sw);
	}

	public bool IsSwitchOn(SwitchName sw)
	{
		return GetSwitch(sw).State;
	}

	public void TriggerSwitch(SwitchName sw)
	{
		GetSwitch(sw).Trigger();
	}

	public void SetSwitchStateManually(SwitchName sw, bool state)
	{
		GetSwitch(sw).State = state;
	}

	public void RegisterOnSwitch(SwitchName sw, System.Action<bool> onSwitch)
	{
		GetSwitch(sw).RegisterOnSwitchTriggered(onSwitch);
	}

	public void UnRegisterOnSwitch(SwitchName sw, System.Action<bool> onSwitch)
	{
		GetSwitch(sw).UnRegisterOnSwitchTriggered(onSwitch);
	}
}
