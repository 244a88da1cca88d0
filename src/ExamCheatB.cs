/// <summary>
/// Type-B answer sheet: correct only when iSelection, which starts at 0, equals the referenced
/// exam's iAnswer.
/// </summary>
public class ExamCheatB : ExamCheatSheet {
    public ExamB cReference;
    public int iSelection;

    public ExamCheatB(Word word, ExamB exam)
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
