/*
 * Shows a spelling exercise with three parts: a definition built from the item's word entries,
 * keypad buttons whose sprites match the item's letters, and the answer word drawn slot by slot.
 * LateAwake stores the parameter map in the model, then calls SetupView once and SetupSelection.
 * The model calls SetupSelection again after each keypad letter or removal, so each key redraws
 * only the word line.
 */
using UnityEngine;
using Belvovo;
using TMPro;
using System.Text;
using Stores;

public class ExamTypeCView : BaseView
{
    private const string cszResourcePath = "P_ExamTypeCView";

    [Space(35)]
    public static ExamTypeCView I;
    public ExamTypeCModel cModel;
    [HideInInspector]
    public ExamTypeCController cController;

    #region Elements
    public TextMeshPro ulWord;
    public UILabel ulDefinition;
    public UIButton[] aubKeypads;
    #endregion

    /// <summary>
    /// Shared buffer for SetupView; its length is reset to zero before each build.
    /// </summary>
    StringBuilder tempString = new StringBuilder();

    #region MonoBehaviour Methods

    public override void Awake()
    {
        I = this;
        base.Awake();

        cModel = new ExamTypeCModel();
        cController = GetComponent<ExamTypeCController>();

        // Link MVC
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        // Setup TopMenu
        TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("C. Choose the correct spelling.");
        TopMenuController.SetBackButtonCallback(null);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);
        
        // Pass passed-in parameters to model
        cModel.LinkParameters(parameters);

        // Setup view
        SetupView();
        SetupSelection();

        Debug.Log("ulWord.text : " + ulWord.text);
        ulWord.text = ulWord.text;

        ExamContainerController.SetCurrentSubview(this);
    }

    public override void OnDestroy()
    {
    }

    #endregion

    #region Interface Methods

    public override ViewTypes GetViewType()
    {
        return ViewTypes.ExamTypeCView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    public void SetupView()
    {
        int count = 0;
        ExamCheatC cheat = cModel.Reference;

        tempString.Length = 0;

        // First pass: counts how many WordType values below End have a non-null word. That count
        // limits which wordCount values are looked for below.
        for (int i = 0; i < (int)WordType.End; i++)
        {
            Word word = cheat.cWord.GetWordFromType((WordType) i);

            if (word != null)
            {
                count++;
            }
        }

        Debug.Log("count : " + count);
        // Definitions are appended in wordCount order from 0 to count - 1. A word whose wordCount
        // falls outside that range is never added.
        for (int i = 0; i < count; i++)
        {
            for (int t = 0; t < (int)WordType.End; t++)
            {
                Word word = cheat.cWord.GetWordFromType((WordType)t);

                if (word != null)
                {
                    if (word.wordCount == i)
                    {
                        // The definition with wordCount 0 is appended bare. Later ones get a ";"
                        // and a line break in front.
                        if (i == 0)
                        {
                            tempString.Append(word.szDefinition);
                        }
                        else
                        {
                            // A later word's definition is appended once, at the first other
                            // non-null entry whose definition differs from it. An empty definition
                            // makes every step continue, so it adds nothing. If all entries share
                            // one definition, nothing is added either.
                            for (int q = 0; q < (int)WordType.End; q++)
                            {
                                Word word2 = cheat.cWord.GetWordFromType((WordType)q);

                                if (word2 != null)
                                {
                                    if (word.szDefinition != word2.szDefinition)
                                    {
                                        if (word.szDefinition == string.Empty)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            tempString.Append(";").Append("\n").Append(word.szDefinition);
                                            break;
                                        }
                                       
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        string showString = tempString.ToString();
        // ";;" collapses to ";" and "@" becomes a line break. For example, "walk;;@move" becomes
        // "walk;@move" and then "walk;" followed by "move" on the next line.
        ulDefinition.text = showString.Replace(";;", ";").Replace("@", "\n");

        // The size is read from characters 6 and 7, so the text must start with a tag such as
        // "<size=28>". That sets the font size to 28, and everything up to and including the first
        // ">" is then cut off.
        if (ulDefinition.text.Contains("<size="))
        {
            ulDefinition.fontSize = int.Parse(ulDefinition.text.Substring(6, 2));
            ulDefinition.text = ulDefinition.text.Remove(0, ulDefinition.text.IndexOf(">") + 1);
        }

        // Each keypad button takes the sprite named after the letter at the same index, so
        // aszLetters needs at least as many entries as aubKeypads.
        for (int i = 0; i < aubKeypads.Length; i++)
        {
            aubKeypads[i].normalSprite = "keypad_btn_" + cheat.aszLetters[i];
        }
    }

    public void SetupSelection()
    {
        ExamCheatC cheat = cModel.Reference;

        // The word is rebuilt from empty on every call, once per slot in order.
        ulWord.text = string.Empty;

        for (int i = 0; i < cheat.acSelectedLetters.Length; i++)
        {
            SelectedLetter selectedLetter = cheat.acSelectedLetters[i];

            // TextMeshPro rich text renders each slot. An empty editable slot shows a translucent
            // underscore, a filled editable slot shows its letter underlined in solid black, and a
            // fixed slot shows its letter plain.
            if (string.IsNullOrEmpty(selectedLetter.szLetter) && selectedLetter.bIsEditable)
            {
                ulWord.text += "<#00000060>_</color>";
            }
            else if (selectedLetter.bIsEditable)
            {
                ulWord.text += "<#00000060><u><#000000>" + selectedLetter.szLetter + "</color></u></color>";
            }
            else
            {
                ulWord.text += selectedLetter.szLetter;
            }
        }
    }

    #endregion

    #region Static Methods

    public static BaseView Initializer(ObjectMap parameters)
    {
        // Loads the prefab under Root.Object, then runs LateAwake with the map, which must already
        // hold the exam item.
        ExamTypeCView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<ExamTypeCView>();
        view.CallLateAwake(parameters);
        return view;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }

    #endregion
}
