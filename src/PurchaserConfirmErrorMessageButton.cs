/*
 * Clears the Purchaser's error message when clicked or when the Android back button is pressed;
 * the back-button subscription, made after the services arrive, is removed in OnDestroyEx.
 */
using System.Collections;
using TordeRel;

/// <summary> 
/// Button that confirms the error message of the Purchaser.
/// </summary>
public class PurchaserConfirmErrorMessageButton : CSButton
{
	Purchaser purchaser;
    AndroidBackButton androidBackButton;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out purchaser), GetService(out androidBackButton));

        androidBackButton.onButtonPress += OnClicked;
	}

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();

        androidBackButton.onButtonPress -= OnClicked;
    }

    protected override void OnClicked()
	{
		purchaser.ConfirmErrorMessage();
	}
}
