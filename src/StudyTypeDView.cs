/*
 * Shows a word's full card and lets the user listen, mark it as a favourite, switch between the
 * word and its example sentence, and step to the previous or next word. LateAwake drives setup
 * after the parameters are linked. It sets the top menu, then runs SetupView (delayed audio,
 * image, button layout, progress, category panels), SetupWordMode and SetupSentenceMode, and
 * finally hides the sentence panel. The model holds the word, whether the view came from search,
 * and the bIsWordMode flag that both the mode switch and the listen button read. Button handlers
 * in the controller update the model or the favourite store and call back into the view for
 * sprites and fades.
 */
using UnityEngine;
using System.Collections;
using Belvovo;
using TMPro;
using Stores.Connect;

[RequireComponent(typeof(StudyTypeDView))]
public class StudyTypeDController : MonoBehaviour
{
	[HideInInspector]
	public StudyTypeDView cView;
	public StudyTypeDModel cModel;

	// Top Menu back button
	public void OnTopMenuBack()
	{
		// The back callback is registered for every word, but the left button is a back button
		// only when IsFromSearch is set. It returns to main and reopens the search overlay.
		AppController.TransitionToMain();
		AppController.OverlayView(ViewTypes.SearchView, null);
	}

	// 오디오 듣기
	public void OnAudioListen()
	{
		// bIsWordMode starts true in the model constructor, so listening plays the word audio
		// until the user switches to sentence mode.
		if (cModel.bIsWordMode)
		{
			VocaAudio.I.SetVolume(1f);
			VocaAudio.I.PlayAudio(AppPath.GetAudioPath(cModel.TargetWord));
		}
		else
		{
			VocaAudio.I.SetVolume(1f);
			VocaAudio.I.PlayAudio(AppPath.GetSentenceAudioPath(cModel.TargetWord));
		}
	}

	// 즐겨 찾기
	public void OnWordFav()
	{
		// Reads the stored favourite state each time rather than a local flag, then sets the
		// sprite to match the new state.
		if (PDFavWords.IsFavWord(cModel.TargetWord))
		{
			PDFavWords.RemoveWord(cModel.TargetWord);
			cView.SetFavState(false);
		}
		else
		{
			PDFavWords.AddWord(cModel.TargetWord);
			cView.SetFavState(true);
		}
	}

	// 스위칭 버튼(단어 <-> 문장)
	public void OnModeChange()
	{
		// The flag flips first so a later listen press plays the audio of the panel now being
		// shown; any audio still playing is cut.
		cModel.bIsWordMode = !cModel.bIsWordMode;
		VocaAudio.I.StopAudio();
		if (cModel.bIsWordMode)
			cView.ShowWordMode();
		else
			cView.ShowSentenceMode();
	}

	// 이전 단어
	public void OnPrevButton()
	{
		// Mutes instead of stopping, tells the container to step back, and always hides the view,
		// passing true where the next button passes false.
		VocaAudio.I.SetVolume(0f);
		StudyContainerController.OnStudyWordPrev();
		AppController.TransitionHide(cView, true);


	}

	// 다음 단어
	public void OnNextbutton()
	{
		VocaAudio.I.StopAudio();
		StudyContainerController.OnStudyWordNext();
		VocaAudio.I.SetVolume(0f);

		// IsLastWord is read after the container has advanced; on the last word the view is not
		// hidden here.
		if (StudyContainerView.I.cModel.IsLastWord == false)
		{
			AppController.TransitionHide(cView, false);
		}
	}

	public void LinkGroup(StudyTypeDView view, StudyTypeDModel model)
	{
		cView = view;
		cModel = model;
	}
}

public class StudyTypeDModel
{
	public StudyTypeDView cView;
	public StudyTypeDController cController;
	public ObjectMap cPrevParameters;
	public bool bIsWordMode;

	public StudyTypeDModel()
	{
		bIsWordMode = true;
	}

	public Word TargetWord { get { return cPrevParameters.GetValue<Word>("study_types_word", null); } }
	/// <summary>
	/// Defaults to false, so without the key the view behaves as part of a study run, with a home
	/// button and a progress label.
	/// </summary>
	public bool IsFromSearch { get { return cPrevParameters.GetValue<bool>("study_type_d_is_from_search", false); } }

	public void LinkParameters(ObjectMap parameters)
	{
		cPrevParameters = parameters;
	}

	public void RequestImage(Word word)
	{
		Netko.Item item = Netko.RequestTexture2D(null, "file://" + AppPath.GetImagePath(word), null);
		item.OnFinished += (Netko.ResponseData obj) =>
		{
			if (obj.isSuccess == false)
			{
				// failed to get image
				if (StudyTypeDView.I != null)
					obj.item.Retry();
			}
			else
			{
				// success to get image
				word.t2dImage = obj.textureData;
				if (StudyTypeDView.I != null)
					cView.SetImage(word.t2dImage);
			}
		};
	}

	public void LinkGroup(StudyTypeDView view, StudyTypeDController controller)
	{
		cView = view;
		cController = controller;
	}
}

public class StudyTypeDView : BaseView
{
	[Space(35f)]
	public static StudyTypeDView I;
	public StudyTypeDModel cModel;
	[HideInInspector]
	public StudyTypeDController cController;
	
	private const string cszResourcePath = "P_StudyTypeDView";

	// 위젯들
	public UIButton ubListen;
	public UIButton ubFav;
	public UIButton ubMode;
	public UITexture utImage;
	public GameObject objToggle;
	// 단어 모드
	[Space(15f)]
	public UIPanel upWordMode;
	public UILabel ulWord;
	public GameObject[] aobjRels;
	public UISprite[] ausRelTypes;
	public UILabel[] aulRelWords;
	// 문장 모드
	[Space(15f)]
	public UIPanel upSentenceMode;
	public UILabel ulSentence;
	public UILabel ulSentenceTrans;
	public TextMeshPro ulSentenceTrans2;
	// 하단 프로그레스 바
	[Space(15f)]
	public UILabel ulProgress;
	public UIButton ubPrevWord;
	public UIButton ubNextWord;
	// 일반 모드
	[Space(15f)]
	public GameObject objStandardMode;
	public UITable utAlterStand;
	public GameObject[] aobjAlters;
	public UILabel[] aulAlters;
	// 구구 모드
	[Space(15f)]
	public GameObject objPhrasalMode;
	public UILabel ulPhrasalDefinition;
	// 불규칙 동사 모드
	[Space(15f)]
	public GameObject objIrregularMode;
	public UILabel ulIrregularBase;
	public UILabel ulIrregularPast;
	public UILabel ulIrregularCont;
	public UILabel ulIrregularDefinition;
	// 공부하기 모드 한정
	[Space(15f)]
	public GameObject objProcessModeOnly;
	// 구구에서만 사용되는 것임!!!!!!!!!!
	public Transform transPhrasal;
	public UITable utAlter;

	public override void Awake()
	{
		// initialize singletone
		I = this;

		// Initialize Base
		base.Awake();

		// initialize MVC
		cModel = new StudyTypeDModel();
		cController = GetComponent<StudyTypeDController>();
		cModel.LinkGroup(this, cController);
		cController.LinkGroup(this, cModel);
	}

	public override void LateAwake(ObjectMap parameters)
	{
		base.LateAwake(parameters);

		// initialize MVC
		cModel.LinkParameters(parameters);

		// initialize TopMenu
		TopMenuController.SetInterfaceTypes((cModel.IsFromSearch ? TopMenuLeft.BackButton : TopMenuLeft.HomeButton), TopMenuRight.None, TopMenuTitle.TextTitle);
		TopMenuController.SetHomeButton(true);
		TopMenuController.SetBackButtonCallback(cController.OnTopMenuBack);

		// 타이틀 설정
		Word tWord = cModel.TargetWord;
		// Standard words get the day and subject joined by a space, so "Day 3" and "Food" give
		// "Day 3 Food"; other categories show the subject only.
		TopMenuController.SetTextTitle((tWord.emCategory == Categories.Standard) ? tWord.szDay + ' ' + tWord.szSubject : tWord.szSubject);

		// 뷰 셋업
		SetupView(tWord);

		// 모드 별 셋업
		SetupWordMode(tWord);
		// The sentence panel is filled now but made transparent right after, matching bIsWordMode
		// starting true.
		SetupSentenceMode(tWord);

		// 셋업 이후 문단 모드 알파를 바꿉니다.
		upSentenceMode.alpha = 0;
	}

	public override void OnDestroy()
	{
		Debug.Log("AllStop");
		// Stops the delayed PlaySound and any running panel fade, since all of them are coroutines
		// on this object.
		StopAllCoroutines();
	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.StudyTypeDView;
	}

	public override void ApplyThemeColor(Themes.BaseTheme theme)
	{
		// Initialize Base
		base.ApplyThemeColor(theme);

		ubPrevWord.normalSprite = theme.bottomPrevButton;
		ubNextWord.normalSprite = theme.bottomNextButton;
	}

	// 소리 딜레이시킴
	private IEnumerator PlaySound(Word word)
	{
		yield return new WaitForSeconds(1f);
		VocaAudio.I.SetVolume(1f);
		VocaAudio.I.PlayAudio(AppPath.GetAudioPath(word));
	}

	// 셋업 뷰 : 오디오, 이미지, 즐겨찾기, 프로그레스바
	public void SetupView(Word word)
	{
		// 음성파일 재생
		StartCoroutine(PlaySound(word));

		// 이미지!
		if (word.t2dImage == null)
		{
			// 이미지가 없다면 받아옵니다.
			cModel.RequestImage(word);
		}
		else
		{
			// 이미지가 이미 있다면!
			SetImage(word.t2dImage);
		}

		// 구구의 경우 좌표 조정
		if(word.emCategory != Categories.Standard)
		{
			// Without a favourite button, the listen button takes x 328, the slot the favourite
			// button uses for Standard words.
			ubListen.transform.localPosition = new Vector2(328f, 410f);
			ubFav.gameObject.SetActive(false);
		}
		else
		{	// 즐겨찾기 셋업
			ubFav.gameObject.SetActive(true);
			ubListen.transform.localPosition = new Vector2(220f, 410f);
			ubFav.transform.localPosition = new Vector2(328f, 410f);
			SetFavState(PDFavWords.IsFavWord(word));
		}
		
		// 프로그레스바 셋업
		if (cModel.IsFromSearch == false)
		{
			// The container writes progress into this label only when the view is reached from a
			// study run.
			StudyContainerView.I.SetProgress(ulProgress);
		}

		// 카테고리 별로 불러들이는 전체적인 뷰를 다르게 한다
		SetupModeSpecific(word);
	}

	// 카테고리 별로 불러들이는 전체적인 뷰를 다르게 한다
	// 만약 단어가 구구라면 : Phrasal
	// 만약 단어가 불규칙이라면 : Irregular
	public void SetupModeSpecific(Word word)
	{
		// Standard, Phrasal, Irregular 셋업

		objStandardMode.SetActive((word.emCategory == Categories.Standard));
		objPhrasalMode.SetActive((word.emCategory == Categories.Phrasal));
		// Definitions use a small markup: "@" becomes a line break, "%" is removed, and when
		// "<size=" appears everything up to and including the first ">" is cut. For example,
		// "<size=30>run%@fast" becomes "run" and "fast" on two lines. The phrasal and irregular
		// labels are both filled for every word; only their panels' visibility depends on the
		// category.
		ulPhrasalDefinition.text = word.szDefinition.Replace("@", "\n").Replace("%", string.Empty);

		if (ulPhrasalDefinition.text.Contains("<size="))
		{
			ulPhrasalDefinition.text = ulPhrasalDefinition.text.Remove(0, ulPhrasalDefinition.text.IndexOf(">")+1);
		}

		objIrregularMode.SetActive((word.emCategory == Categories.Irregular));
		// Irregular words hide the mode toggle and the main word label, since their own panel
		// shows the base, past and continuous forms.
		objToggle.SetActive(!(word.emCategory == Categories.Irregular));
		ulWord.enabled = !(word.emCategory == Categories.Irregular);

		// 불규칙 동사의 경우엔 정규 단어 형태 변경.

		ulIrregularBase.text = word.szWord;
		ulIrregularPast.text = word.szPastWord;
		ulIrregularCont.text = word.szContWord;
		ulIrregularDefinition.text = word.szDefinition.Replace("@", "\n").Replace("%", string.Empty);

		if (ulIrregularDefinition.text.Contains("<size="))
		{
			ulIrregularDefinition.text = ulIrregularDefinition.text.Remove(0, ulIrregularDefinition.text.IndexOf(">") + 1);
		}

		// 공부하기 모드에서만 켜지는(Study, Test, Quest, Eternal) 위젯들 셋업

		// 만약 공부하기 모드(Study, Test, Quest, Eternal)에서 진입된 거라면! 
		objProcessModeOnly.SetActive( (ProcessView.I != null) );
	}

	// 이미지 셋업
	public void SetImage(Texture2D t2d)
	{
		if(I != null)
			utImage.mainTexture = t2d;
	}

	// 단어 모드 셋업
	public void SetupWordMode(Word word)
	{
		switch(word.emCategory)
		{
			case Categories.Standard:
				{
					// Counts the alternative rows shown, so related-word rows can be placed after
					// them in sibling order.
					int nOffsetCount = 0;

					ulWord.text = word.szWord;

					// 대체어와 관계어 비활성화

					for(int i = 0; i < aobjAlters.Length; i++)
					{
						aobjAlters[i].SetActive(false);
					}

					bool hasAlterWord = false;

					// 대체어
					for (int i = 0; i < (int)WordType.End; i++)
					{
						// Index i is both the WordType value and the index into aobjAlters and
						// aulAlters. Those arrays must therefore follow WordType order and hold at
						// least WordType.End entries.
						Word target = word.GetWordFromType((WordType)i);
						if (target != null)
						{
							// An entry with an empty word stays hidden and is not counted in
							// nOffsetCount.
							if(target.szWord == string.Empty)
							{
								continue;
							}
							aobjAlters[i].SetActive(true);
							// Rows are ordered by the word's wordCount; utAlterStand.Reposition
							// below lays them out in that order.
							aobjAlters[i].transform.SetSiblingIndex(target.wordCount);
							nOffsetCount++;
							Debug.Log("count = " + target.wordCount + " type = " + aobjAlters[i].name);
							// 단어 셋업
							aulAlters[i].text = target.szDefinition.Replace("%", string.Empty).Replace("@", "\n");
							if (aulAlters[i].text.Contains("<size="))
							{
								aulAlters[i].text = aulAlters[i].text.Remove(0, aulAlters[i].text.IndexOf(">") + 1);
							}

							// Only an alternative of type None sets hasAlterWord; the other types
							// shown above leave it false.
							if (target.emType == WordType.None)
							{
								hasAlterWord = true;
							}
						}
					}

					// 관계어 셋업
					// 처음엔 비활성화
					for (int i = 0; i < aobjRels.Length; i++)
					{
						aobjRels[i].SetActive(false);
					}

					// 유효 카운트 측정
					bool hasRelWord = false;

					for (int i = 0; i < aobjRels.Length; i++)
					{
						Word target = word.GetRelWord(i);
						if (target != null)
						{
							aobjRels[i].SetActive(true);
							// Related rows come after the alternatives. With two alternatives
							// shown and a related word whose wordCount is 1, the row gets sibling
							// index 3.
							aobjRels[i].transform.SetSiblingIndex(target.wordCount + nOffsetCount);
							Debug.Log("count = " + (target.wordCount + nOffsetCount) + " type = " + aobjRels[i].name);
							// 단어 셋업
							ausRelTypes[i].spriteName = target.RelTypeSpriteName;
							aulRelWords[i].text = target.szRelWord.Replace("@", "\n").Replace("%", string.Empty);

							if (aulRelWords[i].text.Contains("<size="))
							{
								aulRelWords[i].text = aulRelWords[i].text.Remove(0, aulRelWords[i].text.IndexOf(">")+1);
							}

							// 유효 카운트 측정
							hasRelWord = true;
						}
					}

					// 만약 대체어와 관계어가 둘다 비어있다면?!
					if (!hasRelWord && !hasAlterWord)
					{
						// With neither flag set, child 1 of each of the first eight alternative
						// rows, hidden or not, moves 58 units left and its label grows 58 wide.
						// This needs at least eight rows whose second child has a UILabel.
						for (int i = 0; i < 8; i++)
						{
							// Words
							aobjAlters[i].transform.GetChild(1).localPosition += new Vector3(-58f, 0f, 0f);
							aobjAlters[i].transform.GetChild(1).GetComponent<UILabel>().width += 58;
						}
					}

					utAlterStand.Reposition();

					break;
				}
			case Categories.Phrasal:
				{
					ulWord.text = word.szWord;

					// 대체어 비활성화

					for (int i = 0; i < aobjAlters.Length; i++)
					{
						aobjAlters[i].SetActive(false);
					}

					// 관계어 셋업
					// 처음엔 비활성화
					for (int i = 0; i < aobjRels.Length; i++)
					{
						aobjRels[i].SetActive(false);
					}
					for (int i = 0; i < aobjRels.Length; i++)
					{
						Word target = word.GetRelWord(i);
						if (target != null)
						{
							aobjRels[i].SetActive(true);

							// 단어 셋업
							ausRelTypes[i].spriteName = target.RelTypeSpriteName;
							aulRelWords[i].text = target.szRelWord.Replace("@", "\n").Replace("%", string.Empty);

							if (aulRelWords[i].text.Contains("<size="))
							{
								aulRelWords[i].text = aulRelWords[i].text.Remove(0, aulRelWords[i].text.IndexOf(">") + 1);
							}

							// Phrasal related rows are moved under transPhrasal at its origin and
							// laid out by utAlter; the parent change lasts for this instance.
							aobjRels[i].transform.SetParent(transPhrasal);
							aobjRels[i].transform.localPosition = new Vector3(0f, 0f, 0f);
						}
					}

					utAlter.Reposition();
					break;
				}
			default:
				{
					for (int i = 0; i < aobjAlters.Length; i++)
					{
						aobjAlters[i].SetActive(false);
					}

					// 관계어 셋업
					// 처음엔 비활성화
					for (int i = 0; i < aobjRels.Length; i++)
					{
						aobjRels[i].SetActive(false);
					}
					for (int i = 0; i < aobjRels.Length; i++)
					{
						Word target = word.GetRelWord(i);
						if (target != null)
						{
							aobjRels[i].SetActive(true);

							// 단어 셋업
							ausRelTypes[i].spriteName = target.RelTypeSpriteName;
							aulRelWords[i].text = target.szRelWord.Replace("@", "\n").Replace("%", string.Empty);

							if(aulRelWords[i].text.Contains("<size="))
							{
								aulRelWords[i].text = aulRelWords[i].text.Remove(0, aulRelWords[i].text.IndexOf(">") + 1);
							}

							aobjRels[i].transform.SetParent(transPhrasal);
							// Other categories use the same parent but sit 58 units left of its
							// origin, and no Reposition call follows.
							aobjRels[i].transform.localPosition = new Vector3(-58f,0f,0f);
						}
					}
					break;
				}
		}
	}

	// 문장 모드 셋업
	public void SetupSentenceMode(Word word)
	{
		// Only the translation gets the size-tag strip; the sentence itself only has its "@" and
		// "%" replaced.
		ulSentence.text = word.szSentence.Replace("@", "\n").Replace("%", string.Empty);
		ulSentenceTrans.text = word.szSentenceTrans.Replace("@", "\n").Replace("%", string.Empty);

		if (ulSentenceTrans.text.Contains("<size=")	) {
			ulSentenceTrans.text = ulSentenceTrans.text.Remove(0, ulSentenceTrans.text.IndexOf(">") + 1);
		}
	}

	public void SetFavState(bool on)
	{
		ubFav.normalSprite = (on) ? "learning_my_voca_icon" : "learning_my_voca2_icon";
	}

	// 단어모드 <-> 문장모드 셋업
	public void ShowWordMode()
	{
		ubMode.normalSprite = "learning_text_open";
		// Started by name. The word-mode fade sets the sentence panel to fully visible and eases
		// it out over about half a second.
		StartCoroutine("_ShowWordMode");
	}

	IEnumerator _ShowWordMode()
	{
		upSentenceMode.alpha = 1;
		float lerpT = 0f;
		while(lerpT < 1f)
		{
			lerpT += Time.deltaTime * 2f;
			if (lerpT > 1f) lerpT = 1f;
			upSentenceMode.alpha = Easing.SineEaseOut(lerpT, 1f, -1f);
			yield return null;
		}
	}

	public void ShowSentenceMode()
	{
		ubMode.normalSprite = "learning_text_close";
		StartCoroutine("_ShowSentenceMode");
	}

	IEnumerator _ShowSentenceMode()
	{
		// The sentence fade starts from zero and eases the panel in at the same rate.
		upSentenceMode.alpha = 0;
		float lerpT = 0f;
		while(lerpT < 1f)
		{
			lerpT += Time.deltaTime * 2f;
			if (lerpT > 1f) lerpT = 1f;
			upSentenceMode.alpha = Easing.SineEaseOut(lerpT, 0f, 1f);
			yield return null;
		}
	}

	/// <summary>
	/// 인스턴스 생성 메소드
	/// </summary>
	public static BaseView Initializer(ObjectMap parameters)
	{
		StudyTypeDView result = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<StudyTypeDView>();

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
