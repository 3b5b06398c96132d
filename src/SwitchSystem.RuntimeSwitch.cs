/*
 * Holds one named switch's on/off state and notifies listeners only when the value actually
 * changes. Names containing ON start on, others start off. LevelReset returns to that start, and a
 * checkpoint snapshot in _stateCP can be restored.
 */
using UnityEngine;
using System.Linq;
using TordeRel;

[System.Serializable]
public class RuntimeSwitch
{
	public SwitchSystem.SwitchName switchName;

	event System.Action<bool> OnTrigger;

	[SerializeField]
	bool _state = false;
	bool _stateCP = false;

	[SerializeField]
	public bool State
	{
		get { return _state; }
		set
		{
			if (_state == value) return;

			_state = value;
			if (OnTrigger != null)
			{
				OnTrigger(_state);
			}
		}
	}

	public RuntimeSwitch(SwitchSystem.SwitchName switchName)
	{
		this.switchName = switchName;
		// E.g. ON3 and ION2 start on, OFF3 and IOFF2 start off; no listener exists yet to notify.
		State = switchName.ToString().Contains("ON");
	}

	public void Trigger()
	{
		State = !State;
	}

	public void RegisterOnSwitchTriggered(System.Action<bool> OnTriggered)
	{
		OnTrigger += OnTriggered;
		// A new listener is called with the current state immediately instead of waiting for the
		// next change.
		OnTriggered.Invoke(State);
	}

	public void UnRegisterOnSwitchTriggered(System.Action<bool> OnTriggered)
	{
		OnTrigger -= OnTriggered;
	}

	public void LevelReset()
	{
		State = switchName.ToString().Contains("ON");
	}

	public void CheckpointTriggered()
	{
		_stateCP = _state;
	}

	public void LevelResetFromCheckpoint()
	{
		State = _stateCP;
	}
}
