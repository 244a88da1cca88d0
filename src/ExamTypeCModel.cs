/*
 * Keeps the parameter map for the spelling screen and edits the answer slots of its exam item.
 * AddLetterAtIndex puts a keypad letter into the first empty editable slot. RemoveLetter clears
 * the last filled editable slot. Both ask the view to redraw the word afterwards.
 */
using Belvovo;

public class ExamTypeCModel
{
    #region Components

    public ExamTypeCView cView;
    public ExamTypeCController cController;

    public ObjectMap cPrevParameters;

    #endregion

    #region Accessors


    public ExamCheatC Reference
    {
        // Looked up on every access, so LinkParameters has to run first.
        get { return cPrevParameters.GetValue("exam_types_word", default(ExamCheatC)); }
    }

    #endregion

    #region Interface Methods

    public void LinkParameters(ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    public void AddLetterAtIndex(int index)
    {
        SelectedLetter[] selectedLetters = Reference.acSelectedLetters;
        // index goes straight into aszLetters, so it must lie within that array.
        string newLetter = Reference.aszLetters[index];

        for (int i = 0; i < selectedLetters.Length; i++)
        {
            // Fixed slots, where bIsEditable is false, are skipped. If no editable slot is empty,
            // nothing changes but the view still redraws.
            if (selectedLetters[i].bIsEditable && string.IsNullOrEmpty(selectedLetters[i].szLetter))
            {
                selectedLetters[i].szLetter = newLetter;
                break;
            }
        }

        cView.SetupSelection();
    }

    public void RemoveLetter()
    {
        SelectedLetter[] selectedLetters = Reference.acSelectedLetters;

        // Scanning from the end removes the latest entry. With editable slots holding "c", "a" and
        // an empty one, "a" is cleared. Filling from the front and clearing from the back works
        // like typing and backspace.
        for (int i = selectedLetters.Length - 1; i >= 0; i--)
        {
            if (selectedLetters[i].bIsEditable &&
                !string.IsNullOrEmpty(selectedLetters[i].szLetter))
            {
                selectedLetters[i].szLetter = string.Empty;
                break;
            }
        }

        cView.SetupSelection();
    }

    public void LinkGroup(ExamTypeCView view, ExamTypeCController controller)
    {
        cView = view;
        cController = controller;
    }

    #endregion
}
