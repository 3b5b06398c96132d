/*
 * Drives the inherited animations from a named switch registered during awake: turning it on
 * starts them, and turning it off resets, stops or reverses them according to controlType.
 */
using System.Collections;
using System.Collections.Generic;

using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class StartAnimationTimerOnSwitch : ExternalAnimationTimerController
{
	[SerializeFieldWithLevel (1)]
	public SwitchSystem.SwitchName switchName;
	SwitchSystem switchSystem;
	

	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx (),
			GetService<SwitchSystem>(ref switchSystem));

		switchSystem.RegisterOnSwitch (switchName, OnSwitchTriggered);
	}

	void OnSwitchTriggered (bool on)
	{
		// Other control types ignore the switch turning off.
		if (on)
			StartAnimations ();
		else
			switch (controlType) {
			case RunType.AsLongAsOnResetOnEnd:
				ResetAnimations ();
				break;
			case RunType.AsLongAsOnLeaveOnEnd:
				StopAnimations ();
				break;
			case RunType.AsLongAsOnReverseOnEnd:
				ReverseAnimations ();
				break;
			}
	}

	protected override void ResetAnimations ()
	{
		base.ResetAnimations ();

		// With reset-on-end, a reset while the switch is still on restarts the animations at once.
		if (controlType==RunType.AsLongAsOnResetOnEnd && switchSystem.IsSwitchOn(switchName))
			StartAnimations ();
	}
}
