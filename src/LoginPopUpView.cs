/*
 * Defines the pop-up's view. Awake wires a new model and the controller together. LateAwake runs
 * through Initializer after the prefab is loaded and picks which one of the four loginPopUp panels
 * to show.
 */
using Belvovo;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The values LoginPopUpView.viewmode takes: where the pop-up was opened from, and so what a
/// successful log-in goes on to open.
/// </summary>
public enum eViewMode
{
    /// <summary>
    /// Numbering starts at 1, so a viewmode of 0 matches no member and falls to the default case of
    /// the controller's routing.
    /// </summary>
    ActServerError = 1,
    ActVideoJoin,
    ActLogoutUnit,
    ActSetLogin,
    ActQuickStudy,
    ActMyPage,
    ActWordBook,
    ActVoca3,
    ActStudyGuide,
    ActNoticeList,
    ActMoreApps
}

public class LoginPopUpView : BaseView
{
    [Space(35)]
    public static LoginPopUpView I = null;
    public LoginPopUpModel cModel;
    [HideInInspector]
    public LoginPopUpController cController;
    private const string cszResourcePath = "P_LoginPopUpView";
    /// <summary>
    /// Static and shared by every caller: it is set before the pop-up opens, overwritten with
    /// ActServerError here when offline, and read by the controller once the server replies.
    /// </summary>
    public static int viewmode;

    public UIInput idLB;
    public UIInput pwLB;
    public UIInput couponNum;

    public GameObject[] loginPopUp = new GameObject[4];

    public override void Awake()
    {
        I = this;
        base.Awake();
        cModel = new LoginPopUpModel();
        cController = GetComponent<LoginPopUpController>();
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);
        cModel.LinkParameters(parameters);
        // The checks run in order and show exactly one panel: no network shows panel 3,
        // ActLogoutUnit shows panel 1, logged out shows panel 0, and logged in shows panel 1.
        if (Application.internetReachability.ToString().Equals("NotReachable"))//네트워크 확인 (안되어 잇을경우)
        {
            viewmode = (int)eViewMode.ActServerError;
            loginPopUp[0].SetActive(false);
            loginPopUp[1].SetActive(false);
            loginPopUp[2].SetActive(false);
            loginPopUp[3].SetActive(true);
        }
        else if (viewmode == (int)eViewMode.ActLogoutUnit)//프리퍼런스 해제된 로그아웃체크
        {
            loginPopUp[0].SetActive(false);
            loginPopUp[1].SetActive(true);
            loginPopUp[2].SetActive(false);
            loginPopUp[3].SetActive(false);
        }
        else if (!PDLogin.isLogin)//팝업이고, isLogin이 false일경우
        {
            loginPopUp[0].SetActive(true);
            loginPopUp[1].SetActive(false);
            loginPopUp[2].SetActive(false);
            loginPopUp[3].SetActive(false);
        }
        else
        {
            loginPopUp[0].SetActive(false);
            loginPopUp[1].SetActive(true);
            loginPopUp[2].SetActive(false);
            loginPopUp[3].SetActive(false);
        }
    }

    public override void OnDestroy()
    {
    }

    public override ViewTypes GetViewType()
    {
        return ViewTypes.LoginPopUpView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    #region static methods
    public static BaseView Initializer(ObjectMap parameters)
    {
        // Loading the prefab under Root runs its Awake; the parameters are then passed on so
        // LateAwake can store them in the model.
        LoginPopUpView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<LoginPopUpView>();
        view.CallLateAwake(parameters);
        return view;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }

    #endregion
}
