using UnityEngine;

/// GameDialogView
/// 
/// View class for the GameDialogView MVC component.
public class GameDialogView : BaseView
{
    /// <summary>
    /// Dialog shown after a study or game session; which panel shows depends on ViewMode and
    /// AppController.restart.
    /// </summary>
    [Space(35)] public static GameDialogView        I;

    public GameDialogModel cModel;										            /// The model of this MVC.
    [HideInInspector] public GameDialogController cController;				/// The controller of this MVC.
    private const string cszResourcePath = "P_GameDialogView"; 				/// The resource path to load this view from.

    public GameObject           objFromStudy;
    public GameObject           objFromGame;
    public GameObject           objSkip;

    public GameDialogView() { }

    /// <summary>
    /// Setup the view.
    /// </summary>
    public override void Awake()
    {
        I = this;

        // Call the base (BaseView) Awake().
        base.Awake();

        // Create this MVC.
        cModel = new GameDialogModel();
        cController = GetComponent<GameDialogController>();

        // Link this MVC together.
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);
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

        // Mode 0 shows the skip panel on a restart and the study panel otherwise; mode 1 shows the
        // game panel. Any other mode leaves the prefab's panels as they are.
        if (cModel.ViewMode == 0)
        {
            if (AppController.restart == true)
            {
                objSkip.SetActive(true);
                objFromStudy.SetActive(false);
                objFromGame.SetActive(false);
            }
            else
            {
                objSkip.SetActive(false);
                objFromStudy.SetActive(true);
                objFromGame.SetActive(false);
            }
        }
        else if (cModel.ViewMode == 1)
        {
            objSkip.SetActive(false);
            objFromStudy.SetActive(false);
            objFromGame.SetActive(true);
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
        return ViewTypes.GameDialogView;
    }

    /// <summary>
    /// Apply the theme or theme changes to this view.
    /// </summary>
    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    /// <summary>
    /// A static "constructor" which will Instantiate view and return it to the caller.
    /// </summary>
    public static BaseView Initializer(Belvovo.ObjectMap parameters)
    {
        // Load the view directly from resources.
        GameDialogView view = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<GameDialogView>();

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
