/*
 * Shows the sentence-building exercise: a translated definition, up to nine shuffled word buttons
 * and the sentence built so far. LateAwake sets isInit, fills the labels, draws the sentence and
 * runs the model's CheckWordToSentence once, which clears isInit without scoring. After that, each
 * keypad press updates the model, which calls SetupSelections to redraw.
 */
using System;
using UnityEngine;

public class ExamSentenceView : BaseView
{
	[Space(35)]
	public static ExamSentenceView I;

	public ExamSentenceModel cModel;
	[HideInInspector] public ExamSentenceController cController;
	const string cszResourcePath = "P_ExamSentenceView";
	#region arrays
	public UILabel ulTranslation;
	public UILabel ulCurSentence;
	public UIButton[] aubSelections;
	public UILabel[] aulSelections;
	public Animator correct;
	public Animator sorry;
	public AudioClip correct_clip;
	public AudioClip sorry_clip;
	public AudioSource audioSource;
	int wordCount;
	/// <summary>
	/// The model sets allPress once every slot is filled, and LateAwake clears it after its own
	/// check.
	/// </summary>
	public bool allPress;
	/// <summary>
	/// While isInit is set, a check does not score, so the check that LateAwake runs never counts
	/// as an attempt.
	/// </summary>
	public bool isInit;
	#endregion

	public override void Awake()
	{
		// Singleton.
		I = this;
		base.Awake();

		cModel = new ExamSentenceModel();
		cController = GetComponent<ExamSentenceController>();
		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);

		// Setup the top menu controller.
		TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
		TopMenuController.SetTextTitle("문장 연습");
		TopMenuController.SetBackButtonCallback(null);
	}

	public override void LateAwake(Belvovo.ObjectMap parameters)
	{
		base.LateAwake(parameters);
		cModel.LinkParameters(parameters);

		isInit = true;
		// Setup the view.
		SetupView();
		SetupSelections();
		cModel.CheckWordToSentence();
		allPress = false;
		ExamContainerController.SetCurrentSubview(this);
	}

	public override void OnDestroy()
	{
	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.ExamSentenceView;
	}

	public override void ApplyThemeColor(Themes.BaseTheme theme)
	{
		base.ApplyThemeColor(theme);
	}

	public void SetupView()
	{
		VocaAudio.I.SetVolume(1);
		// Get the examination sentence object.
		ExamCheatSentence o = cModel.Reference;

		Debug.Log(PackManager.FindExamD(o.cWord).szDefinition);

		// The definition's markers are rewritten in order: a literal backslash-n and % become
		// spaces, and @ becomes a line break.
		ulTranslation.text = PackManager.FindExamD(o.cWord).szDefinition.Replace("\\n", " ");

		Debug.Log(ulTranslation.text);

		ulTranslation.text = ulTranslation.text.Replace("%", " ");

		Debug.Log(ulTranslation.text);

		ulTranslation.text = ulTranslation.text.Replace("@", "\n");

		Debug.Log(ulTranslation.text);

		// Give the text on all the selections.
		for(int i = 0; i < aulSelections.Length; i++)
		{
			// Slots in acWords past the selection count are null and get an empty label.
			if(o.acWords[i] == null)
			{
				aulSelections[i].text = null;
			}
			else
			{
				aulSelections[i].text = o.acWords[i].szWord;
			}
		}
	}

	public void SetupSelections()
	{
		// Get the examination sentence object.
		ExamCheatSentence o = cModel.Reference;
		
		// Clear the current sentence.
		ulCurSentence.text = string.Empty;

		// Reset the word buttons.
		for(int i = 0; i < aubSelections.Length; i++)
		{
			aubSelections[i].SetDefaultAndHoverColor(Color.white);
		}

		// Give the texts.
		wordCount = Mathf.Clamp(o.WordCount, 0, 9);
		for(int i = 0; i < wordCount; i++)
		{
			if(i != 0)
				ulCurSentence.text += ' ';

			if(o.acCurSentence[i] == null)
			{
				ulCurSentence.text += "___";
			}
			else
			{
				ulCurSentence.text += o.acCurSentence[i].szWord;
				// Graying a word's button marks it as used. The controller reads this colour (red
				// below 0.75) to decide whether a press adds the word or removes it.
				aubSelections[o.acCurSentence[i].iInx].SetDefaultAndHoverColor(Color.gray);
			}
		}
	}

	public int GetWordCount()
	{
		return wordCount;
	}

	public static BaseView Initializer(Belvovo.ObjectMap parameters)
	{
		ExamSentenceView view = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<ExamSentenceView>();
		view.CallLateAwake(parameters);
		return view;
	}

	public static Belvovo.ObjectMap Destroyer()
	{
		return null;
	}
}
