/*
 * Fills a three-choice word question from the exam item in the parameter map and shades the button
 * of the stored answer. Awake creates the model, fetches the controller on the same object, links
 * the three together and sets the top menu. LateAwake needs that model: it gives the model the
 * parameter map, reads the item back through it, and then draws the text and the highlight.
 * Initializer loads the prefab and then calls LateAwake, so it is where this screen is built.
 */
using UnityEngine;
using Belvovo;
using Stores;

public class ExamTypeAView : BaseView
{
    private const string cszResourcePath = "P_ExamTypeAView";

    [Space(35)]
    public static ExamTypeAView I;
    public ExamTypeAModel cModel;
    [HideInInspector]
    public ExamTypeAController cController;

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

        cModel = new ExamTypeAModel();
        cController = GetComponent<ExamTypeAController>();

        // Link MVC
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        // Setup TopMenu
        TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("A. Choose the correct word.");
        TopMenuController.SetBackButtonCallback(null);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);

        // Pass passed-in parameters to model
        cModel.LinkParameters(parameters);

        // Setup view
        ExamCheatA cheat = cModel.Reference;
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
        return ViewTypes.ExamTypeAView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    public void SetupView(ExamCheatA cheat)
    {
        VocaAudio.I.SetVolume(1f);
        // Integer division happens before the conversion to float. At 1080x1920, x is 360 and y is
        // 480, so scrolling is turned off. Only sizes where width/3 equals height/4, such as
        // 1200x1600 (400 and 400), turn it on.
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

        // Trace for "run; go@fast": "; " becomes ";" giving "run;go@fast", "@" becomes a break
        // giving "run;go\nfast", and the next line makes it "run;\ngo\nfast". Collapsing ";@"
        // first keeps "a;@b" to a single break.
        ulWord.text = cheat.cReference.szQuestion.Replace(";@", ";").Replace("; ", ";").Replace("@", "\n");
        ulWord.text = ulWord.text.Replace(";", ";\n");
        // aszSelections needs at least three entries, one for each answer label in order.
        ulSelectionA.text = cheat.cReference.aszSelections[0];
        ulSelectionB.text = cheat.cReference.aszSelections[1];
        ulSelectionC.text = cheat.cReference.aszSelections[2];
    }

    public void SetupSelection(ExamCheatA cheat)
    {
        // All three buttons are first reset to near-transparent, so the previous highlight is
        // cleared before the new one is set.
        ubSelectionA.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));
        ubSelectionB.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));
        ubSelectionC.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));

        // Values 1 to 3 map to buttons A to C. Any other value, such as 0, leaves every button
        // unshaded.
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
        // The prefab is loaded under Root.Object and LateAwake is then called with the parameters,
        // so the map must already hold the exam item when this runs.
        ExamTypeAView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<ExamTypeAView>();
        view.CallLateAwake(parameters);
        return view;
    }

    public static ObjectMap Destroyer()
    {
        // No parameter map is handed back when this screen is torn down.
        return null;
    }

    #endregion
}
