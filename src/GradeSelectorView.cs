using UnityEngine;

/// GradeSelectorView
/// 
/// View class for the GradeSelectorView MVC component.
public class GradeSelectorView : BaseView
{
    [Space(35)] public static GradeSelectorView I;

    public GradeSelectorModel cModel;										/// The model of this MVC.
    [HideInInspector] public GradeSelectorController cController;				/// The controller of this MVC.
    private const string cszResourcePath = "P_GradeSelectorView"; 				/// The resource path to load this view from.

    public UIButton             ubNext;

    public UISprite             usSelectedA;
    public UISprite             usSelectedB;
    public UISprite             usSelectedC;
    public UISprite             usSelectedD;

    public GradeSelectorView() { }

    /// <summary>
    /// Setup the view.
    /// </summary>
    public override void Awake()
    {
        I = this;

        // Call the base (BaseView) Awake().
        base.Awake();

        // Create this MVC.
        cModel = new GradeSelectorModel();
        cController = GetComponent<GradeSelectorController>();

        // Link this MVC together.
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        TopMenuController.SetInterfaceTypes(TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetBackButtonCallback(cController.OnTopMenuBack);

        // The grade D row is hidden for the "Random" act and shown for "Writing"; other acts keep
        // the prefab's setting.
        if(AppController.GetAct() == "Random")
        {
            usSelectedD.transform.parent.gameObject.SetActive(false);
        }
        else if (AppController.GetAct() == "Writing")
        {
            usSelectedD.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Calls the "late awake" which is called after the initializer has returned and the view is fully instantiated.
    /// </summary>
    public override void LateAwake(Belvovo.ObjectMap parameters)
    {
        // Call the base (BaseView) LateAwake().
        base.LateAwake(parameters);

        // Link the parameters and perform any view setup.
        cModel.LinkParameters(parameters);

        // Next is only needed in multi-grade mode, where a grade press does not move on.
        ubNext.gameObject.SetActive(cModel.SupportMultiGrade);

        if (cModel.SupportMultiGrade == false)
        {
            TopMenuController.SetTextTitle("학년 선택");

            // Child 3 of each grade row is shown only in single-grade mode.
            usSelectedA.transform.parent.GetChild(3).gameObject.SetActive(true);
            usSelectedB.transform.parent.GetChild(3).gameObject.SetActive(true);
            usSelectedC.transform.parent.GetChild(3).gameObject.SetActive(true);
            usSelectedD.transform.parent.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            TopMenuController.SetTextTitle("선택 범위 듣기");

            usSelectedA.transform.parent.GetChild(3).gameObject.SetActive(false);
            usSelectedB.transform.parent.GetChild(3).gameObject.SetActive(false);
            usSelectedC.transform.parent.GetChild(3).gameObject.SetActive(false);
            usSelectedD.transform.parent.GetChild(3).gameObject.SetActive(false);

            // Multi-grade mode always hides grade D, overriding the act check in Awake.
            usSelectedD.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unity OnDestroy is called when this MonoBehaviour is destroyed.
    /// </summary>
    public override void OnDestroy() { }

    /// <summary>
    /// Gets the view type associated with this view.
    /// </summary>
    public override ViewTypes GetViewType()
    {
        return ViewTypes.GradeSelectorView;
    }

    /// <summary>
    /// Apply the theme or theme changes to this view.
    /// </summary>
    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);

        ubNext.normalSprite = theme.bottomNextButton;
        
        usSelectedA.color = usSelectedB.color = usSelectedC.color = usSelectedD.color = theme.color;
        // Highlights start hidden; SetSelectionHighlight brings them to 0.125 alpha when selected.
        usSelectedA.alpha = usSelectedB.alpha = usSelectedC.alpha = usSelectedD.alpha = 0.0f;
    }

    public void SetSelectionHighlight(bool selectedA, bool selectedB, bool selectedC, bool selectedD)
    {
        usSelectedA.alpha = (selectedA == true) ? 0.125f : 0.0f;
        usSelectedB.alpha = (selectedB == true) ? 0.125f : 0.0f;
        usSelectedC.alpha = (selectedC == true) ? 0.125f : 0.0f;
        usSelectedD.alpha = (selectedD == true) ? 0.125f : 0.0f;
    }

    /// <summary>
    /// A static "constructor" which will Instantiate view and return it to the caller.
    /// </summary>
    public static BaseView Initializer(Belvovo.ObjectMap parameters)
    {
        // Load the view directly from resources.
        GradeSelectorView view = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<GradeSelectorView>();

        // Perform late awake with the provided parameters.
        view.CallLateAwake(parameters);

        // Finally, send it back.
        return view;
    }

    /// <summary>
    /// A static "destructor" which will clean up any final tasks before this view is destroyed.
    /// </summary>
    public static Belvovo.ObjectMap Destroyer()
    {
        // Prepare the parameters.
        Belvovo.ObjectMap parameters = null;

        // Finally, return the new parameters.
        return parameters;
    }
}
