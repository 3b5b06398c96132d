/*
 * Toggles visibility from the bound level info, showing the element only when that info exists and
 * has at least one unlocked secret hint.
 */
using TordeRel;
using UnityEngine;

public class IsMin1SecretLevelRectHintUnlockedVisibility : Visibility
{
	private IBinding<LevelTargetInfo> levelInfoBinding;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref levelInfoBinding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// The null check short-circuits, so missing data hides the element instead of throwing.
		SetVisible(levelInfoBinding.Data != null && levelInfoBinding.Data.GetUnlockedLevelSecretHints().Count > 0);
	}
}
