/*
 * Shows one word as a timed listening step and then closes itself. Initializer loads the prefab
 * and Awake links model and controller and sets the top menu. LateAwake then hands the parameters
 * to the model and starts SoundProcess, which reads the word from the model. SoundProcess shows
 * the text, waits one second, plays the word's audio, and waits a category-based time and then
 * until playback ends. Finally it hides the view and reports a finished step to
 * StudyContainerController.
 */
using UnityEngine;
using System.Collections;
using Belvovo;

public class StudyTypeBView : BaseView
{
	[Space(35f)]
	public static StudyTypeBView I;
	public StudyTypeBModel cModel;
	[HideInInspector]
	public StudyTypeBController cController;
	
	private const string cszResourcePath = "P_StudyTypeBView";

	// 위젯들
	public UILabel ulWord;

	public override void Awake()
	{
		// initialize singletone
		I = this;

		// Initialize Base
		base.Awake();

		// initialize MVC
		cModel = new StudyTypeBModel();
		cController = GetComponent<StudyTypeBController>();
		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);

		// initialize TopMenu
		TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
		TopMenuController.SetHomeButton(false);
		TopMenuController.SetTextTitle("Spelling");
		TopMenuController.SetBackButtonCallback(null);
	}

	public override void LateAwake(ObjectMap parameters)
	{
		base.LateAwake(parameters);

		// initialize MVC
		cModel.LinkParameters(parameters);

		// Start
		StartCoroutine("SoundProcess");
	}

	public override void OnDestroy()
	{
		// Stopping by name matches the string form used to start SoundProcess in LateAwake, so the
		// hide and notify at its end do not run once the view is destroyed.
		StopCoroutine("SoundProcess");
	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.StudyTypeBView;
	}

	public override void ApplyThemeColor(Themes.BaseTheme theme)
	{
		// Initialize Base
		base.ApplyThemeColor(theme);
	}

	// 사운드 처리
	private IEnumerator SoundProcess()
	{
		Word word = cModel.TargetWord;
		if (word.emCategory == Categories.Irregular)
		{
			// Irregular words show three lines, for example base, past and continuous forms such
			// as go, went and going.
			ulWord.text = word.szWord + '\n' + word.szPastWord + '\n' + word.szContWord;
		}
		else
		{
			ulWord.text = word.szWord;
		}

		yield return new WaitForSeconds(1f);

		VocaAudio.I.SetVolume(1f);
		VocaAudio.I.PlayAudio(AppPath.GetAudioPath(word));

		// 카테고리에 따라 딜레이를 줘서 플레이 타임을 조정합니다.
		if (word.emCategory == Categories.Standard || word.emCategory == Categories.Phrasal)
			yield return new WaitForSeconds(2f);    // 2초 딜레이 ( 해당 오디오가 5초 정도 )
		else if (word.emCategory == Categories.Irregular)
			yield return new WaitForSeconds(4f);    // 4초 딜레이 ( 해당 오디오가 10초 정도 )

		// Polled once per frame. For a Standard word the earliest exit is three seconds after the
		// text appears: one second before playback plus the two-second wait.
		while (VocaAudio.I.IsPlaying())
			yield return null;

		yield return new WaitForSeconds(1f);
		yield return new WaitForEndOfFrame();

		// 뷰 내리기
		AppController.TransitionHide(this, false);

		// 스터디에게 notify
		StudyContainerController.OnStudyTypeFinished(true);
	}

	/// <summary>
	/// 인스턴스 생성 메소드
	/// </summary>
	public static BaseView Initializer(ObjectMap parameters)
	{
		StudyTypeBView result = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<StudyTypeBView>();

		result.CallLateAwake(parameters);

		return result;
	}

	/// <summary>
	/// destroy
	/// </summary>
	public static ObjectMap Destroyer()
	{
		ObjectMap result = null;

		return result;
	}
}
