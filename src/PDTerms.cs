/*
 * Keeps the list of completed terms and persists it to PlayerPrefs as a JSON array of objects
 * holding grade index and range bounds. Initialize resolves each stored triple through
 * PackManager.FindTerm and drops any that no longer resolve. The SetTermComplete variants turn a
 * list of "Y" flags into term lookups, each with its own fixed mapping from position to grade and
 * range. All of them refuse duplicates, and none of them saves.
 */
using System.Collections.Generic;
using UnityEngine;

using Belvovo;
using SimpleJSON;

/** Pass/Fail Data - 중간/기말 배포용 K-리스트 */
public static class PDTerms
{
	private static List<Term> lcTerms;
	
	private const string KEY_COMPLETE_TERMS = "completedTerms";
	
	public static void Initialize()
	{
		lcTerms = new List<Term>();
		
		string jsonString = PlayerPrefs.GetString(KEY_COMPLETE_TERMS, string.Empty);
		if(!string.IsNullOrEmpty(jsonString))
		{
			JSONArray jsonArray = JSON.Parse(jsonString).AsArray;
			for(int i = 0 ; i < jsonArray.Count ; ++i)
			{
				JSONNode node = jsonArray[i];
				
				// A term is identified by its owner's grade index plus its min and max indices,
				// which are the same three values Save writes.
				int iGradeInx = node["grade_inx"].AsInt;
				int iRangeMin = node["range_min"].AsInt;
				int iRangeMax = node["range_max"].AsInt;
				Term term = PackManager.FindTerm(iGradeInx, iRangeMin, iRangeMax);
				if(term != null)
					lcTerms.Add(term);
			}
		}
	}
	
	public static void Save()
	{
		Belvovo.JSONify.Array root = Belvovo.JSONify.CreateRootArray();
		
		for(int i = 0 ; i < lcTerms.Count ; ++i)
		{
			Term term = lcTerms[i];
			JSONify.Node node = root.CreateNode(null);
			// The grade comes from the term's owner, so the term must have a non-null cOwner to be
			// saved.
			node.CreateKeyValue("grade_inx", term.cOwner.iGradeIndex);
			node.CreateKeyValue("range_min", term.iMinInx);
			node.CreateKeyValue("range_max", term.iMaxInx);
		}
		
		PlayerPrefs.SetString(KEY_COMPLETE_TERMS, root.ToString());
	}

	public static bool IsTermComplete(Term term)
	{
		return lcTerms.Contains(term);
	}
	
	public static void SetTermComplete(Term term)
	{
		if(IsTermComplete(term) == true)
			return;
		else
			lcTerms.Add(term);
		
		
		
	}
	public static void SetTermComplete2(List<string> passInfo)
	{
		Term term;
		for(int i = 0; i < passInfo.Count; i++)
		{
			if(passInfo[i] == "Y")
			{
				Debug.Log(i);
				// Positions come in blocks of eight per grade, each covering a 5-wide range. For
				// example, i=9 gives FindTerm(1, 5, 10) and i=17 gives FindTerm(2, 5, 10).
				if(i < 8)
				{
					term = PackManager.FindTerm(0, (i * 5), (i * 5) + 5);
				}
				else if(i < 16)
				{
					term = PackManager.FindTerm(1, (i-8) * 5, (1+(i-8)) * 5);
				}
				else if (i < passInfo.Count)
				{
					term = PackManager.FindTerm(2, (i-16) * 5, (1+(i-16)) * 5);
				}
				else
				{
					term = null;
				}
				
				if(term != null) {
					if(IsTermComplete(term)) {
						continue;
					} else {
						lcTerms.Add(term);
					}
				}
			}
			
			
		}
	}
	
	
	public static void SetTermComplete3(List<string> passInfo)
	{
		Term term;
		for(int i = 0; i < passInfo.Count; i++)
		{
			if(passInfo[i] == "Y")
			{
				
				// Blocks of seven per grade; every range starts at 0 and its upper bound grows by
				// 5 from 10. For example, i=0 gives FindTerm(0, 0, 10), i=6 gives (0, 0, 40) and
				// i=8 gives (1, 0, 15).
				if(i < 7)
				{
					term = PackManager.FindTerm(0, 0 , (2+i) * 5 );
				}
				else if(i < 14)
				{
					term = PackManager.FindTerm(1, 0, (2+(i-7)) * 5);
				}
				else if (i < passInfo.Count)
				{
					term = PackManager.FindTerm(2, 0, (2+(i-14)) * 5);
				}
				else
				{
					term = null;
				}
				
				if(term != null) {
					if(IsTermComplete(term))
					{
						continue;
					}
					else
					{
						lcTerms.Add(term);
					}
				}
			}
			
		}
	}
	
	
	public static void SetTermComplete4(List<string> passInfo)
	{
		Term term;
		for(int i = 0; i < passInfo.Count; i++)
		{
			if(passInfo[i] == "Y")
			{
				// Only the first flag matters here; a "Y" there marks grade 3, range 0 to 4, and
				// later positions are ignored.
				if(i < 1)
				{
					term = PackManager.FindTerm(3, 0 , 4 );
					
				}
				
				else
				{
					term = null;
				}
				if(term != null) {
					if(IsTermComplete(term))
					{
						continue;
					}
					else
					{
						lcTerms.Add(term);
					}
				}
			}
		}
	}
	
	
	public static void SetTermComplete5(List<string> passInfo)
	{
		Term term;
		for(int i = 0; i < passInfo.Count; i++)
		{
			if(passInfo[i] == "Y")
			{
				// Same shape as SetTermComplete4, but it maps the first flag to grade 3, range 0
				// to 2.
				if(i < 1)
				{
					term = PackManager.FindTerm(3, 0 , 2 );
					
				}
				
				else
				{
					term = null;
				}
				if(term != null) {
					if(IsTermComplete(term))
					{
						continue;
					}
					else
					{
						lcTerms.Add(term);
					}
				}
			}
		}
	}
	
	public static void Reset()
	{
		// Memory-only clear; the stored list is unchanged until Save runs.
		lcTerms.Clear();
	}
}
