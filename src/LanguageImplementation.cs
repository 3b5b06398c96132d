/*
 * Holds one language's texts in a dictionary keyed by trimmed, lowercased text ID. The dictionary
 * is filled row by row from a tab-delimited table and queried by GetText. Lookups try a
 * desktop-prefixed ID on non-touch platforms, then a no-store-prefixed ID, then the ID itself, so
 * a platform variant overrides the plain entry when present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageImplementation
{
	private string _languageID;
	private Dictionary<string, string> _text = new Dictionary<string, string>();
	private Localizer localizer;

	public LanguageImplementation( Localizer localizer, string languageID )
	{
		this.localizer = localizer;
		
		_languageID = languageID;
	}
	
	public string languageID
	{
		get
		{
			return _languageID;
		}
	}
	
	public Dictionary<string, string> textDictionary
	{
		get
		{
			return _text;
		}
	}
	
	/// <summary>
	/// Keys are trimmed and lowercased, so 'Hello ' and 'hello' collide: the second add throws
	/// ArgumentException, which is logged as a duplicate, and the first text is kept. Blank IDs are
	/// skipped, and a null ID throws from Trim.
	/// </summary>
	public void AddText(string textID, string text)
	{
		if (string.IsNullOrEmpty(textID.Trim()))
		{
			return;
		}
		
		try
		{
			string key = textID.Trim();
			_text.Add(key.ToLowerInvariant(), text);
			
			if (textID.Length != key.Length)
			{
				Debug.LogWarning(string.Format("TextID with spaces in language {0}: '{1}'", languageID, textID));
			}
		}
		catch (ArgumentException)
		{
			Debug.LogError(string.Format("Duplicate entry in language {0} with textID '{1}'", languageID, textID)); 
		}
	}
	
	public string GetText( string textID )
	{
		if (string.IsNullOrEmpty(textID))
		{
			Debug.LogError("Unknown textID: '" + textID + "'");
	       	return string.Empty;
		}
		
		// try to get the desktop specific text first.
		
		bool shouldBeDesktop = !DeviceInput.IsPlatformWithTouchInput();
		
		if (shouldBeDesktop)
		{
			string prefix_Desktop = localizer.prefix_Desktop;
			// Replaces the first identifierPrefix.Length characters of textID with the desktop
			// prefix; an ID shorter than the identifier prefix makes Substring throw.
			string textID_withDesktopPrefix =  prefix_Desktop + textID.Substring(localizer.identifierPrefix.Length);

			string desktop_TextForID;
			if (_text.TryGetValue(textID_withDesktopPrefix.ToLowerInvariant(), out desktop_TextForID))
			{
				return desktop_TextForID;
			}
		}
		

		// If there is no store specific TextID for the current environment, then fetch it
		// by requesting its NOSTORE identifier
		string prefix_NoStore = localizer.prefix_noStore;
		string textID_withNoStorePrefix =  prefix_NoStore + textID.Substring(localizer.identifierPrefix.Length);
		
		string noStore_TextForID;
		if (_text.TryGetValue(textID_withNoStorePrefix.ToLowerInvariant(), out noStore_TextForID))
		{
			return noStore_TextForID;
		}
		
		
		// if no text is found, then request the unaltered textID
		string txt;
		// An ID found under none of the three keys yields 'ERR:' plus the ID, so the gap shows on
		// screen rather than as blank text.
		if (!_text.TryGetValue(textID.ToLowerInvariant(), out txt))
		{
			txt = "ERR:" + textID;
			Debug.LogError("Unknown textID: '" + textID + "'");
		}
		return txt;
	}
	
	public void ClearTexts()
	{
		_text.Clear();
	}
	
	 
	internal void LoadTextsFromTabDelimitedTable( string text )
	{
		TabDelimitedTableReader reader = new TabDelimitedTableReader( text );

		var rowCount = reader.rowCount;
		
		for ( int i = 0; i < rowCount; ++i )
		{
			string[] row = reader.GetRow( i );
			
			// Rows with fewer than two columns are skipped, and columns beyond the second are
			// ignored.
			if ( row.Length >= 2 )
			{
				AddText( row[0], row[1] );
			}
		}
	}
}
