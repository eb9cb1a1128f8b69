/*
 * Holds one language's entries and answers lookups by key, falling back to the default language on
 * Localization when an entry is missing or blank. Init must run before lookups. It indexes the
 * list into a dictionary and, if asked, loads picture entries as textures.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Language
{
	/// <summary>
	/// Localization stores these values as ints in PlayerPrefs, so reordering them changes saved
	/// choices. MAX counts the languages and is the wraparound point.
	/// </summary>
	public enum eLanguage
	{
		English,	//en - англ
		French,		//fr - французский
		Italian,	//it
		German,		//de
		Spanish,	//es
		Portugal,	//pt
		Russian,	//ru
		Korean,		//ko
		Chinese,	//zh
		Japanese,	//ja
		Hungarian,	//hu
		Indonese,	//in
		Turkish,	//tr
		Thai,		//th
		MAX
	}

	[System.Serializable]
	public class Word
	{
		public string key;
		public string val;
		public bool isPic;
		public string fontName;
		public Word(string key, string val, bool isPic, string fontName)
		{
			this.key = key;
			this.val = val;
			this.isPic = isPic;
			this.fontName = fontName;
		}
		public Word(string key, string val, bool isPic)
		{
			this.key = key;
			this.val = val;
			this.isPic = isPic;
			this.fontName = "default";
		}
	}

	public eLanguage language;
	public bool Enabled;
	public bool PreloadTextures = false;

	public List<Word> dictionary = new List<Word>();
	Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
	Dictionary<string, Word> dict_fast = new Dictionary<string, Word>();

	public void Init()
	{
		foreach (Word w in dictionary)
		{
			// When keys repeat, the first entry wins, and running Init again adds nothing that is
			// already present.
			if (!dict_fast.ContainsKey(w.key)) dict_fast.Add(w.key, w);
		}

		if (PreloadTextures)
		{
			foreach (Word w in dictionary)
			{
				if (w.isPic)
				{
					Texture2D texture = (Texture2D)Resources.Load(language + "/" + w.val, typeof(Texture2D));
                    if (!textures.ContainsKey(w.key)) textures.Add(w.key, texture);
				}
			}
		}
	}

	/// <summary>
	/// A blank value in a non-default language returns the default language's value. A key missing
	/// from the default language yields an empty string. Literal \n sequences become line breaks.
	/// </summary>
	public string GetWord(string key)
	{
		if (key != null)
		{
			if (dict_fast.ContainsKey(key))
			{
				if (dict_fast[key].val.Trim() == string.Empty && language != Localization.Instance.defaultLanguageId)
				{
					return Localization.Instance.defaultLanguage.GetWord(key);
				}
				
                return "" + dict_fast[key].val.Replace("\\n", "\n");
			}
			else
			{
				if (language != Localization.Instance.defaultLanguageId)
				{
					return Localization.Instance.defaultLanguage.GetWord(key);
				}

				return string.Empty;
			}
		}

		return string.Empty;
	}

    /// <summary>
    /// Reads only textures cached by Init. PreloadTextures must be on and the key must be a picture
    /// entry, or the dictionary indexer throws.
    /// </summary>
    public Texture2D GetPic(string key)
	{
		return textures[key];
	}
}
