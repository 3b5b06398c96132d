/*
 * Sets the attached CanvasGroup back to full opacity on each enable, using the reference AwakeEx
 * fetched.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
public class ResetCanvasGroupAlphaOnEnable : InitializationBehaviour
{
	CanvasGroup cg;

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		cg = GetComponent<CanvasGroup>();
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		cg.alpha = 1;
	}
}
