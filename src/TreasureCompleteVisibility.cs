/*
 * Shows this object while the bound treasure exists and reports itself complete.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TreasureCompleteVisibility : Visibility
{
	private IBinding<Treasure> binding;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref binding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
        // Recomputed on every service change.
        SetVisible(binding.Data != null && binding.Data.IsComplete());
	}
}
