/*
 * Asks the in-app store to restore earlier transactions when clicked.
 */
using TordeRel.InAppStore;
using UnityEngine;

using TordeRel;

public class RestorePurchasesButton : CSButton
{
	protected override void OnClicked()
	{
		InAppStore.RestoreTransactions();
	}
}
