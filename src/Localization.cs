/*
 * Picks the active language on first access and serves its strings, fonts and font materials. The
 * Instance getter finds the scene's Localization and runs SetAutomatic. That method reads the
 * saved choice or the system language, skips disabled languages, saves the result and initializes
 * both the current and the default language. Localize reads from the current language, which
 * itself falls back to the default. Fonts and materials stay cached in static fields until
 * ResetFont clears them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Localization : MonoBehaviour
{
	private static Localization _instance = null;
	public static Localization Instance
	{
		get
		{
			// Lazy lookup: only a successful find runs SetAutomatic. If no Localization is in the
			// scene, this returns null and the next access searches again.
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (_instance != null)
				{
	                _instance.SetAutomatic();
				}
			}
			return _instance;
		}
	}

	public string layerName;
    public Language.eLanguage defaultLanguageId;
	[System.NonSerialized]
    public Language defaultLanguage;
    Language.eLanguage currentLanguageId;
    Language currentLanguage;
    public List<Language> languages = new List<Language>();

    void SetAutomatic()
    {
        // A value of -1 means nothing is saved. The system language then picks the id, and any
        // system language not listed maps to English.
        int langId = PlayerPrefs.GetInt("Lang", -1);

        if (langId == -1)
        {
			SystemLanguage systemLanguage = Application.systemLanguage;
			switch (systemLanguage)
			{
				case SystemLanguage.English:
	                langId = (int)Language.eLanguage.English;
	                break;
				case SystemLanguage.French:
	                langId = (int)Language.eLanguage.French;
	                break;
				case SystemLanguage.Italian:
	                langId = (int)Language.eLanguage.Italian;
	                break;
				case SystemLanguage.German:
	                langId = (int)Language.eLanguage.German;
	                break;
				case SystemLanguage.Spanish:
	                langId = (int)Language.eLanguage.Spanish;
	                break;
				case SystemLanguage.Portuguese:
	                langId = (int)Language.eLanguage.Portugal;
	                break;
				case SystemLanguage.Russian:
	                langId = (int)Language.eLanguage.Russian;
	                break;
				case SystemLanguage.Korean:
	                langId = (int)Language.eLanguage.Korean;
	                break;
				case SystemLanguage.Chinese:
	                langId = (int)Language.eLanguage.Chinese;
	                break;
				case SystemLanguage.Japanese:
	                langId = (int)Language.eLanguage.Japanese;
	                break;
				case SystemLanguage.Hungarian:
	                langId = (int)Language.eLanguage.Hungarian;
	                break;
				case SystemLanguage.Indonesian:
	                langId = (int)Language.eLanguage.Indonese;
	                break;
				case SystemLanguage.Turkish:
	                langId = (int)Language.eLanguage.Turkish;
	                break;
				case SystemLanguage.Thai:
	                langId = (int)Language.eLanguage.Thai;
	                break;
	            default:
	                langId = (int)Language.eLanguage.English;
	                break;
	        }
        }

        Debug.Log("Lang = " + ((Language.eLanguage)langId).ToString());

        // GetLanguage must find an entry for langId. If that entry is disabled, starting from -1
        // makes ChangeNextLanguage test ids from 0 upward and take the first enabled one.
        if (GetLanguage((Language.eLanguage)langId).Enabled == false)
        {
            currentLanguageId = (Language.eLanguage)(-1);
            ChangeNextLanguage();
            langId = (int)currentLanguageId;
        }

        PlayerPrefs.SetInt("Lang", langId);

        SetLanguage((Language.eLanguage)langId);

        // defaultLanguage is NonSerialized and set only here, so Language.GetWord's fallback needs
        // SetAutomatic to have run.
        defaultLanguage = GetLanguage(defaultLanguageId);
        defaultLanguage.Init();
    }

    /// <summary>
    /// The setter changes only the id. currentLanguage and the saved preference stay as they were,
    /// so Localize keeps using the old entries.
    /// </summary>
    public Language.eLanguage CurrentLanguageId
    {
        get
        {
            return currentLanguageId;
        }
        set
        {
	        currentLanguageId = value;
        }
    }

    /// <summary>
    /// Initializes the chosen language and saves its int value under Lang. It does not clear the
    /// cached font or material.
    /// </summary>
    public void SetLanguage(Language.eLanguage language)
    {
        currentLanguageId = language;

        currentLanguage = GetLanguage(currentLanguageId);
        currentLanguage.Init();

        PlayerPrefs.SetInt("Lang", (int)currentLanguageId);
    }

    /// <summary>
    /// Linear search that returns null when no entry has that id, so every id this class passes in
    /// must have an entry in languages.
    /// </summary>
    Language GetLanguage(Language.eLanguage langId)
    {
        foreach (Language l in languages)
        {
            if (l.language == langId)
            {
                return l;
            }
        }

        return null;
    }

    /// <summary>
    /// Steps to the next enabled id, wrapping from the last language back to English. From Thai it
    /// goes to English, or past English if that is disabled. At least one entry must be enabled for
    /// the loop to stop.
    /// </summary>
    public void ChangeNextLanguage()
    {
        do
        {
        	currentLanguageId = currentLanguageId + 1;
	        if (currentLanguageId == Language.eLanguage.MAX) currentLanguageId = 0;
        }
        while (GetLanguage(currentLanguageId).Enabled == false);

		// Clears the static caches so that the next GetFont and GetMaterial calls load for the new
		// language.
		ResetFont();

        SetLanguage(currentLanguageId);
    }

    public bool IsLocalizableLanguage()
    {
        return true;
    }

	static public string Localize(string key)
	{
		return Instance.currentLanguage.GetWord(key);
	}


	/// <summary>
	/// Static caches shared by every caller. The switches in GetFont and GetMaterial only decide
	/// what to load while the cache is empty.
	/// </summary>
	static Font general_font;
	static Material general_material;

	public static void ResetFont()
	{
		general_font = null;
		general_material = null;
	}

	public static Font GetFont()
	{
		// English loads norwester. French, Italian, German, Spanish, Portuguese and Hungarian load
		// font_general. Every other language, such as Russian, loads CaviarDreams.
		switch (Localization.Instance.currentLanguageId)
		{
			case Language.eLanguage.English:
			    if (general_font == null) general_font = Resources.Load<Font>("norwester");
				break;
			case Language.eLanguage.French:
			    if (general_font == null) general_font = Resources.Load<Font>("font_general");
				break;
			case Language.eLanguage.Italian:
			    if (general_font == null) general_font = Resources.Load<Font>("font_general");
				break;
			case Language.eLanguage.German:
			    if (general_font == null) general_font = Resources.Load<Font>("font_general");
				break;
			case Language.eLanguage.Spanish:
			    if (general_font == null) general_font = Resources.Load<Font>("font_general");
				break;
			case Language.eLanguage.Portugal:
			    if (general_font == null) general_font = Resources.Load<Font>("font_general");
				break;
			case Language.eLanguage.Hungarian:
			    if (general_font == null) general_font = Resources.Load<Font>("font_general");
				break;
			default:
			    if (general_font == null) general_font = Resources.Load<Font>("CaviarDreams");
				break;
		}

		return general_font;
	}
    public static Material GetMaterial()
    {
        // Uses the same grouping as GetFont, loading the material that matches each font.
        switch (Localization.Instance.currentLanguageId)
        {
        case Language.eLanguage.English:
            if (general_material == null) general_material = Resources.Load<Material>("m_norwester");
            break;
        case Language.eLanguage.French:
            if (general_material == null) general_material = Resources.Load<Material>("font_general_m");
            break;
        case Language.eLanguage.Italian:
            if (general_material == null) general_material = Resources.Load<Material>("font_general_m");
            break;
        case Language.eLanguage.German:
            if (general_material == null) general_material = Resources.Load<Material>("font_general_m");
            break;
        case Language.eLanguage.Spanish:
            if (general_material == null) general_material = Resources.Load<Material>("font_general_m");
            break;
        case Language.eLanguage.Portugal:
            if (general_material == null) general_material = Resources.Load<Material>("font_general_m");
            break;
        case Language.eLanguage.Hungarian:
            if (general_material == null) general_material = Resources.Load<Material>("font_general_m");
            break;
        default:
            if (general_material == null) general_material = Resources.Load<Material>("m_CaviarDreams");
            break;
        }

        return general_material;
    }

	/// <summary>
	/// Returns a three-letter label for each language. MAX or any value outside the enum gives an
	/// empty string.
	/// </summary>
	public static string GetLangName(Language.eLanguage langId)
	{
		switch (langId)
		{
		case Language.eLanguage.English:
			return "ENG";
		case Language.eLanguage.French:
			return "FRA";
		case Language.eLanguage.Italian:
			return "ITA";
		case Language.eLanguage.German:
			return "GER";
		case Language.eLanguage.Spanish:
			return "ESP";
		case Language.eLanguage.Portugal:
			return "POR";
		case Language.eLanguage.Russian:
			return "RUS";
		case Language.eLanguage.Japanese:
			return "JAP";
		case Language.eLanguage.Korean:
			return "KOR";
		case Language.eLanguage.Chinese:
			return "CHN";
		case Language.eLanguage.Hungarian:
			return "HUN";
		case Language.eLanguage.Turkish:
			return "TUR";
		case Language.eLanguage.Thai:
			return "THA";
		case Language.eLanguage.Indonese:
			return "IND";
		default:
			return string.Empty;
		}
	}
}
