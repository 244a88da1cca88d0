/*
 * Keeps the player's favourite words in memory and saves them to PlayerPrefs as a JSON array of
 * {"inx": n} objects. Initialize must run first because it creates the list, and it resolves
 * stored indices through PackManager.FindWord. Nothing is saved until Save runs, except through
 * Clear.
 */
using UnityEngine;
using Belvovo;
using SimpleJSON;
using System.Collections.Generic;

public static class PDFavWords {

	static List<Word> lcWords;

	const string KEY_FAV_WORDS = "favWordsList";

	public static void Initialize()
	{
		lcWords = new List<Word>(PackManager.Words.Count);
		
		string json = PlayerPrefs.GetString(KEY_FAV_WORDS);
		if (string.IsNullOrEmpty(json))
			return;
		
		JSONArray array = JSON.Parse(json).AsArray;
		for (int a = 0; a < array.Count; a++)
		{
			JSONNode node = array[a];
			AddWord(PackManager.FindWord(node["inx"].AsInt));
		}
	}

	/// <summary>
	/// Tests membership in the in-memory list, so it also sees additions that have not been saved
	/// yet.
	/// </summary>
	public static bool IsFavWord(Word word)
	{
		return lcWords.Contains(word);
	}

	public static List<string> GetWordFromSubject(string subject)
	{
		List<string> lcRets = new List<string>();
		for (int a = 0; a < lcWords.Count; a++)
		{
			if (lcWords[a].szSubject.Equals(subject))
			{
				lcRets.Add(lcWords[a].szWord);
			}
		}

		return lcRets;
	}

	/// <summary>
	/// Takes words of any category and skips only duplicates.
	/// </summary>
	public static void AddWord(Word word)
	{
		if (lcWords.Contains(word))
			return;
		
		lcWords.Add(word);
	}

    /// <summary>
    /// Unlike AddWord, this looks words up by their text and keeps only Standard-category words;
    /// names with no match are skipped.
    /// </summary>
    public static void AddWord2(string[] wordInfo)
    {
        for (int a = 0; a < wordInfo.Length; a++)
        {
            Word temp = PackManager.FindStandardWord2(wordInfo[a]);
            if (temp != null)
            {
                if (lcWords.Contains(temp))
                    continue;

                if (temp.emCategory != Categories.Standard)
                    continue;
                lcWords.Add(temp);
            }
        }
        
    }

	public static void RemoveWord(Word word)
	{
		if (!lcWords.Contains(word))
			return;
		
		lcWords.Remove(word);
	}
	/// <summary>
	/// An out-of-range index is ignored rather than throwing.
	/// </summary>
	public static void RemoveAt(int inx)
	{
		if (inx < 0 || inx >= lcWords.Count)
			return;
		
		lcWords.RemoveAt(inx);
	}
	/// <summary>
	/// Saves the empty list at once, while Reset clears memory only.
	/// </summary>
	public static void Clear()
	{
		lcWords.Clear();
		Save();
	}
	public static Word Get(int inx)
	{
		if (inx < 0 || inx >= lcWords.Count)
			return null;
		return lcWords[inx];
	}
	public static int Count()
	{
		return lcWords.Count;
	}
	
	public static void Save()
	{
		Belvovo.JSONify.Array array = Belvovo.JSONify.CreateRootArray();
		for (int a = 0; a < lcWords.Count; a++)
		{
			Belvovo.JSONify.Node node = array.CreateNode();
			node.CreateKeyValue("inx", lcWords[a].iInx);
		}
		PlayerPrefs.SetString(KEY_FAV_WORDS, array.ToString());
	}
	public static void Reset()
	{
		lcWords.Clear();
	}
}
