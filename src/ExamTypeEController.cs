/*
 * Maps the three answer-button events to choice numbers 1, 2 and 3 and passes them to the linked
 * model. LinkGroup has to run first, because every handler calls through cModel.
 */
using UnityEngine;

[RequireComponent(typeof(ExamTypeEView))]
public class ExamTypeEController : MonoBehaviour
{
    #region Components

    [HideInInspector]
    public ExamTypeEView cView;
    public ExamTypeEModel cModel;

    #endregion

    #region Event Methods

    public void OnSelectionA()
    {
        cModel.SetSelection(1);
    }

    public void OnSelectionB()
    {
        cModel.SetSelection(2);
    }

    public void OnSelectionC()
    {
        cModel.SetSelection(3);
    }

    #endregion

    #region Interface Methods

    public void LinkGroup(ExamTypeEView view, ExamTypeEModel model)
    {
        cView = view;
        cModel = model;
    }

    #endregion
}
