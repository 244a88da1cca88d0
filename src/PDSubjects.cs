/*
 * Records which subjects are completed and stores them in PlayerPrefs as one string of subject
 * names joined by '^'. Initialize splits that string and keeps only the names
 * PackManager.FindSubject resolves. Completion is added without duplicates, either from a Subject
 * or from a name/flag pair. Save rebuilds the whole string.
 */
using System.Collections.Generic;
using UnityEngine;

using Belvovo;
using SimpleJSON;

/** Pass/Fail Data - 나노 단원 */
public static class PDSubjects
{
	private static List<Subject> lcSubjects;
	
	private const string KEY_COMPLETE_SUBJECT = "completedSubjects";
	
	public static void Initialize()
	{
		lcSubjects = new List<Subject>();
		
		// A missing key gives an empty string, which Split turns into one empty element. That
		// element, like any unknown name, is discarded when FindSubject returns null.
		string[] rsStrings = PlayerPrefs.GetString(KEY_COMPLETE_SUBJECT, string.Empty).Split(new char[]{'^'});
		for(int i = 0 ; i < rsStrings.Length ; ++i)
		{
			Subject subject = PackManager.FindSubject(rsStrings[i]);
			if(subject != null)
				lcSubjects.Add(subject);
		}
	}
	
	public static void Save()
	{
		string szString = string.Empty;
		for(int i = 0 ; i < lcSubjects.Count ; ++i)
		{
			// For example, subjects "A" and "B" produce "A^B", with no trailing separator.
			if(i != 0)
				szString += "^";
			szString += lcSubjects[i].szSubject;
		}
		
		PlayerPrefs.SetString(KEY_COMPLETE_SUBJECT, szString);
	}
	
	public static bool IsSubjectComplete(Subject subject)
	{
		return lcSubjects.Contains(subject);
	}
	
	public static void SetSubjectComplete(Subject subject)
	{
		if(IsSubjectComplete(subject) == true)
			return;
		else
			lcSubjects.Add(subject);
	}
	/// <summary>
	/// subjectInfo[0] is the subject name and subjectInfo[1] the flag, so the array needs at least
	/// two elements; only "Y" marks completion.
	/// </summary>
	public static void SetSubjectComplete2(string[] subjectInfo)
	{
		
		if(subjectInfo[1] == "Y")
		{
			Subject sub = PackManager.FindSubject(subjectInfo[0]);
			Debug.Log("Add Completed Subject : "+subjectInfo[0]);
			if(sub != null) {
				if(IsSubjectComplete(sub)) {
					return;
				} else {
					lcSubjects.Add(sub);
				}
			}
		}
	}

	public static void Reset()
	{
		// Does not touch PlayerPrefs; stored completions return on the next Initialize unless Save
		// runs first.
		lcSubjects.Clear();
	}
}
