/*
 * Holds one parsed fill-in question. DetermineReplaceLine sets the blank shown for the answer: the
 * longer line when the linked Word is Standard, the shorter one otherwise.
 */
using UnityEngine;
using Belvovo;

public class ExamD
{
	public const string cszStandardLine = "__________";
	public const string cszPhrasalLine = "________";

	public int iInx;
	public string szDay;
	public string szQuestion;
	public string szAnswer;
	public string szDefinition;
	public string[] aszSelections;
	public int iAnswer;
	public Word cWord;
	public string szReplaceLine;
	public bool isStandard;

	public void DetermineReplaceLine ()
	{
		// Needs cWord set first; the parser calls this right after the lookup.
		if (this.cWord.emCategory == Categories.Standard)
		{
			this.szReplaceLine = cszStandardLine;
		}
		else
		{
			int iSplit = this.szAnswer.EntryCountOf(' ') + 1;
			this.szReplaceLine = cszPhrasalLine;
		}
	}
}
