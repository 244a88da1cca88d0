/*
 * Handles the buttons of the end-of-activity dialog: each reports a finished process to
 * ProcessController, hides the screens behind the dialog when they still exist, then hides the
 * dialog itself. The mode read from the dialog's parameters decides which process and screens.
 */
using UnityEngine;
using Stores.Connect;

/// GameDialogController
/// 
/// The controller for the GameDialogView.
[RequireComponent(typeof(GameDialogView))]
public class GameDialogController : MonoBehaviour
{
    [HideInInspector] public GameDialogView         cView;                  /// The view of this MVC.
    public GameDialogModel                          cModel;                 /// The model of this MVC.

    public void OnConfirmButton()
    {
        // Mode 0 ends a study session and mode 1 a card game; any other value matches neither
        // case, so only the dialog is hidden.
        switch (cModel.ViewMode)
        {
            case 0: ProcessController.OnStudyProcessFinished();
                    if (StudyContainerView.I != null)
                    {
                        AppController.TransitionHide(StudyContainerView.I, false);
                        AppController.TransitionHide(StudyTypeDView.I, false);
                    }
                    break;
            case 1: ProcessController.OnGameProcessFinished();
                    if (CardGameView.I != null)
                    {
                        AppController.TransitionHide(CardGameView.I, false);
                    }
                    break;
        }

        AppController.TransitionHide(cView, false);
    }

    /// <summary>
    /// Reports a game process as finished, yet hides the study screens just as confirm does in mode
    /// 0.
    /// </summary>
    public void OnSkipButton()
    {
        ProcessController.OnGameProcessFinished();
        if (StudyContainerView.I != null)
        {
            AppController.TransitionHide(StudyContainerView.I, false);
            AppController.TransitionHide(StudyTypeDView.I, false);
        }

        AppController.TransitionHide(cView, false);
    }

    /// <summary>
    /// Link this MVC groups together.
    /// </summary>
    public void LinkGroup(GameDialogView view, GameDialogModel model)
    {
        cView = view;
        cModel = model;
    }
}
