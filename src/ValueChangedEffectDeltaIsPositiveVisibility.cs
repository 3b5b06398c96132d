/*
 * Shows its object only while the ValueChangedEffect service's delta is not negative, re-checked
 * whenever services change.
 */
using TordeRel;

public class ValueChangedEffectDeltaIsPositiveVisibility : Visibility
{
	private ValueChangedEffect valueOffsetEffect;
	
	protected override System.Collections.IEnumerable AwakeEx()
	{
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out valueOffsetEffect)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// A zero delta counts as visible.
		SetVisible(valueOffsetEffect.delta >= 0);
	}
}
