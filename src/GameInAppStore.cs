using TordeRel.InAppStore;

/// <summary>
/// The game's store, which knows the payment provider that purchases on Android go through.
/// </summary>
public class GameInAppStore : InAppStore
{
	public InAppStore.AndroidPaymentProvider androidPaymentProvider;
}
