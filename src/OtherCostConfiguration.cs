using CsvHelper;

/// <summary>
/// One row of the cost table: a premium cost (Cost) under its Id.
/// </summary>
public class OtherCostConfiguration
{
	public string id;
	public int cost;

	public OtherCostConfiguration(CsvReader csvReader)
	{
		csvReader.SafeTryGetField("Id", out id);
		csvReader.SafeTryGetField("Cost", out cost);
	}
}
