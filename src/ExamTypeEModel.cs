/*
 * Holds the parameter map for this exam screen. When an answer is chosen, it stores the choice on
 * the exam item and asks the view to redraw the selection.
 */
using Belvovo;

public class ExamTypeEModel
{
    #region Components

    public ExamTypeEView cView;
    public ExamTypeEController cController;

    public ObjectMap cPrevParameters;

    #endregion

    #region Accessors


    public ExamCheatE Reference
    {
        // The item is looked up again on every access, so LinkParameters must run before Reference
        // is read.
        get { return cPrevParameters.GetValue("exam_types_word", default(ExamCheatE)); }
    }

    #endregion

    #region Interface Methods

    public void LinkParameters(ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    public void SetSelection(int inx)
    {
        // iSelection is set through a property result, so ExamCheatE is a reference type and the
        // choice stays on the item in the map.
        Reference.iSelection = inx;
        cView.SetupSelection(Reference);
    }

    public void LinkGroup(ExamTypeEView view, ExamTypeEController controller)
    {
        cView = view;
        cController = controller;
    }

    #endregion
}
