/*
 * Holds a named subject's category and words. The second constructor also stores a Korean name,
 * and cOwner is set when a Grade adds it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Subject
{
	public Categories emCategory;
	public string szSubject;
	public string szKoreanSubject;
	public List<Word> lcWords;
	public Grade cOwner;

	public Subject (string subjectName, Categories category)
	{
		this.emCategory = category;
		this.szSubject = subjectName;
		this.lcWords = new List<Word>();
	}

	public Subject (string subjectName, string koreanName, Categories category)
	{
		this.emCategory = category;
		this.szSubject = subjectName;
		this.szKoreanSubject = koreanName;
		this.lcWords = new List<Word>();
	}

	/// <summary>
	/// Appends without checking for duplicates.
	/// </summary>
	public void AddWord (Word word)
	{
		this.lcWords.Add(word);
	}
}
