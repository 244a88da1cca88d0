/*
 * Builds the start screen. Awake creates StartModel, finds StartController, links the three
 * together and sets the top menu to a back button with a text title. LateAwake passes the opening
 * parameters to the model, which shows the panel for the chosen mode, and then sets the title from
 * that same mode.
 */
using UnityEngine;
using System;
using Belvovo;

public class StartView : BaseView
{
	// static reference
	[Space(35)]
	public new static StartView I;

	// MVC
	public StartModel cModel;
	[HideInInspector]
	public StartController cController;

	// constants
	private const string cszResourcePath = "P_StartView";
	
	/// <summary>
	/// Indexes aobjViewTypes; the titles are in StartModel.GetTopMenuTitle.
	/// </summary>
	public enum NextModes
	{
		ShortTermIdiomStart,
		RandomExamStart,
		ShortTermWordStart,
		LongTermWordStart,
		Retry,
		WritingPracticeStart,
		NormalStart,
		LongTermIdiomStart
	}

	// hotkeys
	public GameObject[] aobjViewTypes;
	public UIButton[] aubThemedButtons;
    public UIAnchor ulanchor;

	#region Methods: Object Setup/Destroy
	/* ---------------------
	 * Unity object lifecycle
	 * --------------------- */
	 
	public override void Awake()
	{
		I = this;
		base.Awake();

		cModel = new StartModel();
        cController = GetComponent<StartController>();

		cModel.LinkGroup( this, cController );
		cController.LinkGroup( this, cModel );

        TopMenuController.SetInterfaceTypes( TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle );
        // The back callback needs cController, so it is registered only after linking.
        TopMenuController.SetBackButtonCallback( cController.OnTopMenuBack );
    }

    public override void LateAwake( ObjectMap parameters )
    {
        base.LateAwake( parameters );

        // Must run before the title is set, because GetTopMenuTitle reads the parameters stored
        // here.
        cModel.LinkParameters( parameters );

        TopMenuController.SetTextTitle( cModel.GetTopMenuTitle() );
    }
	
	public override void OnDestroy()
	{
	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.StartView;
	}

	public override void ApplyThemeColor(Themes.BaseTheme theme)
	{
		base.ApplyThemeColor(theme);

		for(int i = 0; i < aubThemedButtons.Length; ++i)
			aubThemedButtons[i].normalSprite = Themes.Current.learningBottomButton;
	}

	/// <summary>
	/// Hides every panel, then shows only the one at targetViewInx; an index past the end of
	/// aobjViewTypes throws.
	/// </summary>
	public void SetupView( int targetViewInx )
	{
		for(int i = 0; i < aobjViewTypes.Length; ++i)
            aobjViewTypes[i].SetActive( false );
        
        aobjViewTypes[targetViewInx].SetActive( true );
	}
	
	public static BaseView Initializer(ObjectMap parameters)
	{
		StartView r = ResourceLoader.LoadUI( Root.Object, cszResourcePath ).GetComponent<StartView>();
		r.CallLateAwake( parameters );
		return r;
	}

	public static ObjectMap Destroyer()
	{
		return null;
	}

	#endregion
}
