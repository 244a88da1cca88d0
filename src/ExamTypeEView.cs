using UnityEngine;

/// <summary>
/// View for exam question type E: a sentence with three tense choices, where the chosen choice is
/// shaded and its words are underlined into the guide labels.
/// </summary>
public class ExamTypeEView : BaseView
{
    [Space(35)] public static ExamTypeEView I;

    public ExamTypeEModel cModel;							/// The model of this MVC.
    [HideInInspector] public ExamTypeEController cController;				/// The controller of this MVC.
    private const string cszResourcePath = "P_ExamTypeEView"; 				/// The resource path to load this view from.

    public UILabel 				ulWord;
    public UIButton				ubSelectionA;
    public UIButton				ubSelectionB;
    public UIButton				ubSelectionC;
    public UILabel				ulSelectionA;
    public UILabel				ulSelectionB;
    public UILabel				ulSelectionC;
    public TMPro.TextMeshPro[]  aulGuides;

    public ExamTypeEView() { }

    /// <summary>
    /// Setup the view.
    /// </summary>
    public override void Awake()
    {
        // Set before base.Awake so the static instance is reachable while the base setup runs.
        I = this;

        // Call the base (BaseView) Awake().
        base.Awake();

        // Create this MVC.
        cModel = new ExamTypeEModel();
        // Fetched rather than created, because the controller is a component on the same prefab
        // and the model is a plain object.
        cController = GetComponent<ExamTypeEController>();

        // Link this MVC together.
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("E. Choose the correct tense.");
        TopMenuController.SetBackButtonCallback(null);
    }

    /// <summary>
    /// Calls the "late awake" which is called after the initializer has returned and the view is fully instantiated.
    /// </summary>
    public override void LateAwake(Belvovo.ObjectMap parameters)
    {
        // Call the base (BaseView) LateAwake().
        base.LateAwake(parameters);

        // Parameters must be linked before cModel.Reference is read, since the model derives the
        // question from them.
        cModel.LinkParameters(parameters);

        ExamCheatE cCheat = cModel.Reference;
        SetupView(cCheat);
        SetupSelection(cCheat);

        ExamContainerController.SetCurrentSubview(this);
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
        return ViewTypes.ExamTypeEView;
    }

    /// <summary>
    /// Apply the theme or theme changes to this view.
    /// </summary>
    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    public void SetupView(ExamCheatE cheat)
    {
        ulWord.text       = cheat.cReference.szQuestion;
        // Assumes at least three selections; fewer throws IndexOutOfRangeException here.
        ulSelectionA.text = cheat.cReference.aszSelections[0];
        ulSelectionB.text = cheat.cReference.aszSelections[1];
        ulSelectionC.text = cheat.cReference.aszSelections[2];
    }

    public void SetupSelection(ExamCheatE cheat)
    {
        // All three buttons are first reset to a near-transparent tint so only the current
        // selection ends up shaded.
        ubSelectionA.SetDefaultAndHoverColor(new Color(0.0f, 0.0f, 0.0f, 0.01f));
        ubSelectionB.SetDefaultAndHoverColor(new Color(0.0f, 0.0f, 0.0f, 0.01f));
        ubSelectionC.SetDefaultAndHoverColor(new Color(0.0f, 0.0f, 0.0f, 0.01f));

        // iSelection is 1-based: 0 means nothing chosen, 1 to 3 map to choices A to C.
        if (cheat.iSelection == 1) ubSelectionA.SetDefaultAndHoverColor(new Color(0.0f, 0.0f, 0.0f, 0.125f));
        if (cheat.iSelection == 2) ubSelectionB.SetDefaultAndHoverColor(new Color(0.0f, 0.0f, 0.0f, 0.125f));
        if (cheat.iSelection == 3) ubSelectionC.SetDefaultAndHoverColor(new Color(0.0f, 0.0f, 0.0f, 0.125f));

        // Guides start from the blank fill texts and are overwritten below only when a choice
        // exists.
        aulGuides[0].text = cheat.cReference.aszFills[0];
        aulGuides[1].text = cheat.cReference.aszFills[1];
        aulGuides[2].text = cheat.cReference.aszFills[2];

        // The 1-based selection is turned into a row index with iSelection - 1, so selection 2
        // reads aaszSelSplits[1].
        if (cheat.iSelection > 0)
        {
            // One word fills guide 0, two words fill guides 1 and 2, any other count fills all
            // three; the split row must hold at least that many entries.
            if (cheat.cReference.iWordsPerSplit == 1)
            {
                // Outer colour tag tints the underline; the inner tag recolours the text so the
                // word stays readable over it.
                aulGuides[0].text = "<#00000060><u><#4D4D4DFF>" + cheat.cReference.aaszSelSplits[cheat.iSelection - 1][0] + "</color></u></color>";
            }
            else if (cheat.cReference.iWordsPerSplit == 2)
            {
                aulGuides[1].text = "<#00000060><u><#4D4D4DFF>" + cheat.cReference.aaszSelSplits[cheat.iSelection - 1][0] + "</color></u></color>";
                aulGuides[2].text = "<#00000060><u><#4D4D4DFF>" + cheat.cReference.aaszSelSplits[cheat.iSelection - 1][1] + "</color></u></color>";
            }
            else
            {
                aulGuides[0].text = "<#00000060><u><#4D4D4DFF>" + cheat.cReference.aaszSelSplits[cheat.iSelection - 1][0] + "</color></u></color>";
                aulGuides[1].text = "<#00000060><u><#4D4D4DFF>" + cheat.cReference.aaszSelSplits[cheat.iSelection - 1][1] + "</color></u></color>";
                aulGuides[2].text = "<#00000060><u><#4D4D4DFF>" + cheat.cReference.aaszSelSplits[cheat.iSelection - 1][2] + "</color></u></color>";
            }
        }
    }

    /// <summary>
    /// A static "constructor" which will Instantiate view and return it to the caller.
    /// </summary>
    public static BaseView Initializer(Belvovo.ObjectMap parameters)
    {
        // Load the view directly from resources.
        ExamTypeEView view = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<ExamTypeEView>();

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
