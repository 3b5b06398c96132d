/// <summary> 
/// Binds the error message of the Purchaser.
/// </summary>
public class PurchaserErrorBinding : TordeRel.ServiceToBinding<Purchaser, string>
{
	protected override string GetData(Purchaser source)
	{
		// Null when no error is pending or after it has been confirmed.
		return source.error;
	}
}
