/*
 * Lets the user pick subjects from the grades chosen before, then listen to their words or start a
 * test or writing practice. LinkParameters stores the incoming parameters and has the view build
 * one cell per subject of each flagged grade; the model keeps those subjects and cells side by
 * side. The stored view mode, Test unless set, decides which buttons show and where the next
 * button leads. The controller gathers words from the selected cells, writes them with a mode into
 * the received parameters and passes those on in the transition.
 */
using UnityEngine;
using System.Collections.Generic;
using Belvovo;

[RequireComponent(typeof(SubjectSelectorView))]
public class SubjectSelectorController : MonoBehaviour
{
	[HideInInspector]
	public SubjectSelectorView cView;
	public SubjectSelectorModel cModel;

	// Top Menu back button
	public void OnTopMenuBack()
	{
		// Goes back to the grade selector with the same parameters this view received.
		AppController.TransitionView(cView, ViewTypes.GradeSelectorView, true, cModel.cPrevParameters);
	}

	// 오디오 듣기
	public void OnAudioListen()
	{
		List<Word> lcSelectedWords = cModel.GetSelectedWords();
		if (lcSelectedWords == null || lcSelectedWords.Count == 0) return;

		ObjectMap parameters = cModel.cPrevParameters;
		// Listening writes its mode and the word list into the received parameters and opens
		// WordAudioView with them.
		parameters.SetValue("word_audio_modes", (int)WordAudioModes.SubjectInGrade);
		parameters.SetValue("word_audio_words", lcSelectedWords);

		AppController.TransitionView(cView, ViewTypes.WordAudioView, false, parameters);
	}

	// 이전 버튼
	public void OnBackButton()
	{
		OnTopMenuBack();
	}

	// 다음 버튼
	public void OnNextButton()
	{
		List<Word> lcSelectedWords = cModel.GetSelectedWords();
		if (lcSelectedWords == null||lcSelectedWords.Count == 0) return;
		// For a mode other than Test or Writing, targetView stays None and is still passed to
		// TransitionView.
		ViewTypes targetView = ViewTypes.None;
		ObjectMap parameters = cModel.cPrevParameters;

		switch (cModel.ViewMode)
		{
			case (int)LearningViewModes.Test:
				{
					targetView = ViewTypes.QCountSelectorView;
					// Test shuffles the words before the question-count screen; writing practice
					// keeps them in cell order.
					lcSelectedWords.Randomize();
					parameters.SetValue("cur_process_mode", ProcessTypes.RandomExam);
					parameters.SetValue("cur_process_words", lcSelectedWords);
					break;
				}

			case (int)LearningViewModes.Writing:
				{
					targetView = ViewTypes.ProcessView;
					parameters.SetValue("cur_process_mode", ProcessTypes.WritingPractice);
					parameters.SetValue("cur_process_words", lcSelectedWords);
					break;
				}
		}
		AppController.TransitionView(cView, targetView, false, parameters);
	}

	/// <summary>
	/// 모델을 연결합니다.
	/// </summary>
	public void LinkGroup(SubjectSelectorView view, SubjectSelectorModel model)
	{
		cView = view;
		cModel = model;
	}
}

public class SubjectSelectorModel
{
	public SubjectSelectorView cView;
	public SubjectSelectorController cController;
	public ObjectMap cPrevParameters;
	public List<Subject> lcSubjects;
	public List<SubjectSelectorGroup.SubjectSelectorCell> lcCells;
	

	public SubjectSelectorModel()
	{
		lcSubjects = new List<Subject>();
		lcCells = new List<SubjectSelectorGroup.SubjectSelectorCell>();
	}

	/// <summary>
	/// Read from the parameters on each access; Test is the default when the key is absent.
	/// </summary>
	public int ViewMode { get { return cPrevParameters.GetValue<int>("subject_selector_last_view", (int)LearningViewModes.Test); } }

	public void LinkParameters(ObjectMap parameters)
	{
		cPrevParameters = parameters;

		// SetupCells reads the array's Length, so the grade flags must be present, and LinkGroup
		// must have set cView before this runs.
		bool[] layer_flags = parameters.GetValue<bool[]>("grade_selector_selections", null);

		cView.SetupCells(layer_flags);
	}

	public List<Word> GetSelectedWords()
	{
		List<Word> res = new List<Word>();

		// Concatenates the words of every selected cell in cell order, keeping duplicates; with
		// nothing selected it returns an empty list.
		for (int i = 0; i < lcCells.Count; i++)
		{
			if (lcCells[i].bIsSelected)
			{
				List<Word> targetSubjectWords = lcCells[i].cSubject.lcWords;

				for (int j = 0; j < targetSubjectWords.Count; j++)
				{
					res.Add(targetSubjectWords[j]);
				}
			}
		}

		return res;
	}

	public void LinkGroup(SubjectSelectorView view, SubjectSelectorController controller)
	{
		cView = view;
		cController = controller;
	}
}

public class SubjectSelectorView : BaseView
{
	[Space(35f)]
	public static SubjectSelectorView I;
	public SubjectSelectorModel cModel;
	[HideInInspector]
	public SubjectSelectorController cController;

	private const string cszResourcePath = "P_SubjectSelectorView";

	// 위젯들
	public UIScrollBar uScrollbar;
	public UIButton ubListen;
	public UIButton ubNext;
	public UIButton ubPrev;
	public GameObject pfCell;
	public UIScrollView usvHolder;
	public UIGrid ugHolder;

	public override void Awake()
	{
		// initialize singletone
		I = this;

		// Initialize Base
		base.Awake();

		// initialize MVC
		cModel = new SubjectSelectorModel();
		cController = GetComponent<SubjectSelectorController>();
		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);

		// initialize TopMenu
		TopMenuController.SetInterfaceTypes(TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle);
		TopMenuController.SetTextTitle("주제 선택");
		TopMenuController.SetBackButtonCallback(cController.OnTopMenuBack);
	}

	public override void LateAwake(ObjectMap parameters)
	{
		base.LateAwake(parameters);

		// initialize MVC
		cModel.LinkParameters(parameters);

		SetupView();
	}

	public override void OnDestroy()
	{

	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.SubjectSelectorView;
	}

	public override void ApplyThemeColor(Themes.BaseTheme theme)
	{
		// Initialize Base
		base.ApplyThemeColor(theme);

		ubListen.normalSprite = theme.sentenceBottomButton;
		ubNext.normalSprite = theme.bottomNextButton;
		ubPrev.normalSprite = theme.bottomPrevButton;
	}

	// 뷰 재정의
	public void SetupView()
	{
		// Test and Writing hide the listen button, and Spelling hides next and previous; any other
		// mode leaves all buttons as the prefab has them.
		switch (cModel.ViewMode)
		{
			case (int)LearningViewModes.Test:
			case (int)LearningViewModes.Writing:
				{
					uScrollbar.gameObject.SetActive(true);
					ubListen.gameObject.SetActive(false);
				}
				break;
			case (int)LearningViewModes.Spelling:
				{
					uScrollbar.gameObject.SetActive(true);
					ubNext.gameObject.SetActive(false);
					ubPrev.gameObject.SetActive(false);
				}
				break;
		}
	}

	// 셀 리스트 셋업
	public void SetupCells(bool[] gradeSelection)
	{
		int targetWordCount = 0;
		// Flag i selects PackManager.Grades[i], so the array must be no longer than Grades.
		for(int i = 0; i < gradeSelection.Length; i++)
		{
			// 만약 불린(가지고 있나?)리스트에 체크가 된 학년이라면
			if (gradeSelection[i])
			{
				List<Subject> originSubjects = PackManager.Grades[i].lcSubjects;

				// 해당 학년의 모든 단어를 받아온다.
				for (int j = 0; j < originSubjects.Count; j++)
				{
					// 구구 일 때 불규칙 동사는 셀을 생성하지 않습니다.
					if (cModel.ViewMode == (int)LearningViewModes.Writing && originSubjects[j].emCategory == Categories.Irregular) continue;

					// 모델에 단어 추가
					cModel.lcSubjects.Add(originSubjects[j]);

					
					// 셀 프리펩 인스턴스 추가
					SubjectSelectorGroup.SubjectSelectorCell cellInstance = NGUITools.AddChild(ugHolder.gameObject, pfCell).GetComponent<SubjectSelectorGroup.SubjectSelectorCell>();

					// 그리드를 체우면 3행 당 1행 빼고 전부 왼쪽 시프트 인스턴스로 재설정
					int mod = (targetWordCount % 4);
					bool space;
					// The counter spans all selected grades, and mod picks the flag in a repeating
					// four-cell pattern: cells 0 to 7 get false, true, true, false, false, true,
					// true, false. Skipped irregular subjects do not advance it.
					if (mod == 0 || mod == 3)
					{
						space = false;
					}
					else
					{
						space = true;
					}

					// Each added subject gets exactly one cell, so lcSubjects and lcCells stay the
					// same length and index-aligned.
					cellInstance.Initialize(originSubjects[j], space);
					// 모델에 추가
					cModel.lcCells.Add(cellInstance);

					targetWordCount++;
				}
			}
		}
		// 셀 재정렬
		ugHolder.Reposition();
		// 스크롤뷰 리셋
		usvHolder.ResetPosition();
	}

	/// <summary>
	/// 인스턴스 생성 메소드
	/// </summary>
	public static BaseView Initializer(ObjectMap parameters)
	{
		SubjectSelectorView result = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<SubjectSelectorView>();

		result.CallLateAwake(parameters);

		return result;
	}

	/// <summary>
	/// destroy
	/// </summary>
	public static ObjectMap Destroyer()
	{
		// Returns null, so nothing is handed back when the view is destroyed.
		ObjectMap result = null;

		return result;
	}
}
