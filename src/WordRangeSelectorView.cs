/*
 * Builds the screen that chooses a word range, linking a new model and controller to each other
 * and to this view. Creating it also resets the shared top bar to a back button with a text title.
 * It routes that back button to the controller, which goes to the main view.
 */
using UnityEngine;
using Belvovo;

public class WordRangeSelectorView : BaseView
{
    [Space(35)]
    public static WordRangeSelectorView I;

    public WordRangeSelectorModel cModel;
    [HideInInspector]
    public WordRangeSelectorController cController;

    private const string cszResourcePath = "P_WordRangeSelectorView";

    public override void Awake()
    {
        WordRangeSelectorView.I = this;

        base.Awake();

        this.cModel = new WordRangeSelectorModel();
        this.cController = GetComponent<WordRangeSelectorController>();

        this.cModel.LinkGroup(this, this.cController);
        this.cController.LinkGroup(this, this.cModel);

        // This runs in Awake, so the bar is set up as soon as Initializer loads the prefab,
        // whatever screen set it up before.
        TopMenuController.SetInterfaceTypes(TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle(@"MP3듣기");
        // Any back callback left by the previous screen is replaced here.
        TopMenuController.SetBackButtonCallback(cController.OnTopMenuBack);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        this.cModel.LinkParameters(parameters);
    }

    public override void OnDestroy()
    {

    }

    /* ====================================================================================================
     * Abstract
     * ==================================================================================================== */
    public override ViewTypes GetViewType()
    {
        return ViewTypes.WordRangeSelectorView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    /* ====================================================================================================
    * Static
    * ==================================================================================================== */
    public static BaseView Initializer(Belvovo.ObjectMap parameters)
    {
        WordRangeSelectorView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<WordRangeSelectorView>();

        view.CallLateAwake(parameters);

        return view;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }
}
