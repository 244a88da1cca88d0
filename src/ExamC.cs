/*
 * Holds one parsed question with its definition, expected answer text and linked Word; SetQuestion
 * replaces the question text.
 */
using UnityEngine;

public class ExamC
{
	public int iInx;
	public string szDay;
	public string szQuestion;
	public string szDefinition;
	public string szAnswer;
	public Word cWord;

	public void SetQuestion (string question)
	{
		this.szQuestion = question;
	}
}
