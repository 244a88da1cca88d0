using UnityEngine;

using Belvovo;
using Belvovo.Services;

#region Classes.
[RequireComponent(typeof(MainView))]
public class MainController : MonoBehaviour
{
	#region Fields.
	[HideInInspector]
	public MainView cView;
	public MainModel cModel;
	#endregion

	#region Event Handler.
	public void OnStudyGradeA() { OpenGrade(ThemeTypes.GradeA, ViewTargets.StudyGradeA); }
	public void OnStudyGradeB() { OpenGrade(ThemeTypes.GradeB, ViewTargets.StudyGradeB); }
	public void OnStudyGradeC() { OpenGrade(ThemeTypes.GradeC, ViewTargets.StudyGradeC); }
	public void OnStudyGradeD() { OpenGrade(ThemeTypes.GradeD, ViewTargets.StudyGradeD); }

	public void OnRandomExam()
	{
		AppController.SetAct("Random");
		OpenGradeSelector(GradeSelectorModes.RandomExam);
	}

	public void OnWritingPractice()
	{
		AppController.SetAct("Writing");
		OpenGradeSelector(GradeSelectorModes.WritingPractice);
	}
	#endregion

	#region Public Methods.
	public void LinkGroup(MainView view, MainModel model)
	{
		this.cView = view;
		this.cModel = model;
	}
	#endregion

	#region Private Methods.
	/// <summary>
	/// The theme is set before the subject list opens, since the list and its cells read it.
	/// </summary>
	private void OpenGrade(ThemeTypes theme, ViewTargets target)
	{
		Themes.SetCurrent(theme);
		AppController.TransitionView(cView, ViewTypes.StudySubjectView, false, new ObjectMap().SetValue(MapKeys.StudySubject_Modes, target));
	}

	private void OpenGradeSelector(GradeSelectorModes mode)
	{
		AppController.TransitionView(cView, ViewTypes.GradeSelectorView, false, new ObjectMap().SetValue(MapKeys.GradeSelector_Modes, (int)mode));
	}
	#endregion
}

public class MainModel
{
	#region Fields.
	public MainView cView;
	public MainController cController;
	public ObjectMap cPrevParameters;
	#endregion

	#region Public Methods.
	public void LinkParameters(ObjectMap parameters)
	{
		this.cPrevParameters = parameters;
	}

	public void LinkGroup(MainView view, MainController controller)
	{
		this.cView = view;
		this.cController = controller;
	}

	/// <summary>
	/// "completed / all" subjects of one grade, e.g. "3 / 10".
	/// </summary>
	public string GetGradeProgress(int gradeInx)
	{
		if (PackManager.Grades == null || gradeInx >= PackManager.Grades.Count)
			return string.Empty;

		Grade grade = PackManager.Grades[gradeInx];
		int completed = 0;
		for (int i = 0; i < grade.lcSubjects.Count; i++)
		{
			if (PDSubjects.IsSubjectComplete(grade.lcSubjects[i]))
				completed++;
		}
		return completed + " / " + grade.lcSubjects.Count;
	}
	#endregion
}
#endregion

/// <summary>
/// The home screen: the four grades, the random test and the writing practice. It also starts what
/// the app needs once the packs are loaded: the home theme, the stored log-in check and the store.
/// </summary>
public class MainView : BaseView
{
	#region Static Fields.
	[Space(35)]
	public static MainView I;
	#endregion

	#region Members.
	public MainModel cModel;
	[HideInInspector]
	public MainController cController;
	#endregion

	#region Resource Path.
	private const string cszResourcePath = "P_MainView";
	#endregion

	#region UI Item Members.
	public UILabel ulGradeA;
	public UILabel ulGradeB;
	public UILabel ulGradeC;
	public UILabel ulGradeD;
	#endregion

	#region Life Cycle.
	public override void Awake()
	{
		MainView.I = this;

		base.Awake();

		cModel = new MainModel();
		cController = GetComponent<MainController>();

		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);

		Themes.SetCurrent(ThemeTypes.Home);

		TopMenuController.SetInterfaceTypes(TopMenuLeft.MenuButton, TopMenuRight.SearchButton, TopMenuTitle.MainTitle);
		TopMenuController.SetBackButtonCallback(null);
		TopMenuView.I.ApplyThemeColor(Themes.Current);

		if (!IAPManager.IsInitialized)
			PDSubscription.Initialize();
	}

	public override void LateAwake(ObjectMap parameters)
	{
		base.LateAwake(parameters);

		cModel.LinkParameters(parameters);

		DataCheck();
	}

	public override void OnDestroy()
	{
	}
	#endregion

	#region Public Methods.
	public override ViewTypes GetViewType()
	{
		return ViewTypes.MainView;
	}

	/// <summary>
	/// Checks the stored log-in (a VOC01 lecture still in its period logs the learner in again),
	/// then shows the current state.
	/// </summary>
	public void DataCheck()
	{
		PDLogin.CouponCheck();
		SetupView();
	}

	/// <summary>
	/// Shows each grade's completed subjects.
	/// </summary>
	public void SetupView()
	{
		ulGradeA.text = cModel.GetGradeProgress(0);
		ulGradeB.text = cModel.GetGradeProgress(1);
		ulGradeC.text = cModel.GetGradeProgress(2);
		ulGradeD.text = cModel.GetGradeProgress(3);
	}
	#endregion

	#region Static Methods.
	public static BaseView Initializer(ObjectMap parameters)
	{
		MainView view = ResourceLoader.LoadUI(Root.Object, MainView.cszResourcePath).GetComponent<MainView>();
		view.CallLateAwake(parameters);

		return view;
	}

	public static ObjectMap Destroyer()
	{
		return null;
	}
	#endregion
}
