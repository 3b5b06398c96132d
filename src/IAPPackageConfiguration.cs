using System.Globalization;
using CsvHelper;

/// <summary>
/// One row of the coin package table: the store product Id, its Type, the Amount granted, its
/// 1-based Index and its Price until the store reports one. A CurrencyType column changes the
/// value carried over to the following rows.
/// </summary>
public class IAPPackageConfiguration
{
	public enum IAPPackageType { COINS, MENERGYBOOST, UNLIMITED_CHECKPOINTS }

	public string id;
	public IAPPackageType iapPackageType;
	public int amount;
	public int index;
	public RealMoney cost;

	public IAPPackageConfiguration(CsvReader csvReader, ref int currencyType)
	{
		csvReader.SafeTryGetField("Id", out id);
		csvReader.SafeTryGetEnum("Type", out iapPackageType);
		csvReader.SafeTryGetField("Amount", out amount);
		csvReader.SafeTryGetField("Index", out index);
		csvReader.SafeTryGetField("CurrencyType", ref currencyType);
		double price;
		csvReader.SafeTryGetField("Price", out price);
		cost = new RealMoney(price, price.ToString(CultureInfo.InvariantCulture), string.Empty);
	}
}
