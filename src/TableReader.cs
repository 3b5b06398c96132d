/*
 * Parses tab-delimited text into a jagged string array: rows are split on CRLF and cells on tabs.
 * A cell that starts with a quote has its first and last characters removed, and doubled quotes
 * become single ones. TableReader exposes the rows by index.
 */
using System;

public class TableReader
{
	protected string [][] _table;

	public string[] GetRow(int row)
	{
		return _table[row];
	}
	
	public int rowCount
	{
		get { return _table.Length; }
	}
}
public class TabDelimitedTableReader : TableReader
{
	public TabDelimitedTableReader(string txt)
	{
		_ParseTabDelimited(txt);
	}

	void _ParseTabDelimited(string txt)
	{
		// Only "\r\n" ends a row. A lone "\n" stays inside a cell, and text ending in CRLF yields
		// a final row holding one empty cell.
		string [] lines = txt.Split(new [] { "\r\n" }, StringSplitOptions.None);
		int lineCount = lines.Length;

		_table = new string [lineCount][];

		for(int i = 0; i < lineCount; ++i)
		{
			string line = lines[i];

			_table[i] = line.Split('\t');

			for(int j = 0; j < _table[i].Length; ++j)
			{
				string col = _table[i][j];
				// Example: the cell "a""b" wrapped in quotes becomes a""b here and then a"b below.
				if(col.StartsWith("\""))
				{
					col = col.Substring(1, col.Length - 2);
				}
				col = col.Replace("\"\"", "\"");
				_table[i][j] = col;
			}
		}
	}
}
