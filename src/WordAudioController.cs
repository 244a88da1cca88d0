/*
 * Handles the buttons of the audio player screen by passing them to the shared VocaAudio player.
 * On back, it returns to the screen named by the model's mode and gives that screen its original
 * parameters.
 */
using UnityEngine;

[RequireComponent(typeof(WordAudioView))]
public class WordAudioController : MonoBehaviour
{
    [HideInInspector]
    public WordAudioView cView;
    public WordAudioModel cModel;

    public void OnVolumeChange()
    {
        // UIProgressBar.current is the slider that raised the change event, so its value becomes
        // the new volume.
        VocaAudio.I.SetVolume(UIProgressBar.current.value);
    }

    public void OnBackButton()
    {
        VocaAudio.I.StopAudio();

        switch (cModel.ViewMode)
        {
            case (int)WordAudioModes.Custom:
                AppController.TransitionView(cView, ViewTypes.WordsListView, true, cModel.cPrevParameters);
                break;
            case (int)WordAudioModes.SubjectInGrade:
                AppController.TransitionView(cView, ViewTypes.SubjectSelectorView, true, cModel.cPrevParameters);
                break;
        }
    }

    public void OnRepeatButton()
    {
        // The assignment flips the model flag and passes the new value to the player in one step;
        // the view then shows the same state.
        VocaAudio.I.SetRepeat(cModel.bRepeat = !cModel.bRepeat);
        cView.SetRepeat(cModel.bRepeat);
    }

    public void OnPrevAudio()
    {
        VocaAudio.I.PrevAudio();
    }

    public void OnNextAudio()
    {
        VocaAudio.I.NextAudio();
    }

    public void OnPlayButton()
    {
        VocaAudio.I.UnpauseAudio();
    }

    public void OnPauseButton()
    {
        VocaAudio.I.PauseAudio();
    }

    public void LinkGroup(WordAudioView view, WordAudioModel model)
    {
        this.cView = view;
        this.cModel = model;
    }
}
