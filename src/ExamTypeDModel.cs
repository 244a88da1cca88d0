/*
 * Holds the parameter map for the fill-in-the-blank screen. When an answer is chosen, it stores
 * the choice on the exam item and asks the view to rebuild the sentence.
 */
using Belvovo;

public class ExamTypeDModel
{
    #region Components

    public ExamTypeDView cView;
    public ExamTypeDController cController;

    public ObjectMap cPrevParameters;

    #endregion

    #region Accessors


    public ExamCheatD Reference
    {
        // The item is looked up again on every access, so LinkParameters must be called before
        // Reference.
        get { return cPrevParameters.GetValue("exam_types_word", default(ExamCheatD)); }
    }

    #endregion

    #region Interface Methods

    public void LinkParameters(ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    public void SetSelection(int inx)
    {
        // iSelection is set through a property result, so ExamCheatD is a reference type and the
        // choice stays on the stored item.
        Reference.iSelection = inx;
        cView.SetupSelection(Reference);
    }

    public void LinkGroup(ExamTypeDView view, ExamTypeDController controller)
    {
        cView = view;
        cController = controller;
    }

    #endregion
}
