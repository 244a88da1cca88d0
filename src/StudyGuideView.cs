/*
 * Study guide screen built as a view, a plain model object and a controller component on the same
 * object. Awake publishes the instance through the static I, builds the model and links all three,
 * then sets the top menu to a back button that returns to the main screen. Initializer loads the
 * prefab and passes its parameters on through CallLateAwake. LateAwake stores the parameters in
 * the model and turns drag scrolling on or off for the whole scene, depending on the screen's
 * shape.
 */
#region

using System;
using System.Diagnostics;
using Belvovo;
using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

//참고: 
//static 변수: 어디서든지 참조 가능

public class StudyGuideView : BaseView
{

    [Space (35f)]
	public static StudyGuideView I;

	public StudyGuideModel cModel;
	[HideInInspector]
	public StudyGuideController cController;
	const string cszResourcePath = "P_StudyGuideView";

    public Sprite[] guide2Img;
    public Sprite[] guide3Img;
    public Sprite[] guide4Img;
    public Sprite[] guide5Img;

    public UI2DSprite[] ut_guide;
    public GameObject btn_prev;
    public GameObject btn_next;
    
    public GameObject[] guides = new GameObject[5];
    public UIScrollBar[] scrollbar = new UIScrollBar[5];

    //버튼 클릭 시 누르는 프리팹 적용
    public Transform[] guide_dots;  //버튼 리스트
    public Sprite dot_on;
    public Sprite dot_off;

	
	
	public override void Awake ()
	{
        Debug.Log("guide");
		// Set before base.Awake runs, so the static is already valid during the base setup.
		I = this;
		
		base.Awake ();
		
		
		cModel = new StudyGuideModel ();
		cController = GetComponent<StudyGuideController> ();
		cModel.LinkGroup (this, cController);
		cController.LinkGroup (this, cModel);
		
			TopMenuController.SetInterfaceTypes( TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle );
			TopMenuController.SetTextTitle("학습가이드");
			TopMenuController.SetBackButtonCallback(AppController.TransitionToMain);
		
	}


	public override void LateAwake (ObjectMap parameters)
	{
		base.LateAwake (parameters);
		
		
		cModel.LinkParameters (parameters);

        // Drag scrolling stays on only when width/3 equals height/4 under integer division, that
        // is a 3:4 screen. For example, 768x1024 gives 256 and 256, so it is enabled; 1080x1920
        // gives 360 and 480, so it is disabled.
        int W = Screen.width / 3;
        int H = Screen.height / 4;
        
        if (W == H)
        {
            // FindObjectsOfType returns every active UIDragScrollView in the scene, not only those
            // under this view.
            UIDragScrollView[] scrollviews = FindObjectsOfType<UIDragScrollView>();

            foreach (UIDragScrollView scrollview in scrollviews)
            {
                scrollview.enabled = true;
            }
        }
        else
        {
            UIDragScrollView[] scrollviews = FindObjectsOfType<UIDragScrollView>();

            foreach (UIDragScrollView scrollview in scrollviews)
            {
                scrollview.enabled = false;
            }
        }


		SetupView ();
		
	}
	
	
	public override void OnDestroy ()
	{
	}
	
	
	public override ViewTypes GetViewType ()
	{
		return ViewTypes.StudyGuideView;
	}
	
	
	public override void ApplyThemeColor (Themes.BaseTheme theme)
	{
		base.ApplyThemeColor (theme);
		
	}
	
	
	private void SetupView ()
	{
	}
	
	
	public static BaseView Initializer (ObjectMap parameters)
	{
		StudyGuideView view = ResourceLoader.LoadUI (Root.Object, cszResourcePath).GetComponent<StudyGuideView> ();
		view.CallLateAwake (parameters);
		return view;
	}
	
	
	public static ObjectMap Destroyer ()
	{
		return null;
	}


    static Action kb;

   
}
