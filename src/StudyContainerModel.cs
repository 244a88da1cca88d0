/*
 * Tracks the position in a study session: the current word page, the page count taken from
 * ProcessModel's missed words, and which of four study types is showing. AdvanceToNextType cycles
 * the type index through 0 to 3 and skips every type whose flag in the opening parameters is off.
 */
using UnityEngine;
using Belvovo;
using SimpleJSON;
using Stores.Connect;

public class StudyContainerModel
{
    // MVC references
    public StudyContainerView cView;
    public StudyContainerController cController;

    // container data
    public ObjectMap cPrevParameters;
    public int iCurPageInx;
    public int iPageCount;
    public int iCurTypeInx;

    public StudyContainerModel()
    {
        iCurPageInx = 0;
        // The count is fixed here, so later changes to the list are not reflected.
        iPageCount = ProcessModel.I.lcMissedWords.Count;
    }

    public bool IsLastWord
    {
        get
        {
            // With 5 words, pages 0 to 4 are valid and index 5 counts as the last word.
            return iCurPageInx >= iPageCount;
        }
    }

    public bool StudyTypeA
    {
        get
        {
            // A missing key reads as false, so a type is skipped unless the parameters enable it.
            return cPrevParameters.GetValue<bool>( "study_container_study_a", false );
        }
    }

    public bool StudyTypeB
    {
        get
        {
            return cPrevParameters.GetValue<bool>( "study_container_study_b", false );
        }
    }

    public bool StudyTypeC
    {
        get
        {
            return cPrevParameters.GetValue<bool>( "study_container_study_c", false );
        }
    }

    public bool StudyTypeD
    {
        get
        {
            return cPrevParameters.GetValue<bool>( "study_container_study_d", false );
        }
    }


    public void LinkParameters( ObjectMap parameters )
    {
        cPrevParameters = parameters;
    }
    /// <summary>
    /// At least one of the four flags must be true, or the recursive calls never stop. Example:
    /// with only B and D on, an advance from 1 goes to 2, finds C off, moves on to 3 and hides the
    /// label.
    /// </summary>
    public void AdvanceToNextType()
    {
        iCurTypeInx++;

        if ( iCurTypeInx >= 4 )
        {
            iCurTypeInx = 0;
        }

        // The label is enabled again on every advance and hidden only when type D is the one
        // chosen.
        cView.ulProgress.enabled = true;
        
        switch ( iCurTypeInx )
        {
            case 0:
                if ( !StudyTypeA )
                {
                    AdvanceToNextType();
                }
                break;

            case 1:
                if ( !StudyTypeB )
                {
                    AdvanceToNextType();
                }
                break;

            case 2:
                if ( !StudyTypeC )
                {
                    AdvanceToNextType();
                }
                break;

            case 3:
                if ( !StudyTypeD )
                {
                    AdvanceToNextType();
                }
                else
                {
                    cView.ulProgress.enabled = false;
                }
                break;
        }
    }

    public void LinkGroup( StudyContainerView view, StudyContainerController controller )
    {
        cView = view;
        cController = controller;
    }
}
