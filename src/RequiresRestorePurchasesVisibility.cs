/*
 * Shows its object only when an in-app store implementation exists and does not restore
 * transactions automatically, and re-evaluates this on every service change.
 */
using System.Collections;

using TordeRel;
using TordeRel.InAppStore;

public class RequiresRestorePurchasesVisibility : Visibility
{
	protected override IEnumerable AwakeEx ()
	{
		return WaitAll(base.AwakeEx ());
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		IInAppStoreImplementation implementation = InAppStore.GetImplementation();
		bool implies = false;
		
		if (implementation != null)
		{
			InAppStoreImplementationFeatures features = implementation.GetSupportedFeatures();
			implies = !features.automaticallyRestoresTransactions;
		}

		SetVisible(implies);
	}
}
