using UnityEngine;

/// <summary>
/// Multiple-choice item; the answer is right only when the chosen option equals the stored answer
/// of the referenced exam.
/// </summary>
public class ExamCheatE : ExamCheatSheet
{
	public ExamE cReference;
	public int iSelection;
    public ExamCheatE(Word word, ExamE exam)
	{
		cWord      = word;
		cReference = exam;
		iSelection = 0;
	}

	// This method override the parent abstract method.
	public override bool IsCorrect()
	{
		// iSelection starts at 0, so an item with no selection made counts as correct only if
		// iAnswer is 0.
		return cReference.iAnswer == iSelection;
	}
}
