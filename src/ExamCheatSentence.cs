using System.Collections.Generic;
using UnityEngine;
using Belvovo;

/// <summary>
/// Sentence-building item: the sentence is split on spaces into at most 9 selectable words,
/// shuffled into buttons, and rebuilt into acCurSentence.
/// </summary>
public class ExamCheatSentence : ExamCheatSheet
{
	public SentenceWord[] acCurSentence;
	public SentenceWord[] acWords;
	public SentenceWord[] acOriginal;
	// Constructor of the 'Examination Sentence'.
	public ExamCheatSentence(Word word)
	{
		cWord = word;

		// Setup the 'Current Sentence'.
		SetupCurSentence();

		// Setup the 'Shuffled Words'.
		SetupWords();
	}

	public int WordCount
	{
		// Counts spaces plus one, so it ignores the 9-word merge; callers clamp it to 9.
		get { return cWord.szSentence.EntryCountOf(' ') + 1; }
	}

	void SetupCurSentence()
	{
		// The length of 'Current Sentence' is equal to the length of all the examination word count.
		acCurSentence = new SentenceWord[GetAllSelections().Length];
	}

	void SetupWords()
	{
		string[] aSelections = GetAllSelections();

		// Fixed at 9 slots to match the nine word buttons; slots past the selection count stay
		// null.
		acWords = new SentenceWord[9];
		acOriginal = new SentenceWord[9];
		// Copy all the selection words and numberize.
		for (int i = 0; i < aSelections.Length; i++)
			acWords[i] = new SentenceWord(i, aSelections[i]);
		// Copied before shuffling, so acOriginal keeps the answer order while acWords is
		// reordered.
		acWords.CopyTo(acOriginal, 0);

		// Shuffle the selection array.
		for (int i = 0; i < aSelections.Length; i++)
		{
			// Assuming it will be generating a new random whole number for each loop.
			int iRand = aSelections.GetRandomIndex();

			// Shuffle!
			SentenceWord cBuffer = acWords[i];

			// Each swap keeps iInx tied to the array position, so the index a button reports
			// always points back at its own slot.
			int i_Buffer = acWords[i].iInx;
			int iRand_Buffer = acWords[iRand].iInx;

			acWords[i]    = acWords[iRand];
			acWords[i].iInx = i_Buffer;

			acWords[iRand] = cBuffer;
			acWords[iRand].iInx = iRand_Buffer;
		}
	}

	string[] GetAllSelections()
	{
		string[] aSplitWords = cWord.szSentence.Split(' ');
		// Sentences over 9 words are merged into 9 selections: the first iOverCount selections
		// each join a pair of words. Example: 11 words gives iOverCount 2, so selections are
		// w0+w1, w2+w3, then w4..w10.
		if (aSplitWords.Length > 9)
		{
			int iOverCount = aSplitWords.Length - 9;
			string[] aSelect = new string[9];

			for (int i = 0; i < iOverCount; i++)
			{
				aSelect[i] = aSplitWords[i * 2] + ' ' + aSplitWords[i * 2 + 1];
			}
			for (int i = iOverCount; i < aSelect.Length; i++)
			{
				aSelect[i] = aSplitWords[iOverCount + i];
			}

			return aSelect;
		}
		return aSplitWords;
	}

	public override bool IsCorrect()
	{
		string[] aSelections = GetAllSelections();

		// Empty slots past the selection count are allowed; an empty slot inside it, or any word
		// differing without regard to case, fails.
		for (int i = 0; i < acCurSentence.Length; i++)
		{
			if (acCurSentence[i] == null)
			{
				if (i < aSelections.Length)
					return false;
				continue;
			}
			
			if (acCurSentence[i].szWord.EqualsIgnoreCase(aSelections[i]) == false)
				return false;
		}
		return true;
	}
}
