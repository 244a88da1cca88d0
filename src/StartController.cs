/*
 * Handles the start screen's two actions for StartView: back clears the missed-word list, hides
 * the view and forces the process to quit, while next hides the view and tells ProcessController
 * to move on.
 */
using UnityEngine;
using SimpleJSON;
using Stores.Connect;

[RequireComponent(typeof(StartView))]
public class StartController : MonoBehaviour
{
	
	[HideInInspector]
    public StartView cView;
    #region Inspector Vars
    public StartModel cModel;
	#endregion
	
	#region Methods: Object Setup/Destroy
	/* ---------------------
	 * Unity object lifecycle
	 * --------------------- */
	 
	#endregion


	public void OnTopMenuBack()
    {
        ProcessModel.ClearMissedWords();
        AppController.TransitionHide(cView, true);
        ProcessController.OnForceQuit();
    }

    public void OnNextButton()
    {
        AppController.TransitionHide(cView);
        ProcessController.OnStartViewNext();
    }	

	public void LinkGroup( StartView view, StartModel model )
	{
		cView = view;
		cModel = model;
	}
}
