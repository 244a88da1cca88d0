/*
 * Shows a fill-in-the-blank sentence with a translation and three answer choices, and writes the
 * chosen answer into the sentence's blanks. LateAwake gives the parameter map to the model;
 * SetupView then sets the fixed text and SetupSelection builds the sentence. The model calls
 * SetupSelection again after each click. Both methods set change to true, which Update relies on
 * when it alternately appends and removes a trailing space on the sentence each frame.
 */
using UnityEngine;
using Belvovo;
using TMPro;
using System.Text;
using Stores;

public class ExamTypeDView : BaseView
{
    private const string cszResourcePath = "P_ExamTypeDView";

    [Space(35)]
    public static ExamTypeDView I;
    public ExamTypeDModel cModel;
    [HideInInspector]
    public ExamTypeDController cController;

    #region Elements
    public TextMeshPro ulSentence;
    public UILabel ulTranslate;
    public UIButton ubSelectionA;
    public UIButton ubSelectionB;
    public UIButton ubSelectionC;
    public UILabel ulSelectionA;
    public UILabel ulSelectionB;
    public UILabel ulSelectionC;
    #endregion

    /// <summary>
    /// Buffer for the rebuilt sentence; SetupSelection clears it at the start of each call.
    /// </summary>
    private StringBuilder sb = new StringBuilder();
    /// <summary>
    /// When true, the next Update appends a space; when false, it removes the last character. It
    /// must be true right after the sentence text is reassigned, or Update would strip a real
    /// character.
    /// </summary>
    bool change = true;

    #region MonoBehaviour Methods

    public override void Awake()
    {
        I = this;
        base.Awake();

        cModel = new ExamTypeDModel();
        cController = GetComponent<ExamTypeDController>();

        // Link MVC
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        // Setup TopMenu
        TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("D. Fill in the blanks\nwith the correct words.");
        TopMenuController.SetBackButtonCallback(null);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);

        // Pass passed-in parameters to model
        cModel.LinkParameters(parameters);

        // Setup view
        ExamCheatD cheat = cModel.Reference;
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
        return ViewTypes.ExamTypeDView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    public void SetupView(ExamCheatD cheat)
    {
        VocaAudio.I.SetVolume(1f);

        // Integer division runs before the float conversion. Only sizes where width/3 equals
        // height/4, such as 1200x1600, enable scrolling.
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

        // Literal backslash-n sequences in the data become TextMeshPro <br> line breaks.
        ulSentence.text = cheat.cReference.szQuestion.Replace("\\n", "<br>");
        // "@" and "%" in the translation are both turned into spaces.
        ulTranslate.text = cheat.cReference.szDefinition.Replace("@", " ").Replace("%", " ");
        ulSelectionA.text = cheat.cReference.aszSelections[0];
        ulSelectionB.text = cheat.cReference.aszSelections[1];
        ulSelectionC.text = cheat.cReference.aszSelections[2];
        change = true;
    }

    public int WordCheck(string s, string word)
    {
        // Counts occurrences of word in s by splitting on it. "I ___ to ___" split on "___" gives
        // three parts, so the result is 2.
        string[] temp = s.Split(new string[] { word }, System.StringSplitOptions.None);

        return temp.Length - 1;
    }

    public void SetupSelection(ExamCheatD cheat)
    {
        sb.Length = 0;
        int cnt = 0;
        int k = 0;
        cnt = WordCheck(cheat.cReference.szQuestion, cheat.cReference.szReplaceLine);

        ubSelectionA.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));
        ubSelectionB.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));
        ubSelectionC.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.01f));

        // Default sentence with every blank tinted translucent. It remains as shown when
        // iSelection is not 1, 2 or 3.
        ulSentence.text = cheat.cReference.szQuestion.Replace(cheat.cReference.szReplaceLine, "<#00000060>" + cheat.cReference.szReplaceLine + "</color>").Replace("\\n", "<br>");
        // Splitting on single spaces works token by token. A blank must sit inside a token, and
        // the tokens are rejoined with single spaces below.
        string[] wordCheck = cheat.cReference.szQuestion.Split(' ');
        if (cheat.iSelection == 1)
        {
            if (!cheat.cReference.isStandard)
            {
                // Splitting on both ',' and ' ' leaves an empty entry after each ", ". For
                // example, "go, went" gives "go", "" and "went".
                string[] tempSelect = cheat.cReference.aszSelections[0].Split(new char[] { ',', ' ' });

                for (int i = 0; i < wordCheck.Length; i++)
                {
                    // Trace for "I ___ to ___" with "go, went": token 1 gets "go" and k becomes 1.
                    // Token 3 gets the empty entry, leaving an empty filled tag, and k becomes 2.
                    // The next check replaces that tag with "went", and k becomes 3.
                    if (wordCheck[i].Contains(cheat.cReference.szReplaceLine))
                    {
                        // A token that holds the blank twice gets the same part in both places,
                        // while k advances only once.
                        wordCheck[i] = wordCheck[i].Replace(cheat.cReference.szReplaceLine, "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                        k++;
                    }
                    // This check fills slots that received an empty part, so each ", " costs one
                    // extra step of k. If k goes past the last part, an IndexOutOfRangeException
                    // is thrown.
                    if (wordCheck[i].Contains("<#00000060><u><#000000FF></color></u></color>"))
                    {
                        wordCheck[i] = wordCheck[i].Replace("<#00000060><u><#000000FF></color></u></color>", "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                        k++;
                    }
                    // Every token except the last is followed by one space, so no trailing space
                    // is added.
                    if (i < wordCheck.Length - 1)
                    {
                        sb.Append(wordCheck[i]).Append(" ");
                    }
                    else
                    {
                        sb.Append(wordCheck[i]);
                    }
                }
            }
            else if (cheat.cReference.isStandard)
            {
                // In this branch k never increases, so every blank gets tempSelect[0].
                string[] tempSelect = Belvovo.Extensions.Split(cheat.cReference.aszSelections[0], ", ");
                for (int i = 0; i < wordCheck.Length; i++)
                {
                    if (wordCheck[i].Contains(cheat.cReference.szReplaceLine))
                    {
                        wordCheck[i] = wordCheck[i].Replace(cheat.cReference.szReplaceLine, "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                    }
                    if (wordCheck[i].Contains("<#00000060><u><#000000FF></color></u></color>"))
                    {
                        wordCheck[i] = wordCheck[i].Replace("<#00000060><u><#000000FF></color></u></color>", "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                    }
                    if (i < wordCheck.Length - 1)
                    {
                        sb.Append(wordCheck[i]).Append(" ");
                    }
                    else
                    {
                        sb.Append(wordCheck[i]);
                    }
                }
            }
            ubSelectionA.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.125f));
            // The rebuilt sentence replaces the default one, and the same "\\n" conversion is
            // applied.
            ulSentence.text = sb.ToString().Replace("\\n", "<br>");
        }
        // Same as choice 1 but using the second answer. k and sb start fresh on each call, and
        // only one of the three blocks can run.
        if (cheat.iSelection == 2)
        {
            if (!cheat.cReference.isStandard)
            {
                string[] tempSelect = cheat.cReference.aszSelections[1].Split(new char[] { ',', ' ' });

                for (int i = 0; i < wordCheck.Length; i++)
                {
                    if (wordCheck[i].Contains(cheat.cReference.szReplaceLine))
                    {
                        wordCheck[i] = wordCheck[i].Replace(cheat.cReference.szReplaceLine, "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                        k++;
                    }
                    if (wordCheck[i].Contains("<#00000060><u><#000000FF></color></u></color>"))
                    {
                        wordCheck[i] = wordCheck[i].Replace("<#00000060><u><#000000FF></color></u></color>", "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                        k++;
                    }
                    if (i < wordCheck.Length - 1)
                    {
                        sb.Append(wordCheck[i]).Append(" ");
                    }
                    else
                    {
                        sb.Append(wordCheck[i]);
                    }
                }
            }
            else if (cheat.cReference.isStandard)
            {
                // Here every blank token is replaced with tempSelect[0], since k stays 0.
                string[] tempSelect = Belvovo.Extensions.Split(cheat.cReference.aszSelections[1], ", ");
                for (int i = 0; i < wordCheck.Length; i++)
                {
                    if (wordCheck[i].Contains(cheat.cReference.szReplaceLine))
                    {
                        wordCheck[i] = wordCheck[i].Replace(cheat.cReference.szReplaceLine, "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                    }
                    if (i < wordCheck.Length - 1)
                    {
                        sb.Append(wordCheck[i]).Append(" ");
                    }
                    else
                    {
                        sb.Append(wordCheck[i]);
                    }
                }
            }
            ubSelectionB.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.125f));
            ulSentence.text = sb.ToString().Replace("\\n", "<br>");
        }
        // Same steps as the other choices, using the third answer and shading button C.
        if (cheat.iSelection == 3)
        {
            if (!cheat.cReference.isStandard)
            {
                string[] tempSelect = cheat.cReference.aszSelections[2].Split(new char[] { ',', ' ' });

                for (int i = 0; i < wordCheck.Length; i++)
                {
                    if (wordCheck[i].Contains(cheat.cReference.szReplaceLine))
                    {
                        wordCheck[i] = wordCheck[i].Replace(cheat.cReference.szReplaceLine, "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                        k++;
                    }
                    if (wordCheck[i].Contains("<#00000060><u><#000000FF></color></u></color>"))
                    {
                        wordCheck[i] = wordCheck[i].Replace("<#00000060><u><#000000FF></color></u></color>", "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                        k++;
                    }
                    if (i < wordCheck.Length - 1)
                    {
                        sb.Append(wordCheck[i]).Append(" ");
                    }
                    else
                    {
                        sb.Append(wordCheck[i]);
                    }
                }
            }
            else if (cheat.cReference.isStandard)
            {
                string[] tempSelect = Belvovo.Extensions.Split(cheat.cReference.aszSelections[2], ", ");
                for (int i = 0; i < wordCheck.Length; i++)
                {
                    if (wordCheck[i].Contains(cheat.cReference.szReplaceLine))
                    {
                        wordCheck[i] = wordCheck[i].Replace(cheat.cReference.szReplaceLine, "<#00000060><u><#000000FF>" + tempSelect[k] + "</color></u></color>");
                    }
                    if (i < wordCheck.Length - 1)
                    {
                        sb.Append(wordCheck[i]).Append(" ");
                    }
                    else
                    {
                        sb.Append(wordCheck[i]);
                    }
                }
            }
            ubSelectionC.SetDefaultAndHoverColor(new Color(0, 0, 0, 0.125f));
            ulSentence.text = sb.ToString().Replace("\\n", "<br>");
        }
        
        // Set so that the next Update appends a space instead of removing the last real character
        // of the new text.
        change = true;
    }

    #endregion

    #region Static Methods

    public static BaseView Initializer(ObjectMap parameters)
    {
        // Loads the prefab under Root.Object, then runs LateAwake with the map, which must already
        // hold the exam item.
        ExamTypeDView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<ExamTypeDView>();
        view.CallLateAwake(parameters);
        return view;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }

    #endregion

    void Update()
    {
        // The text alternates every frame: "abc" becomes "abc " and then "abc" again, so the
        // assigned text differs each frame. "\\n" is converted to <br> again on each pass.
        if (change)
        {
            ulSentence.text = ulSentence.text.Replace("\\n", "<br>") + " ";
        }
        else
        {
            ulSentence.text = ulSentence.text.Remove(ulSentence.text.Length - 1).Replace("\\n", "<br>");
        }
        change = !change;
    }
}
