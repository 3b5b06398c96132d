/*
 * While the character overlaps this trigger during play, the named switch is forced on; leaving
 * turns it off, and each change is reported through OnCharacterSwitched.
 */
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class SwitchOverlay : Switch
{
	public void OnTriggerEnter2D(Collider2D coll)
	{
		OnTriggerStay2D(coll);
	}

	public void OnTriggerStay2D(Collider2D coll)
	{
		if (IsSwitchPressable() && coll == charPhysics.characterCollider && levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			// Stay fires repeatedly, so this check keeps OnCharacterSwitched, and with it the
			// press count, from running on every step while the switch is already on.
			if (!switchSystem.IsSwitchOn(switchName))
			{
				switchSystem.SetSwitchStateManually(switchName, true);

				if (OnCharacterSwitched != null)
				{
					OnCharacterSwitched();
				}
			}
		}
	}

	public void OnTriggerExit2D(Collider2D coll)
	{
		if (IsSwitchPressable() && coll == charPhysics.characterCollider && levelStateManager.State == LevelStateManager.LevelState.Playing)
		{
			switchSystem.SetSwitchStateManually(switchName, false);

			if (OnCharacterSwitched != null)
			{
				OnCharacterSwitched();
			}
		}
	}
}
