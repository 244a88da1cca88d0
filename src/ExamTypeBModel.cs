/*
 * Holds the parameter map for the meaning-choice screen. When an answer is chosen, it stores the
 * choice on the exam item and asks the view to redraw the highlight.
 */
using Belvovo;

public class ExamTypeBModel
{
    #region Components

    public ExamTypeBView cView;
    public ExamTypeBController cController;

    public ObjectMap cPrevParameters;

    #endregion

    #region Accessors


    public ExamCheatB Reference
    {
        // The item is looked up again on every access, so LinkParameters must run before Reference
        // is used.
        get { return cPrevParameters.GetValue("exam_types_word", default(ExamCheatB)); }
    }

    #endregion

    #region Interface Methods

    public void LinkParameters(ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    public void SetSelection(int inx)
    {
        // iSelection is assigned through a property result, so ExamCheatB is a reference type and
        // the choice stays on the item held in the map.
        Reference.iSelection = inx;
        cView.SetupSelection(Reference);
    }

    public void LinkGroup(ExamTypeBView view, ExamTypeBController controller)
    {
        cView = view;
        cController = controller;
    }

    #endregion
}
