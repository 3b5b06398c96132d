/*
 * Chooses the startup language for ConfigurableLocalizer once the service is available.
 * SetLanguage tries sources in a fixed order: the inspector field, then PlayerPrefs, then the OS
 * language, then the fallback. It stops at the first ID the localizer has an implementation for.
 * Device language codes are mapped to localizer names by _Translate_Language_Code. A cheat GUI
 * section also lists every localisation as a button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TordeRel;
using TordeRel.CheatGui;
using Cursor = TordeRel.CheatGui.Cursor;

public class LanguageSelector : InitializationBehaviour
{
	public string fallbackLanguage = "English";
	public string setToLanguage;
	public bool setFromOS = true;
	public bool setFromPlayerPrefs;
	
	private ConfigurableLocalizer configurableLocalizer;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(ref configurableLocalizer, null, false, true));

		SetLanguage();
	}

	bool _IsStringEmpty(string s)
	{
		return string.IsNullOrEmpty(s) || s.Trim().Length == 0;
	}

	/// <summary>
	/// Each source is tried only if enabled and non-empty. A source whose language is not
	/// registered falls through to the next one instead of failing.
	/// </summary>
	public void SetLanguage()
	{
		string langID = string.Empty;

		//Set Language on Compiler field
		if(!_IsStringEmpty(setToLanguage))
		{
			if(_SelectLanguage(setToLanguage))
				return;
		}

		if(setFromPlayerPrefs)
		{
			// PlayerPrefs.GetString returns an empty string for a missing key, which the Length
			// check skips.
			langID = PlayerPrefs.GetString("language");
			if(langID.Length > 0)
			{
				Debug.Log("PlayerPref Language: " + langID);
				if(_SelectLanguage(langID))
					return;
			}
		}

		if(setFromOS)
		{
			// In the editor the SystemLanguage enum name is used as the ID. On a device the code
			// from AndroidHelper is mapped to a localizer name first.
			if(Application.isEditor)
			{
				langID = Application.systemLanguage.ToString();
			}
			else
			{
				langID = AndroidHelper.GetSystemLanguage();
				langID = _Translate_Language_Code(langID, false);
			}

			Debug.Log("OS Language: " + langID);
			if(_SelectLanguage(langID))
				return;
		}
		
		// The last step's result is not checked. If even this ID is unregistered, _SelectLanguage
		// only logs and no language is set.
		if(_IsStringEmpty(fallbackLanguage))
		{
			_SelectLanguage("English");
		}
		else
		{
			_SelectLanguage(fallbackLanguage);
		}
	}

	/// <summary>
	/// Selects only IDs that GetLanguageImplementation resolves, so SetLanguage here never reaches
	/// its error path.
	/// </summary>
	private bool _SelectLanguage(string langID)
	{
		if(configurableLocalizer.GetLanguageImplementation(langID) != null)
		{
			configurableLocalizer.SetLanguage(langID);
			return true;
		}
		else
		{
			Debug.Log("Language implementation not found: " + langID);
			return false;
		}
	}

	/// <summary>
	/// Example: "zh_tw" gives "zh". Codes of two characters or fewer come back unchanged.
	/// </summary>
	private string _GetLanguageWithoutDialect(string lang)
	{
		if(lang.Length <= 2)
			return lang;

		return lang.Substring(0,2);
	}

	/// <summary>
	/// Skips the separator at index 2. For example, "zh_tw" gives "tw", while "en" and "zh_" give
	/// an empty string.
	/// </summary>
	private string _GetDialect(string lang)
	{
		if(lang.Length <= 3)
			return string.Empty;

		return lang.Substring(3);
	}

	private string _Translate_Language_Code(string langID, bool iOS)
	{
		// Lowercased first, so "ZH_TW" and "zh_tw" map the same way.
		langID = langID.ToLowerInvariant();
		if(langID.Length == 0)
			return langID;

		string lang = _GetLanguageWithoutDialect(langID);
		string dialect = _GetDialect(langID);

		// see description about language codes: http://developer.android.com/reference/java/util/Locale.html
		switch(lang)
		{
		case "en":
			return "English";
		case "de":
			return "German";
		case "fr":
			return "French";
		case "zh":
			// Android marks traditional Chinese by the region "tw", the iOS branch by the script
			// "hant". Its only caller passes false.
			if(iOS == false)
			{
				if(dialect == "tw")
					return "Chinese_Traditional";
			}
			else
			{
				if(dialect == "hant")
					return "Chinese_Traditional";
			}
			return "Chinese";
		case "it":
			return "Italian";
		case "ja":
			return "Japanese";
		case "ko":
			return "Korean";
		// "kr" is accepted as well as "ko".
		case "kr":
			return "Korean";
		case "ru":
			return "Russian";
		case "es":
			return "Spanish";
		case "pt":
			return "Portuguese";
		case "tr":
			return "Turkish";
		case "nl":
			return "Dutch";
		}
		// fallback
		Debug.Log("Unknown language: " + langID);
		// Any unlisted code, for example "sv", ends as English.
		return "English";
	}
	
	/// <summary>
	/// Adds one button per localisation name. Pressing one calls SetLanguage directly and skips the
	/// precedence chain.
	/// </summary>
	[CheatGuiCustomContent]
	Cursor ChangeLanguage(Cursor cursor)
	{
		foreach(string s in configurableLocalizer.localisations.Select(l => l.name))
		{
			Rect r = cursor.Allocate(CheatGui.buttonHeight);

			if(GUI.Button(r, s))
			{
				configurableLocalizer.SetLanguage(s);
			}
		}
		return cursor;
	}
}
