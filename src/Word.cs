/*
 * Holds one vocabulary entry with its forms, meaning, example, media files and alternative
 * entries. Setters parse row text into fields: SetDay reads a number after "Day", SetWordType maps
 * a Korean part-of-speech name to WordType, and SetIrregularWord splits three verb forms. Lookups
 * search this entry and then its alternatives, by type or by having a related word. Sprite-name
 * helpers map relation types and word types to icon names.
 */
using UnityEngine;
using System.Collections.Generic;
using Belvovo;

public class Word
{
	public Grade cGrade;
	public Subject cSubject;
	public int iInx;
	public Categories emCategory;
	public string szSubject;
	public string szSubjectKorean;
	public string szDay;
	public int iDay;
	public WordType emType;
	public string szWord;
	public string szPastWord;
	public string szContWord;
	public string szDefinition;
	public string szSentence;
	public string szSentenceTrans;
	public string szRelType;
	public string szRelWord;
	public string szImageFile;
	public string szWordAudioFile;
	public string szSentenceAudioFile;
	public int wordCount;
	public List<Word> lcAlternatives;
	public Texture2D t2dImage;

	public Word (Categories category)
	{
		this.lcAlternatives = new List<Word>();
		this.emCategory = category;
		// -1 marks no day number until SetDay parses one.
		this.iDay = -1;
	}

	public bool IsMissed
	{
		get 
		{
			// Always false as written.
			return false;
		}
	}

	public string RelTypeSpriteName
	{
		get
		{
			// A relation type not listed here logs a message and gives an empty string.
			if (szRelType == "유의어") return "voca_icon_05";
			if (szRelType == "반의어") return "voca_icon_06";
			if (szRelType == "관련어") return "voca_icon_07";
			if (szRelType == "복수형") return "voca_icon_13";
			if (szRelType == "동의어") return "voca_icon_14";
			if (szRelType == "본말") return "voca_icon_16";
			if (szRelType == "준말") return "voca_icon_17";

			Debug.Log("Word.RelTypeSpriteName - RelType mismatched: " + szRelType);
			return string.Empty;
		}
	}

	public void SetIrregularWord (string line)
	{
		// Splits on a literal backslash followed by n, not on a newline. Any count but three logs
		// a warning and leaves the forms unchanged.
		var lineSplits = line.Split("\\n");
		if (lineSplits.Length != 3)
		{
			Debug.LogWarning("Word.SetIrregularWord - Invalid split count: " + lineSplits.Length + " and line: " + line);
			return;
		}

		this.szWord = lineSplits[0].Trim();
		this.szPastWord = lineSplits[1].Trim();
		this.szContWord = lineSplits[2].Trim();
	}

	public int SetDay (string str)
	{
		this.szDay = str;

		// Example: "Day 12" loses its space to become "Day12", then "12" parses to 12. "Day" alone
		// or "Week3" leave iDay as it was, and "Dayx" sets -1. szDay always keeps the raw text.
		str = str.Replace(" ", string.Empty);
		if (str.Length > 3 && str.Substring(0, 3) == "Day")
		{
			str = str.Substring(3);
			if (!int.TryParse(str, out this.iDay))
			{
				this.iDay = -1;
			}
		}

		return this.iDay;
	}

	public WordType SetWordType (string str)
	{
		switch (str)
		{
		case "명사" : return (this.emType = WordType.Noun);
		case "형용사" : return (this.emType = WordType.Adjective);
		case "동사" : return (this.emType = WordType.Verb);
		case "부사" : return (this.emType = WordType.Adverb);
		case "대명사" : return (this.emType = WordType.Pronoun);
		case "전치사" : return (this.emType = WordType.PriPosition);
		case "접속사" : return (this.emType = WordType.Conjunction);
		}
		// Any unlisted name sets and returns None.
		return (this.emType = WordType.None);
	}

	public string TypeToSpriteName ()
	{
		switch (this.emType)
		{
		case WordType.None: return "voca_icon_08";
		case WordType.Noun: return "voca_icon_01_2";
		case WordType.Adjective: return "voca_icon_02_2";
		case WordType.Verb: return "voca_icon_03_2";
		case WordType.Adverb: return "voca_icon_04_2";
		case WordType.Pronoun: return "voca_icon_12_2";
		case WordType.PriPosition: return "voca_icon_18_2";
		case WordType.Conjunction: return "voca_icon_15_2";
		// Reached only for values outside the listed WordType cases, giving null.
		default: return null;
		}
	}

	public Word GetWordFromType (WordType type)
	{
		// This entry wins over its alternatives; otherwise the first alternative of that type is
		// returned, or null.
		if (this.emType == type) return this;
		else
		{
			for (int i = 0; i < this.lcAlternatives.Count; i++)
			{
				if (this.lcAlternatives[i].emType == type) return this.lcAlternatives[i];
			}
		}
		return null;
	}

	/// <summary>
	/// n counts only entries with a related word, this one first. If this entry has none and
	/// alternatives 0 and 2 do, n = 1 returns alternative 2. A negative n gives the first match,
	/// and running past the end gives null.
	/// </summary>
	public Word GetRelWord (int n)
	{
		if (!string.IsNullOrEmpty(this.szRelWord))
		{
			if (n <= 0) return this;
			n--;
		}

		for (int i = 0; i < this.lcAlternatives.Count; i++)
		{
			if (!string.IsNullOrEmpty(this.lcAlternatives[i].szRelWord))
			{
				if (n <= 0) return this.lcAlternatives[i];
				n--;
			}
		}

		return null;
	}
}
