using UnityEngine;

/// <summary>
/// One row from a type B exam file, with three choices and an answer number.
/// </summary>
public class ExamB
{
	public int iInx;
	public string szDay;
	public string szQuestion;
	public string[] aszSelections;
	public int iAnswer;
	public Word cWord;
}
