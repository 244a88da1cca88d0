/// <summary>
/// Type-D answer sheet: correct only when iSelection, which starts at 0, equals the referenced
/// exam's iAnswer.
/// </summary>
public class ExamCheatD : ExamCheatSheet {
    public ExamD cReference;
    public int iSelection;

    public ExamCheatD(Word word, ExamD exam)
    {
        cWord = word;
        cReference = exam;
        iSelection = 0;
    }

    public override bool IsCorrect()
    {
        return cReference.iAnswer == iSelection;
    }
}
