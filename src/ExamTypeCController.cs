/*
 * Turns keypad presses into letter indexes and back presses into removals, both handled by the
 * linked model.
 */
using UnityEngine;

[RequireComponent(typeof(ExamTypeCView))]
public class ExamTypeCController : MonoBehaviour
{
    #region Components

    [HideInInspector]
    public ExamTypeCView cView;
    public ExamTypeCModel cModel;

    #endregion

    #region Event Methods

    public void OnKeypadPress()
    {
        string txt = UIButton.current.name;
        // The index is the last character of the pressed button's name, so "Keypad4" gives 4. Only
        // one trailing digit is read, and a name ending in a non-digit makes int.Parse throw.
        int inx = int.Parse(txt.Substring(txt.Length - 1));

        cModel.AddLetterAtIndex(inx);
    }

    public void OnKeypadBack()
    {
        cModel.RemoveLetter();
    }

    #endregion

    #region Interface Methods

    public void LinkGroup(ExamTypeCView view, ExamTypeCModel model)
    {
        cView = view;
        cModel = model;
    }

    #endregion
}
