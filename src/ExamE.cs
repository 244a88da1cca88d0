/*
 * Holds one irregular-verb question whose three selections are each split on " - " into parts.
 * SetupSelections stores the selections and their splits and takes the part count from the first
 * selection. DetermineFills then builds three rich-text fills from that count, each showing either
 * a grey reference form or a faded blank line.
 */
using UnityEngine;
using Belvovo;

public class ExamE
{
	public const string cszSeparator = " - ";
	public const string cszEmptyLine = "__________";

	public int iInx;
	public string szDay;
	public string szQuestion;
	public string szAnswer;
	public string[] aszFills;
	public string[] aszReferences;
	public string[] aszSelections;
	public int iWordsPerSplit;
	public string[][] aaszSelSplits;
	public int iAnswer;
	public Word cWord;

	public void SetupSelections (string sel0, string sel1, string sel2)
	{
		this.aszSelections = new string[]{sel0, sel1, sel2};
		var sel0Split = sel0.Split(cszSeparator);
		var sel1Split = sel1.Split(cszSeparator);
		var sel2Split = sel2.Split(cszSeparator);
		// Only the first selection sets the count; "go - went" gives 2.
		this.iWordsPerSplit = sel0Split.Length;
		this.aaszSelSplits = new string[][]{sel0Split, sel1Split, sel2Split};
	}

	public void DetermineFills ()
	{
		string szQuestion = this.aszSelections[0];
		this.aszFills = new string[3];

		// Needs aszReferences set. With 1 part, fill 0 is blank and fills 1 and 2 show references
		// 1 and 2. With 2 parts, only reference 0 shows. With 3, all are blank. Any other count
		// leaves all three null.
		switch (this.iWordsPerSplit)
		{
		case 1:
			this.aszFills[0] = "<color=#00000060>" + cszEmptyLine + "</color>";
			this.aszFills[1] = "<color=#4D4D4DFF>" + this.aszReferences[1] + "</color>";
			this.aszFills[2] = "<color=#4D4D4DFF>" + this.aszReferences[2] + "</color>";
			break;
			
		case 2:
			this.aszFills[0] = "<color=#4D4D4DFF>" + this.aszReferences[0] + "</color>";
			this.aszFills[1] = "<color=#00000060>" + cszEmptyLine + "</color>";
			this.aszFills[2] = "<color=#00000060>" + cszEmptyLine + "</color>";
			break;

		case 3:
			this.aszFills[0] = "<color=#00000060>" + cszEmptyLine + "</color>";
			this.aszFills[1] = "<color=#00000060>" + cszEmptyLine + "</color>";
			this.aszFills[2] = "<color=#00000060>" + cszEmptyLine + "</color>";
			break;
		}
	}
}
