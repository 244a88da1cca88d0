/*
 * Maps the three answer clicks to choice numbers 1 to 3 for the linked model, and plays the
 * current item's sentence audio on request.
 */
using UnityEngine;

[RequireComponent(typeof(ExamTypeDView))]
public class ExamTypeDController : MonoBehaviour
{
    #region Components

    [HideInInspector]
    public ExamTypeDView cView;
    public ExamTypeDModel cModel;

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

    public void OnAudioListen()
    {
        // Volume is set to full before playback. The audio path is derived from the item's cWord.
        VocaAudio.I.SetVolume(1f);
        VocaAudio.I.PlayAudio(AppPath.GetSentenceAudioPath(cModel.Reference.cWord));
    }

    #endregion

    #region Interface Methods

    public void LinkGroup(ExamTypeDView view, ExamTypeDModel model)
    {
        cView = view;
        cModel = model;
    }

    #endregion
}
