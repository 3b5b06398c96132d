/*
 * Toggles visibility from the bound level info, showing the element only when that info exists and
 * reports secret hints as available.
 */
using TordeRel;
using UnityEngine;

public class IsSecretLevelRectHintAvailableVisibility : Visibility
{
	private IBinding<LevelTargetInfo> levelInfoBinding;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding));
	}

	protected override void OnServiceChanged()
	{
		// Missing data hides the element without calling into it.
		SetVisible(levelInfoBinding.Data != null && levelInfoBinding.Data.SecretHintsAvailable());
	}
}
