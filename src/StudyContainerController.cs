/*
 * Steps a learner through ProcessModel's missed words, showing each word in one of up to four
 * study views. OnInitialView starts the cycle, and OnStudyWordNext and OnStudyWordPrev move the
 * page. Every move goes through OnStudyTypeFinished, which advances the model's type index,
 * refreshes the page label and opens the matching view with the current word as
 * "study_types_word".
 */
using UnityEngine;
using SimpleJSON;
using Stores.Connect;

[RequireComponent(typeof(StudyContainerView))]
public class StudyContainerController : MonoBehaviour
{
    [HideInInspector]
    public StudyContainerView cView;
    #region Inspector Vars
    public StudyContainerModel cModel;

    /// <summary>
    /// Resolves through StudyContainerView.I, so every static method here needs that view to exist.
    /// </summary>
    public static StudyContainerController I
    {
        get
        {
            return StudyContainerView.I.cController;
        }
    }

    #endregion

    public static void OnInitialView()
    {
        // Starts at -1 so that the first advance lands on type 0.
        I.cModel.iCurTypeInx = -1;
        OnStudyTypeFinished( true );
    }

    public static void OnStudyTypeFinished( bool isAdvancing )
    {
        I.cModel.AdvanceToNextType();
        I.cView.SetProgress();

        ViewTypes nextView = ViewTypes.None;
        Belvovo.ObjectMap wordParameter = new Belvovo.ObjectMap();
        wordParameter.SetValue( "study_types_word", ProcessModel.I.lcMissedWords[ I.cModel.iCurPageInx ] );
        switch ( I.cModel.iCurTypeInx )
        {
            case 0:
                nextView = ViewTypes.StudyTypeAView;
                break;
            case 1:
                nextView = ViewTypes.StudyTypeCView;
                break;
            case 2:
                nextView = ViewTypes.StudyTypeBView;
                break;
            case 3:
                nextView = ViewTypes.StudyTypeDView;
                break;
        }
        // isAdvancing is passed negated, so moving back sends true.
        AppController.TransitionView( nextView, !isAdvancing, wordParameter );
    }
    
    public static void OnStudyWordNext()
    {
        I.cModel.iCurPageInx++;

        // Once the index is past the last word, this opens GameDialogView in mode 0 instead of
        // another study view.
        if( I.cModel.IsLastWord )
        {
            Belvovo.ObjectMap parameters = new Belvovo.ObjectMap();

            parameters.SetValue( "game_dialog_modes", 0 );

            AppController.OverlayView( ViewTypes.GameDialogView, parameters );            
        }
        else
        {
            OnStudyTypeFinished( true );
        }
    }

    public static void OnStudyWordPrev()
    {
        if ( I.cModel.iCurPageInx > 0 )
        {
            I.cModel.iCurPageInx--;
        }
        OnStudyTypeFinished( false );
    }

    public void LinkGroup( StudyContainerView view, StudyContainerModel model )
    {
        cView = view;
        cModel = model;
    }
}
