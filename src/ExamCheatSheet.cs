/*
 * Defines the common base for exam answer records: each holds the tested Word and judges itself
 * through IsCorrect, and the As properties give typed access to the concrete kinds.
 */
using UnityEngine;

public class SentenceWord
{
	public int iInx;
	public string szWord;

	public SentenceWord(int inx, string word)
	{
		iInx = inx;
		szWord = word;
	}
}

public abstract class ExamCheatSheet
{
	public Word cWord;

	public abstract bool IsCorrect();

	/// <summary>
	/// Each As property returns null when the instance is a different kind, because it uses an as
	/// cast.
	/// </summary>
	public ExamCheatA AsExamA
	{
		get { return this as ExamCheatA; }
	}

	public ExamCheatB AsExamB
	{
		get { return this as ExamCheatB; }
	}

	public ExamCheatC AsExamC
	{
		get { return this as ExamCheatC; }
	}

	public ExamCheatD AsExamD
	{
		get { return this as ExamCheatD; }
	}

	public ExamCheatSentence AsExamSentence
	{
		get { return this as ExamCheatSentence; }
	}
	public ExamCheatE AsExamE
	{
		get { return this as ExamCheatE; }
	}
}
