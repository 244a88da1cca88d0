/*
 * Holds one parsed question with three selections, an answer number and its Word.
 */
using UnityEngine;

public class ExamA
{
	public int iInx;
	public string szDay;
	public string szQuestion;
	public string[] aszSelections;
	public int iAnswer;
	public Word cWord;
}
