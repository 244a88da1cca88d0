/*
 * Maps the three answer-button events to choice numbers 1, 2 and 3 and passes them to the linked
 * model. LinkGroup has to run before any click, because every handler calls through cModel.
 */
using UnityEngine;

[RequireComponent(typeof(ExamTypeBView))]
public class ExamTypeBController : MonoBehaviour
{
    #region Components

    [HideInInspector]
    public ExamTypeBView cView;
    public ExamTypeBModel cModel;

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

    public void LinkGroup(ExamTypeBView view, ExamTypeBModel model)
    {
        cView = view;
        cModel = model;
    }

    #endregion
}
