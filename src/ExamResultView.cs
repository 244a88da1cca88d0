/*
 * Shows the exam result screen and records the session. Awake builds the model, wires it to the
 * sibling controller and sets the top menu. LateAwake stores the parameters and runs SetupView,
 * which picks the panel by ViewMode, saves counts, dates, scores, study time and per-subject word
 * lists through AppController within one open database session, and then asks the controller to
 * upload. The static Initializer loads the prefab and passes the parameters to LateAwake.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Stores.Connect;

public class ExamResultView : BaseView
{
	[Space(35)]
	public static ExamResultView I;

	public ExamResultModel cModel;
	[HideInInspector] public ExamResultController cController;

	const string cszResourcePath = "P_ExamResultView";
	#region variables
	/// <summary>
	/// All three arrays are indexed by ViewMode, so each needs an entry for every mode. Score label
	/// and confirm button entries may be null.
	/// </summary>
	public GameObject[] aobjViewTypes;
	public UILabel[] aulScoreLabel;
	public UIButton[] aubConfirm;
	#endregion

	public override void Awake()
	{
		// Singleton.
		I = this;
		base.Awake();

		cModel = new ExamResultModel();
		cController = GetComponent<ExamResultController>();
		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);

		// Setup the top menu controller.
		TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
		TopMenuController.SetTextTitle("테스트 종료");
		TopMenuController.SetBackButtonCallback(null);
	}

	public override void LateAwake(Belvovo.ObjectMap parameters)
	{
		base.LateAwake(parameters);
		cModel.LinkParameters(parameters);

		// Setup the view.
		SetupView();
	}

	public override void OnDestroy()
	{
	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.ExamResultView;
	}

	public override void ApplyThemeColor(Themes.BaseTheme theme)
	{
		base.ApplyThemeColor(theme);
	}

	public void SetupView()
	{
		print(ProcessModel.I.ProcessType);
		// ViewMode selects one panel. An index outside aobjViewTypes throws before any saving
		// happens.
		int inx = cModel.ViewMode;
		Debug.Log("result inx : " + inx);
		// Turn off all the view types.
		for (int i=0; i < aobjViewTypes.Length; i++)
		{
			aobjViewTypes[i].SetActive(false);
		}
		// Turn on the view.
		aobjViewTypes[inx].SetActive(true);

		// Prepare to extrating data from DB
		AppController.db.OpenDB(AppController.dbName);

		// Counts, dates, scores and study time are saved only for Normal, ShortTerm and LongTerm
		// processes. The per-subject word lists below are saved for every process type.
		if(ProcessModel.I.ProcessType == ProcessTypes.Normal || ProcessModel.I.ProcessType == ProcessTypes.ShortTerm || ProcessModel.I.ProcessType == ProcessTypes.LongTerm)
		{
			AppController.SaveStudyCount();
			AppController.SaveStudyDate();
		}

		// Save score in each test
		if( aulScoreLabel[inx] != null )
		{
			aulScoreLabel[inx].text = ExamContainerView.I.cModel.Score.ToString();

			if(ProcessModel.I.ProcessType == ProcessTypes.Normal || ProcessModel.I.ProcessType == ProcessTypes.ShortTerm || ProcessModel.I.ProcessType == ProcessTypes.LongTerm)
				AppController.SaveTestScore(ExamContainerView.I.cModel.Score);
		}

		// For odd modes the score is saved twice, first the exam score and then 100, together with
		// a pass. Example: mode 1 writes the exam score and then overwrites it with 100.
		if(inx % 2 == 1)
		{
			if(ProcessModel.I.ProcessType == ProcessTypes.Normal || ProcessModel.I.ProcessType == ProcessTypes.ShortTerm || ProcessModel.I.ProcessType == ProcessTypes.LongTerm)
			{
				AppController.SaveTestScore(100);
				AppController.SavePassed();
			}
		}

		if(ProcessModel.I.ProcessType == ProcessTypes.Normal || ProcessModel.I.ProcessType == ProcessTypes.ShortTerm || ProcessModel.I.ProcessType == ProcessTypes.LongTerm)
		{
			AppController.SaveStudyTime();
		}    

		StringBuilder sb = new StringBuilder();
		// Collects each distinct subject of the completed words in first-seen order. This list
		// drives the per-subject saves and the random-exam upload.
		List<string> studyWordSubject = new List<string>();
		sb.Length = 0;

		// This method check the number of subject.
		for(int i=0; i<ProcessModel.I.lcCompleteWords.Count; i++)
		{
			if(studyWordSubject.Contains(ProcessModel.I.lcCompleteWords[i].szSubject) == false)
			{
				studyWordSubject.Add(ProcessModel.I.lcCompleteWords[i].szSubject);
			}
		}

		List<string> missWordSubject = new List<string>();
		sb.Length = 0;
		Debug.Log("ProcessModel.I.lcMissedWords.Count" + ProcessModel.I.lcMissedWords.Count);
		// This method check the number of subject.
		for (int j=0; j<ProcessModel.I.lcMissedWords.Count; j++)
		{
			if(missWordSubject.Contains(ProcessModel.I.lcMissedWords[j].szSubject) == false)
			{
				Debug.Log("ProcessModel.I.lcMissedWords[i].szSubject" + ProcessModel.I.lcMissedWords[j].szSubject);
				missWordSubject.Add(ProcessModel.I.lcMissedWords[j].szSubject);
			}
		}

		print(studyWordSubject.Count);

		// If confirm button changes color on diverse condition
		if( aubConfirm[inx] != null )
		{
			aubConfirm[inx].normalSprite = Themes.Current.learningBottomButton;
		}

		List<string> word = new List<string>();
		List<string> fav_word = new List<string>();
		// Save study-word and fav-word each subject
		for (int i=0; i<studyWordSubject.Count; i++)
		{
			word = PDCompletedWords.GetWordFromSubject(studyWordSubject[i]);
			fav_word = PDFavWords.GetWordFromSubject(studyWordSubject[i]);
			AppController.SaveStudyWordCountFromSubject(word.Count, studyWordSubject[i]);
			AppController.SaveFavWordListFromSubject(fav_word, studyWordSubject[i]);
		}

		List<string> missed_word = new List<string>();
		List<string> longterm_word = new List<string>();

		// Save missed-word each subject
		Debug.Log("studyWordSubject.Count : " + studyWordSubject.Count);
		// For each studied subject, missed words that are also long-term words are dropped and the
		// rest are saved as one comma-joined string. Nothing is saved when the subject has no
		// missed words. Example: missed a,b,c with long-term b saves "a,c".
		for (int i=0; i<studyWordSubject.Count; ++i)
		{
			// The builder is cleared for each subject so that lists from different subjects don't
			// run together.
			sb.Length = 0;
			missed_word = PDMissedWords.GetWordFromSubject(studyWordSubject[i]);
			longterm_word = PDLongTermWords.GetWordFromSubject(studyWordSubject[i]);
			if (missed_word.Count > 0)
			{
				for (int j = 0; j < missed_word.Count; j++)
				{
					if (longterm_word.Contains(missed_word[j]))
					{
						missed_word.Remove(missed_word[j]);
						j--;
					}
				}

				for (int k = 0; k < missed_word.Count; k++)
				{
					if (k==0)
						sb.Append(missed_word[k]);
					else
						sb.Append(',').Append(missed_word[k]);
					print(studyWordSubject[i]);
					print(sb);
				}
				AppController.SaveMissedWordFromSubject(sb.ToString(), studyWordSubject[i]);
			}			
		}

		print("findEnd");

		// The database is closed before the upload starts, because the controller's coroutines
		// open it again themselves.
		AppController.db.CloseDB();

		print("CloseDB");

		// Normal, ShortTerm and LongTerm send one record, RandomExam sends one record per distinct
		// studied subject, and other types upload nothing.
		if ((ProcessModel.I.ProcessType == ProcessTypes.Normal) || (ProcessModel.I.ProcessType == ProcessTypes.ShortTerm) || (ProcessModel.I.ProcessType == ProcessTypes.LongTerm))
		{
			cController.SetSendData();
		}
		else if(ProcessModel.I.ProcessType == ProcessTypes.RandomExam)
		{
			cController.SetSendData2(studyWordSubject, studyWordSubject.Count);
		}
	}

	/// <summary>
	/// Loads the prefab under Root.Object and passes the parameters to LateAwake.
	/// </summary>
	public static BaseView Initializer(Belvovo.ObjectMap parameters)
	{
		ExamResultView view = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<ExamResultView>();
		view.CallLateAwake(parameters);
		return view;
	}

	public static Belvovo.ObjectMap Destroyer()
	{
		return null;
	}
}
