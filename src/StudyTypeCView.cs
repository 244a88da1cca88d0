/*
 * Shows a word's picture, speaks the word and then closes, as one timed step of a study run. The
 * controller and model only hold references to each other and to the view. The model reads the
 * word from the parameters under "study_types_word" once LateAwake has linked them, so Awake must
 * run first. SoundProcess uses a texture cached on the word, or loads the image file through Netko
 * and caches it. It fades the picture in while the audio plays, waits by category and until
 * playback stops, then hides the view and reports a finished step to StudyContainerController.
 */
using UnityEngine;
using System.Collections;
using Belvovo;

[RequireComponent(typeof(StudyTypeCView))]
public class StudyTypeCController : MonoBehaviour
{
	[HideInInspector]
	public StudyTypeCView cView;
	public StudyTypeCModel cModel;
	public void LinkGroup(StudyTypeCView view, StudyTypeCModel model)
	{
		cView = view;
		cModel = model;
	}
}

public class StudyTypeCModel
{
	public StudyTypeCView cView;
	public StudyTypeCController cController;
	public ObjectMap cPrevParameters;

	/// <summary>
	/// Looked up on every access; null when the key is absent, and only meaningful after
	/// LinkParameters.
	/// </summary>
	public Word TargetWord { get { return cPrevParameters.GetValue<Word>("study_types_word", null); } }

	public void LinkParameters(ObjectMap parameters)
	{
		cPrevParameters = parameters;
	}

	public void LinkGroup(StudyTypeCView view, StudyTypeCController controller)
	{
		cView = view;
		cController = controller;
	}
}

public class StudyTypeCView : BaseView
{
	[Space(35f)]
	public static StudyTypeCView I;
	public StudyTypeCModel cModel;
	[HideInInspector]
	public StudyTypeCController cController;
	
	private const string cszResourcePath = "P_StudyTypeCView";

	// 위젯들
	public UITexture utImage;

	public override void Awake()
	{
		// initialize singletone
		I = this;

		// Initialize Base
		base.Awake();

		// initialize MVC
		cModel = new StudyTypeCModel();
		cController = GetComponent<StudyTypeCController>();
		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);

		// initialize TopMenu
		TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
		TopMenuController.SetHomeButton(false);
		TopMenuController.SetTextTitle("Image");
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
		StopCoroutine("SoundProcess");
	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.StudyTypeCView;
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

		// Set at once for a cached texture, or later by the OnFinished callback; the loop below
		// checks it once per frame.
		bool imageLoaded = false;

		// 만약 이미 받아져 있는 이미지라면 조기 종료
		if (word.t2dImage != null)
		{
			imageLoaded = true;
		}
		else
		{
			Netko.Item item = Netko.RequestTexture2D(null, "file://" + AppPath.GetImagePath(word), null);
			Debug.Log(AppPath.GetImagePath(word));
			item.OnFinished += (Netko.ResponseData obj) =>
			{
				// A failed load retries and leaves imageLoaded false, so the coroutine keeps
				// waiting until a load succeeds.
				if (obj.isSuccess == false)
				{
					// 재시도
					obj.item.Retry();
				}
				else
				{
					// 이미지 버퍼에 넣습니다.
					word.t2dImage = obj.textureData;
					imageLoaded = true;
				}
			};

			while (imageLoaded == false)
			{
				yield return null;
			}
		}

		// 이미지 보여주기
		utImage.mainTexture = word.t2dImage;
		// Alpha starts at zero so the picture stays hidden during the one-second pause before the
		// fade.
		utImage.alpha = 0;

		// 1초 후 발성
		yield return new WaitForSeconds(1f);

		VocaAudio.I.SetVolume(1f);
		VocaAudio.I.PlayAudio(AppPath.GetAudioPath(word));

		// 이미지 페이드 인
		float lerpT = 0f;
		while (lerpT < 1f)
		{
			// Doubling deltaTime makes the fade take about half a second. At 60 frames per second
			// lerpT gains about 0.033 a frame and reaches the clamp at 1 after some 30 frames.
			lerpT += Time.deltaTime * 2f;
			if (lerpT > 1f) lerpT = 1f;
			utImage.alpha = Easing.SineEaseOut(lerpT, 0f, 1f);
			yield return null;
		}

		// 카테고리에 따라 딜레이를 줘서 플레이 타임을 조정합니다.
		if (word.emCategory == Categories.Standard || word.emCategory == Categories.Phrasal)
			yield return new WaitForSeconds(2f);    // 2초 딜레이 ( 해당 오디오가 5초 정도 )
		else if (word.emCategory == Categories.Irregular)
			yield return new WaitForSeconds(4f);    // 4초 딜레이 ( 해당 오디오가 10초 정도 )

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
		StudyTypeCView result = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<StudyTypeCView>();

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
