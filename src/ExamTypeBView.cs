/*
 * Shows a word with three candidate meanings and shades the stored answer. Awake creates the
 * model, gets the controller on the same object, links the three and sets the top menu title.
 * LateAwake needs that model: it gives the model the parameter map, reads the exam item back and
 * draws the text and the highlight. Answer clicks go from the controller to the model, which
 * stores the choice and calls SetupSelection again.
 */
using UnityEngine;
using Belvovo;
using Stores;

public class ExamTypeBView : BaseView
{
    private const string cszResourcePath = "P_ExamTypeBView";

    [Space(35)]
    public static ExamTypeBView I;
    public ExamTypeBModel cModel;
    [HideInInspector]
    public ExamTypeBController cController;

    #region Elements
    public UILabel ulWord;
    public UIButton ubSelectionA;
    public UIButton ubSelectionB;
    public UIButton ubSelectionC;
    public UILabel ulSelectionA;
    public UILabel ulSelectionB;
    public UILabel ulSelectionC;
    #endregion

    #region MonoBehaviour Methods

    public override void Awake()
    {
        I = this;
        base.Awake();

        cModel = new ExamTypeBModel();
        cController = GetComponent<ExamTypeBController>();

        // Link MVC
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        // Setup TopMenu
        TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("B. Choose the correct meaning.");
        TopMenuController.SetBackButtonCallback(null);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);

        // Pass passed-in parameters to model
        cModel.LinkParameters(parameters);

        // Setup view
        ExamCheatB cheat = cModel.Reference;
        SetupView(cheat);
        SetupSelection(cheat);
        ExamContainerController.SetCurrentSubview(this);
    }

    public override void OnDestroy()
    {
    }

    #endregion

    #region Interface Methods

    public override ViewTypes GetViewType()
    {
        return ViewTypes.ExamTypeBView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    public void SetupView(ExamCheatB cheat)
    {
        // Integer division runs before the float conversion. Scrolling is enabled only when
        // width/3 equals height/4 as whole numbers, for example 1200x1600 gives 400 and 400.
        float x = Screen.width / 3;
        float y = Screen.height / 4;
        Debug.Log("Screen X / 4 : " + x);
        Debug.Log("Screen Y / 4 : " + y);

        if (x != y)
        {
            transform.GetChild(0).GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            transform.GetChild(0).GetComponent<UIScrollView>().enabled = true;
        }

        // The question text is shown exactly as stored. aszSelections must hold at least three
        // entries.
        ulWord.text = cheat.cReference.szQuestion;
        ulSelectionA.text = cheat.cReference.aszSelections[0];
        ulSelectionB.text = cheat.cReference.aszSelections[1];
        ulSelectionC.text = cheat.cReference.aszSelections[2];
    }

    public void SetupSelection(ExamCheatB cheat)
    {
        // Every button is reset to near-transparent first, so only the current choice stays
        // shaded.
        ubSelectionA.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));
        ubSelectionB.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));
        ubSelectionC.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));

        // Choices 1, 2 and 3 shade A, B and C. Any other value leaves all three plain.
        if (cheat.iSelection == 1)
        {
            ubSelectionA.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.125f));
        }
        if (cheat.iSelection == 2)
        {
            ubSelectionB.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.125f));
        }
        if (cheat.iSelection == 3)
        {
            ubSelectionC.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.125f));
        }
    }

    #endregion

    #region Static Methods

    public static BaseView Initializer(ObjectMap parameters)
    {
        // Loads the prefab under Root.Object and runs LateAwake with the map, which must already
        // contain the exam item.
        ExamTypeBView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<ExamTypeBView>();
        view.CallLateAwake(parameters);
        return view;
    }

    public static ObjectMap Destroyer()
    {
        // Nothing is returned to the caller when this screen is torn down.
        return null;
    }

    #endregion
}
