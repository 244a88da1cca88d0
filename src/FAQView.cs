using UnityEngine;

/// <summary>
/// View for the FAQ list; entries expand and collapse through FAQController.OnFAQ.
/// </summary>
public class FAQView : BaseView
{
    [Space(35)] public static FAQView I;

    // Each View has a model and a controller.
    public FAQModel cModel;											/// The model of this MVC.
    [HideInInspector] public FAQController cController;				/// The controller of this MVC.
    private const string cszResourcePath = "P_FAQView"; 			/// The resource path to load this view from.

    public UITable table;
    public GameObject[] _FAQTitle = new GameObject[3];
    public GameObject[] _FAQContents = new GameObject[3];
    public Transform[] _FAQArrow = new Transform[3];

    public FAQView() { }

    /// <summary>
    /// Setup the view.
    /// </summary>
    public override void Awake()
    {
        // Set before base.Awake so OnTopMenuBack can pass this instance to the transition.
        I = this;

        // Call the base (BaseView) Awake().
        base.Awake();

        // Create this MVC.
        cModel = new FAQModel();
        cController = GetComponent<FAQController>();

        // Link this MVC together.
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        // The back button is wired here in Awake, before LateAwake receives parameters.
        TopMenuController.SetInterfaceTypes(TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("FAQ");
        // Back always goes to NoticeView, whatever view opened the FAQ.
        TopMenuController.SetBackButtonCallback(OnTopMenuBack);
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

        // Setup the view according to the parameters.
        SetupView();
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
        return ViewTypes.FAQView;
    }

    /// <summary>
    /// Apply the theme or theme changes to this view.
    /// </summary>
    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    /// <summary>
    /// General view setup.
    /// </summary>
    private void SetupView()
    {
    }

    /// <summary>
    /// A static "constructor" which will Instantiate view and return it to the caller.
    /// </summary>
    public static BaseView Initializer(Belvovo.ObjectMap parameters)
    {
        // Load the view directly from resources.
        FAQView view = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<FAQView>();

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

    public void OnTopMenuBack()
    {
        ViewTypes _viewType = ViewTypes.NoticeView;

        // The true argument marks this as a back transition, as in the other views' back handlers.
        AppController.TransitionView(I, _viewType, true, null);
    }
}
