/*
 * Holds, in insertion order, the words missed in the per-session unit tests described below, and
 * persists them to PlayerPrefs as a JSON array of {"inx": index} objects. Initialize must run
 * first, because it allocates the list and reloads stored indices through PackManager.FindWord.
 * Words can be filtered by subject for review. Only Save and Clear write the list back.
 */
using System.Collections.Generic;
using UnityEngine;

using Belvovo;
using SimpleJSON;

/** Pass/Fail Data - 매시간 실시되는 단원 시험에서 innerVocaTest == true 혹은 subjectTest == 0 일 때 틀린 단어들 */
public static class PDSpecialMissWords
{
	private static List<Word> lcWords;
	
	private const string KEY_SPECIAL_MISS_WORDS = "specialMissWordsList";
	
	public static void Initialize()
	{
		lcWords = new List<Word>(PackManager.Words.Count);
		
		string jsonString = PlayerPrefs.GetString(KEY_SPECIAL_MISS_WORDS, null);
		if(string.IsNullOrEmpty(jsonString))
			return;
		
		JSONArray jsonArray = JSON.Parse(jsonString).AsArray;
		for(int i = 0 ; i < jsonArray.Count ; ++i)
		{
			JSONNode node = jsonArray[i];
			// Goes through AddWord, so an index stored twice appears once after loading.
			AddWord(PackManager.FindWord(node["inx"].AsInt));
		}
	}
	
	public static void AddWord(Word word)
	{
		// The only rule on insertion is uniqueness; no category filter applies.
		if(lcWords.Contains(word))
			return;
		
		lcWords.Add(word);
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
		// Writes the emptied list straight to storage.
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
	/// Matches on szSubject with case-sensitive Equals and keeps list order; no match yields an
	/// empty list.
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
	
	public static void Save()
	{
		Belvovo.JSONify.Array root = Belvovo.JSONify.CreateRootArray();
		
		for(int i = 0 ; i < lcWords.Count ; ++i)
		{
			JSONify.Node node = root.CreateNode(null);
			node.CreateKeyValue("inx", lcWords[i].iInx);
		}
		
		PlayerPrefs.SetString(KEY_SPECIAL_MISS_WORDS, root.ToString());
	}

	public static void Reset()
	{
		// Memory-only clear; call Save afterwards to drop the stored entries as well.
		lcWords.Clear();
	}
}
