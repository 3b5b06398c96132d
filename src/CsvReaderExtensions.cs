using System;
using CsvHelper;

/// <summary>
/// Reads a field of the current row by its column name; a missing column or an unreadable value
/// gives false instead of failing the row.
/// </summary>
public static class CsvReaderExtensions
{
	public static bool SafeTryGetField<T>(this CsvReader csvReader, string name, out T value)
	{
		try {
			return csvReader.TryGetField(name, out value);
		} catch (Exception) {
			value = default(T);
			return false;
		}
	}

	/// <summary>
	/// Reads the column as the enum member of that name; on failure the value is the enum's default.
	/// </summary>
	public static bool SafeTryGetEnum<T>(this CsvReader csvReader, string name, out T value) where T : struct
	{
		string text;
		value = default(T);
		return csvReader.SafeTryGetField(name, out text) && Enum.TryParse(text, true, out value);
	}
}

/// <summary>
/// The ref form of SafeTryGetField: the value stays as it is unless the column is read.
/// </summary>
public static class CsvReaderRefExtensions
{
	public static bool SafeTryGetField<T>(this CsvReader csvReader, string name, ref T value)
	{
		T read;
		if (!csvReader.SafeTryGetField(name, out read)) return false;
		value = read;
		return true;
	}
}
