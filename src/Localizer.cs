/*
 * Base class that stores LanguageImplementation objects by ID and routes text lookups to the
 * current one. IDs are lowercased both when stored and when looked up, so matching ignores case.
 * SetLanguage switches the language and calls SetChanged only for a registered ID. Text and
 * _LocalizeText return an error string while no language is set.
 */
using UnityEngine;
using System.Collections.Generic;
using TordeRel;

public abstract class Localizer : InitializationBehaviour
{
	/// <summary>
	/// Returned as "ERR: No language set" when no language has been chosen yet.
	/// </summary>
	public const string errorPrefix = "ERR";
	public string prefix_Desktop = "LC_DESKTOP_";
	public string prefix_noStore = "LC_NOSTORE_";
	public string identifierPrefix = "LC_";

	LanguageImplementation _currentLanguage;
	string _currentLanguageID;
	/// <summary>
	/// Keys are lowercased language IDs.
	/// </summary>
	Dictionary<string, LanguageImplementation> _languages = new Dictionary<string, LanguageImplementation>();

	public LanguageImplementation currentLanguageImplementation
	{
		get { return _currentLanguage; }
	}

	public string currentLanguage
	{
		get { return _currentLanguageID; }
		// Assigning an unknown ID is ignored apart from the error log.
		set { SetLanguage(value); }
	}

	public virtual bool SetLanguage(string languageID)
	{
		LanguageImplementation language = GetLanguageImplementation(languageID);
		if(language == null)
		{
			Debug.LogError("Language with ID '" + languageID + "' does not exist");
			return false;
		}

		// The language and SetChanged change only on success, so an unknown ID keeps the current
		// language and notifies no listeners.
		_currentLanguage = language;
		_currentLanguageID = languageID;
		SetChanged();
		return true;
	}

	public virtual LanguageImplementation GetLanguageImplementation(string languageID)
	{
		LanguageImplementation language;
		if(_languages.TryGetValue(languageID.ToLowerInvariant(), out language) == false)
			return null;

		return language;
	}

	public void AddLanguageImplementation(LanguageImplementation language)
	{
		string languageID = language.languageID;
		try
		{
			// Dictionary.Add throws on a duplicate key. The exception is logged and the first
			// implementation registered stays.
			_languages.Add(languageID.ToLowerInvariant(), language);
		}
		catch(System.ArgumentException)
		{
			Debug.LogError("Language with ID '" + languageID + "' exists already");
		}
	}

	public string Text(string textID)
	{
		return _LocalizeText(textID);
	}

	/// <summary>
	/// Virtual, so subclasses can change how a text ID is resolved.
	/// </summary>
	protected virtual string _LocalizeText(string textID)
	{
		string text;
		if(_currentLanguage != null)
		{
			text = _currentLanguage.GetText(textID);
		}
		else
		{
			Debug.LogError("No localizer language set");
			text = errorPrefix+": " + "No language set";
		}
		return text;
	}

	/// <summary>
	/// Ordinal-prefix check that is case-sensitive with the current culture. With the default,
	/// "LC_TITLE" matches and "lc_title" does not.
	/// </summary>
	public bool IsIdentifier(string text)
	{
		return text.StartsWith(identifierPrefix);
	}
}
