/*
 * Shows the audio player screen and keeps it in step with the shared VocaAudio player by polling
 * it every frame. Awake builds the model and controller and links them to each other. LateAwake
 * passes the opening parameters to the model, which sets up the player, and routes the top bar
 * back button to the controller. Update swaps the play and pause buttons, then shows the current
 * word, its combined definitions and a 1-based position.
 */
using UnityEngine;
using Belvovo;
using System.Text;

public class WordAudioView : BaseView
{
    [Space(35)]
    public static WordAudioView I;

    public WordAudioModel cModel;
    [HideInInspector]
    public WordAudioController cController;

    private const string cszResourcePath = "P_WordAudioView";

    public UISlider uslVolume;
    public UISprite usRepeat;

    public UILabel ulWord;
    public UILabel ulDefinition;
    public UILabel ulProgress;

    public GameObject objPlay;
    public GameObject objPause;

    /// <summary>
    /// Reused each frame to build the definition text; clearing it with Length = 0 saves making a
    /// new builder every frame.
    /// </summary>
    private StringBuilder tempString = new StringBuilder();

    public override void Awake()
    {
        WordAudioView.I = this;

        base.Awake();

        this.cModel = new WordAudioModel();
        this.cController = GetComponent<WordAudioController>();

        this.cModel.LinkGroup(this, this.cController);
        this.cController.LinkGroup(this, this.cModel);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        this.cModel.LinkParameters(parameters);

        TopMenuController.SetBackButtonCallback(cController.OnBackButton);
    }

    public override void OnDestroy()
    {

    }

    /* ====================================================================================================
     * Abstract
     * ==================================================================================================== */
    public override ViewTypes GetViewType()
    {
        return ViewTypes.WordAudioView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    /* ====================================================================================================
     * Unity
     * ==================================================================================================== */
    private void Update()
    {
        bool bPlay = VocaAudio.I.IsPlaying();
        int index = VocaAudio.I.CurrentIndex();

        if (bPlay == true)                            
        {
            objPlay.SetActive(false);
            objPause.SetActive(true);
        }
        else
        {
            objPlay.SetActive(true);
            objPause.SetActive(false);
        }

        // An index outside the list leaves the word, definition and progress labels showing their
        // last values.
        if (index >= 0 && index < cModel.lcWords.Count)
        {
            Word word = cModel.lcWords[index];

            this.ulWord.text = word.szWord;

            // The first pass counts how many type variants of the word exist; that count bounds
            // the order numbers searched next.
            int wordCount = 0;
            this.tempString.Length = 0;
            for (int i = 0; i < (int)WordType.End; ++i)
            {
                Word getWord = word.GetWordFromType((WordType)i);

                if (getWord != null)
                {
                    ++wordCount;
                }
            }
            Debug.Log("count : " + wordCount);

            // Variants are appended in the order given by their wordCount field, from 0 upward;
            // one whose order number is at or above the count is never shown.
            for (int i = 0; i < wordCount; ++i)
            {
                for (int j = 0; j < (int)WordType.End; ++j)
                {
                    Word getWord = word.GetWordFromType((WordType)j);

                    if (getWord != null)
                    {
                        if (getWord.wordCount == i)
                        {
                            // The order-0 definition starts the text with no separator.
                            if (i == 0)
                            {
                                this.tempString.Append(getWord.szDefinition);
                            }
                            else
                            {
                                // A later variant is appended after a separator only if some
                                // variant has a different definition. For example, definitions a
                                // (order 0) and b (order 1) give a;\nb, but a and a give just a,
                                // because every comparison matches.
                                for (int k = 0; k < (int)WordType.End; ++k)
                                {
                                    Word dupWord = word.GetWordFromType((WordType)k);

                                    if (dupWord != null)
                                    {
                                        if (getWord.szDefinition != dupWord.szDefinition)
                                        {
                                            this.tempString.Append(";\n").Append(getWord.szDefinition);
                                            // The break stops after one append, so a variant is
                                            // added at most once per order number.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            this.ulDefinition.text = this.tempString.ToString();
            // The index is 0-based, so the first of 10 words shows as 1 / 10.
            this.ulProgress.text = string.Format("{0} / {1}", index + 1, cModel.lcWords.Count);
        }
    }

    /* ====================================================================================================
     * Another
     * ==================================================================================================== */
    public void SetRepeat(bool on)
    {
        // The repeat sprite is shown only while repeat is on.
        this.usRepeat.enabled = on;
    }

    /* ====================================================================================================
    * Static
    * ==================================================================================================== */
    public static BaseView Initializer(Belvovo.ObjectMap parameters)
    {
        WordAudioView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<WordAudioView>();

        view.CallLateAwake(parameters);

        return view;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }
}
