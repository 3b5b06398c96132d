/*
 * Shows the PurchaseInProgressWindow on the Windows layer while the Purchaser reports a purchase
 * in progress, and restores the layer from its stack once the purchase ends.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class PurchaseInProgressWindowLayerSetter : TordeRel.InitializationBehaviour
{
	LayerManager layerManager;
	Purchaser purchaser;
	
	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out layerManager), GetService(out purchaser));
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();

		if (HasChanged(purchaser, layerManager))
		{
			if (purchaser.isPurchasing)
			{
				layerManager.Set("Windows", "PurchaseInProgressWindow", true);
			}
			else if (layerManager.IsSet("Windows", "PurchaseInProgressWindow") && !purchaser.isPurchasing)
			{
				// Runs only when this window is still the one set on the layer.
				layerManager.SetFromStack("Windows");
			}
		}
	}
}
