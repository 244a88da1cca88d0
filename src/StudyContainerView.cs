/*
 * Hosts a study session. Awake creates StudyContainerModel, finds StudyContainerController, links
 * the three together and clears the top menu; LateAwake stores the opening parameters and opens
 * the first study view. SetProgress writes the page counter to a label.
 */
using UnityEngine;
using System;
using Belvovo;


public class StudyContainerView : BaseView
{
    // static reference
    [Space(35)]
    public new static StudyContainerView I;

    // MVC
    public StudyContainerModel cModel;
    [HideInInspector]
    public StudyContainerController cController;

    // constants
    private const string cszResourcePath = "P_StudyContainerView";

    // hotkeys
    public UILabel ulProgress;

    #region Methods: Object Setup/Destroy
    /* ---------------------
	 * Unity object lifecycle
	 * --------------------- */

    public override void Awake()
    {
        // The theme is applied first, before the static reference is set and before base.Awake.
        ApplyThemeColor(Themes.Current);

        I = this;
        base.Awake();

        cModel = new StudyContainerModel();
        cController = GetComponent<StudyContainerController>();

        cModel.LinkGroup( this, cController );
        cController.LinkGroup( this, cModel );

        TopMenuController.SetInterfaceTypes( TopMenuLeft.None, TopMenuRight.None, TopMenuTitle.None );
        TopMenuController.SetTextTitle( string.Empty );
        // A null callback leaves the top menu with no back action while the session runs.
        TopMenuController.SetBackButtonCallback( null );
    }

    public override void LateAwake( ObjectMap parameters )
    {
        base.LateAwake( parameters );

        // Must come before OnInitialView, because choosing the first type reads the study flags
        // from these parameters.
        cModel.LinkParameters( parameters );

        StudyContainerController.OnInitialView();
    }

    public override void OnDestroy()
    {
    }

    public override ViewTypes GetViewType()
    {
        return ViewTypes.StudyContainerView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }
    
    /// <summary>
    /// Shows the 1-based page in the theme color and the count in a fixed gray, so index 2 of 10
    /// reads "3 / 10"; without an argument it writes to ulProgress.
    /// </summary>
    public void SetProgress( UILabel ul = null )
    {
        if( ul == null )
        {
            ul = ulProgress;
        }

        ul.text = string.Format("[{0}]{1}[-][616161] / {2}[-]", Themes.Current.color.ToHexString(), cModel.iCurPageInx + 1, cModel.iPageCount);
    }

    public static BaseView Initializer( ObjectMap parameters )
    {
        StudyContainerView r = ResourceLoader.LoadUI( Root.Object, cszResourcePath ).GetComponent<StudyContainerView>();
        r.CallLateAwake( parameters );
        return r;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }

    #endregion
}
