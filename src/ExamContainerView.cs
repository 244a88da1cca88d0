using UnityEngine;
using Belvovo;

/// <summary>
/// Container for one exam run: builds the model and controller, then shows the first question.
/// </summary>
public class ExamContainerView : BaseView
{
    [Space(35f)]
    public static ExamContainerView I;

    public ExamContainerModel cModel;
    [HideInInspector]
    public ExamContainerController cController;

    const string cszResourcePath = "P_ExamContainerView";

    //	문제 현황 시각 표기
    public UILabel ulProgress;
    public UIButton ubPrev;
    public UIButton ubNext;

    public GameObject objForSentenceExam;
    public UIButton ubSentenceRedo;

    //	창이 실행될 때
    public override void Awake()
    {
        ApplyThemeColor(Themes.Current);

        I = this;
        base.Awake();

        cModel = new ExamContainerModel();
        cController = GetComponent<ExamContainerController>();
        // Model and controller are linked both ways before LateAwake fills the model.
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        //	탑메뉴가 가려짐
        TopMenuController.SetInterfaceTypes(TopMenuLeft.None, TopMenuRight.None, TopMenuTitle.None);
        TopMenuController.SetTextTitle(string.Empty);
        TopMenuController.SetBackButtonCallback(null); //	백버튼 콜백 없음
    }

    //	창이 실행된 후
    public override void LateAwake(Belvovo.ObjectMap parameters)
    {
        // Parameters must reach the model before OnInitialView, which sizes arrays from
        // iPageCount.
        base.LateAwake(parameters);

        //	받은 정보로 모델을 채움
        cModel.LinkParameters(parameters);

        //	첫 문제 표시
        ExamContainerController.OnInitialView();

        //	문장 시험일 때만 문장 시험 창 활성화
        objForSentenceExam.SetActive(cModel.ExamTypeSentence);
    }

    public override void OnDestroy()
    {
    }

    public override ViewTypes GetViewType()
    {
        return ViewTypes.ExamContainerView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);

        ubPrev.normalSprite = theme.bottomPrevButton;
        ubNext.normalSprite = theme.bottomNextButton;
        ubSentenceRedo.normalSprite = theme.sentenceBottomButton;
    }

    //	문제 현황 설정
    public void SetProgress(UILabel ul = null)
    {
        //	라벨이 지정되지 않으면
        if (ul == null)
            //	기본 라벨 사용
            ul = ulProgress;
        
        //	퀴즈 화면에서의 페이지 표시 부분 현재 페이지 / 전체 페이지 수
        ul.text = string.Format("[{0}]{1}[-][616161] / {2}[-]", Themes.Current.color.ToHexString(), cModel.iCurPageInx + 1, cModel.iPageCount);
    }

    /// <summary>
    /// Loads the prefab and passes the parameters through CallLateAwake.
    /// </summary>
    public static BaseView Initializer(Belvovo.ObjectMap parameters)
    {
        ExamContainerView clone = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<ExamContainerView>();
        clone.CallLateAwake(parameters);
        return clone;
    }

    public static Belvovo.ObjectMap Destroyer()
    {
        return null;
    }
}
