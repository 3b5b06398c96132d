using UnityEngine;
using TordeRel;

/// <summary>
/// Manages loading text data and providing text in the game.
/// </summary>
public class ConfigurableLocalizer : Localizer
{
	[System.Serializable]
	public class LanguageNameAndTextFile
	{
		public string name;
		public TextAsset textFile;
	}
	
	public LanguageNameAndTextFile[] localisations;
	
	private bool _languagesLoaded = false;
	
	/// <summary> Returns whether the Localizer has loaded and initialized all languages. </summary>
	public bool IsInitialized()
	{
		return _languagesLoaded;
	}
	
	// this call is necessary(!) for nondynamic localizers to load the language data content to the language implementations.
	public void Initialize()
	{
		_ValidateLanguagesLoaded();
	}
	
	protected override System.Collections.IEnumerable AwakeEx ()
	{
		yield return WaitAll(base.AwakeEx());
		
		Initialize();
	}
	
	private void _ValidateLanguagesLoaded()
	{
		if (_languagesLoaded)
		{
			return;
		}
		
		// Marked loaded before loading, so a repeated or nested call never loads twice. An empty
		// list is also treated as loaded.
		_languagesLoaded = true;
		
		if (localisations.Length == 0)
		{
			Debug.LogError("No languages implemented");
		}
		else
		{
			foreach (var localisation in localisations)
			{
				LoadLocalisationTexts(localisation.name, localisation.textFile);
			}
		}
	}
	
	/// <summary>
	/// Each call adds a new implementation for the language. textTabTable must not be null.
	/// </summary>
	public void LoadLocalisationTexts(string languageID, TextAsset textTabTable)
	{
		LanguageImplementation language = new LanguageImplementation(this, languageID);
		
		language.LoadTextsFromTabDelimitedTable(textTabTable.text);
		
		AddLanguageImplementation( language );
	}
	
	public override bool SetLanguage(string languageID)
	{
		// Loads lazily, so callers that run before AwakeEx still find the languages.
		_ValidateLanguagesLoaded();
		
		if (base.SetLanguage(languageID))
		{
			return true;
		}
		
		return false;
	}
	
	public override LanguageImplementation GetLanguageImplementation(string languageID) 
	{
		_ValidateLanguagesLoaded();
		
		return base.GetLanguageImplementation(languageID);
	}
}
