/*
 * Shows its object only once the profile marks the unlimited-checkpoints shop package as bought.
 */
using System.Collections;
using TordeRel;

public class IsUnlimitedCheckpointsShopPackageBoughtVisibility : Visibility {

	private Profile profile;
	protected override IEnumerable AwakeEx () {
		return InitializationBehaviour.WaitAll (
			base.AwakeEx (),
			GetService (ref profile)
			);
	}
	protected override void OnServiceChanged () {
		base.OnServiceChanged ();
		SetVisible (profile.unlimitedCheckpointsShopPackageBought);
	}
}
