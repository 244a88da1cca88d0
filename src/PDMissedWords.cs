/*
 * Holds the missed-word list in memory and persists it to PlayerPrefs as a JSON array of {"inx":
 * index} objects. Initialize creates the list and refills it from storage, so it must run before
 * any other call. Words enter through AddWord or AddWord2 and can be queried by subject, either as
 * Word objects or as their text. Changes persist only when Save is called; Clear is the one
 * mutator that saves by itself.
 */
using System.Collections.Generic;
using UnityEngine;

using Belvovo;
using SimpleJSON;

/** Pass/Fail Data - 오답노트 */
public static class PDMissedWords
{
	private static List<Word> lcWords;
	
	private const string KEY_MISSED_WORDS = "missedWordsList";
	
	public static void Initialize()
	{
		lcWords = new List<Word>(PackManager.Words.Count);
		
		string jsonString = PlayerPrefs.GetString(KEY_MISSED_WORDS, null);
		if(string.IsNullOrEmpty(jsonString))
			return;
		
		JSONArray jsonArray = JSON.Parse(jsonString).AsArray;
		for(int i = 0 ; i < jsonArray.Count ; ++i)
		{
			JSONNode node = jsonArray[i];
			// Each stored index is resolved through PackManager.FindWord and added through
			// AddWord, which drops repeated indices.
			AddWord(PackManager.FindWord(node["inx"].AsInt));


		}
	}
	
	public static void AddWord(Word word)
	{
		// Only duplicates are refused here; unlike AddWord2, there is no category check, so words
		// of any category can be stored.
		if(lcWords.Contains(word))
			return;

		lcWords.Add(word);
	}
	
	public static void AddWord2(string[] wordInfo)
	{
		
		for(int i = 0; i < wordInfo.Length; i++)
		{
			// Strings that FindStandardWord2 cannot resolve are skipped, as are duplicates and
			// words outside the Standard category.
			Word word = PackManager.FindStandardWord2(wordInfo[i]);
			if(word != null)
			{
				if(lcWords.Contains(word)) {
					continue;
				}

				if (word.emCategory != Categories.Standard) {
					continue;
				}
				lcWords.Add(word);
			}
		}
	}
	
	public static void RemoveWord(Word word)
	{
		if(lcWords.Contains(word) == false)
			return;
		
		lcWords.Remove(word);
	}
	
	public static void RemoveAt(int inx)
	{
		if(inx < 0 || inx >= lcWords.Count)
			return;
		
		lcWords.RemoveAt(inx);
	}
	
	public static void Clear()
	{
		// Clear also saves the empty list, whereas Reset leaves the stored copy untouched.
		lcWords.Clear();
		
		Save();
	}
	
	public static Word Get(int inx)
	{
		if(inx < 0 || inx >= lcWords.Count)
			return null;
		
		return lcWords[inx];
	}
	
	public static int Count()
	{
		return lcWords.Count;
	}
	
	
	

	/// <summary>
	/// Returns, in list order, the words whose szSubject equals the subject's szSubject. The result
	/// is empty when nothing matches.
	/// </summary>
	public static List<Word> GetFromSubject(Subject subject)
	{
		List<Word> lc = new List<Word>();
		for(int i = 0; i < lcWords.Count;i++)
		{
		
			if(lcWords[i].szSubject.Equals(subject.szSubject))
			{
				lc.Add(lcWords[i]);
			}
		}
		return lc; 
	}
	/// <summary>
	/// Applies the same filter, but keyed by a raw subject string and returning only each word's
	/// text.
	/// </summary>
	public static List<string> GetWordFromSubject(string subject)
	{
		List<string> lc = new List<string>();
		
		
		for(int i = 0; i < lcWords.Count;i++)
		{
		
			if(lcWords[i].szSubject.Equals(subject))
			{
				lc.Add(lcWords[i].szWord);
			}
		}
		return lc; 
	}

	public static void Save()
	{
		Belvovo.JSONify.Array root = Belvovo.JSONify.CreateRootArray();
		
		for(int i = 0 ; i < lcWords.Count ; ++i)
		{
			JSONify.Node node = root.CreateNode(null);
			node.CreateKeyValue("inx", lcWords[i].iInx);
		}
		
		PlayerPrefs.SetString(KEY_MISSED_WORDS, root.ToString());
	}

	public static void Reset()
	{
		// Clears memory only; the PlayerPrefs entry remains until Save runs.
		lcWords.Clear();
	}
}
