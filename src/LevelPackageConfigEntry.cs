using CsvHelper;

/// <summary>
/// One row of the level package table: Name and the packages to finish first (PrePackages,
/// separated by ';').
/// </summary>
public class LevelPackageConfigEntry
{
	public string name;
	public string[] prePackages;

	public LevelPackageConfigEntry(CsvReader csvReader)
	{
		csvReader.SafeTryGetField("Name", out name);
		prePackages = TargetConfigEntry.ReadList(csvReader, "PrePackages");
	}
}
