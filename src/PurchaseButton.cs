using System.Collections;
using TordeRel;

/// <summary>
/// Button of the shop that buys the in-app package of its product id through the Purchaser.
/// </summary>
public class PurchaseButton : CSButton
{
	public string productId;

	Purchaser purchaser;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out purchaser));
	}

	protected override void OnClicked()
	{
		purchaser.Purchase(productId);
	}
}
