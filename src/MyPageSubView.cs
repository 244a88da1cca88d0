/*
 * Builds the my-page sub screen. It shows one of four server pages in an embedded web view or,
 * when logged out or offline, a login panel. The page is chosen by the static viewmode that
 * MyPageController writes before the transition, and all of this setup runs in Init, called from
 * Awake. Init also reduces the screen size to its simplest ratio and, for a few known ratios,
 * places the web view using resizeX and resizeY. Back returns to the my-page screen.
 */
using UnityEngine;
using static Themes;

public class MyPageSubView : BaseView {
    [Space(35)]
    public static MyPageSubView I = null;

    public MyPageSubModel cModel;

    [HideInInspector]
    public MyPageSubController cController;

    // Prefab에서 자동으로 Binding 되기 원하는 property 및 method 설정
    //設定想要從Prefab中自動結合的property和method
    private const string cszResourcePath = "P_MyPageSubView";

    /// <summary>
    /// This field is shared by all instances and read during Awake, so callers set it before
    /// creating the view; values 0 to 3 select the page.
    /// </summary>
    public static int viewmode = 0;

    public GameObject loginView, webView;

    /// <summary>
    /// 在objectPool存在的狀態下，使用AwakeView后的awake功能
    /// </summary>
    public override void Awake()
    {
        // Unity transaction I方便呼叫和管理的變數
        I = this;
        // base.Awake一定要在一開始的時候做初始化
        base.Awake();

        // 初始化Model
        cModel = new MyPageSubModel();
        // M連結C，將Controller binding另一個view上的Controller
        cController = GetComponent<MyPageSubController>();
        // V連結C和M
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        // 指定全域的TopMenu的按鍵
        // (在各個View中，直接設定全域的TopMenu的按鍵和title內容)
        TopMenuController.SetInterfaceTypes(
            TopMenuLeft.BackButton,
            TopMenuRight.None,
            TopMenuTitle.TextTitle);
        // Init runs inside Awake, so the web view, title and back callback are set before
        // LateAwake.
        Init();
    }

    public void Init() {
        // Connectivity is checked by comparing the reachability enum's name with NotReachable. The
        // web view is shown only when the user is logged in and connected.
        if (PDLogin.isLogin && !Application.internetReachability.ToString().Equals("NotReachable")) {
            webView.SetActive(true);
            loginView.SetActive(false);
        } else {
            // Sets the login popup's mode to 2 for when it is opened from this logged-out or
            // offline state.
            LoginPopUpView.viewmode = 2;
            webView.SetActive(false);
            loginView.SetActive(true);
        }
        Debug.Log("webview");
        // Each case sets the title, the page address with the session id and the saved lang
        // preference, and the back callback. Any other value sets none of these.
        switch (viewmode) {
            case 0:
                TopMenuController.SetTextTitle("학습현황레포트");
                webView.GetComponent<WebViewController>().url = "https://www.learning-service.example/app/study_status.php?PHPSESSID=" + PDLogin.sess_id + "&lang=" + PlayerPrefs.GetString("lang");
                Debug.Log("https://www.learning-service.example/app/study_status.php");
                TopMenuController.SetBackButtonCallback(OnTopMenuBack);
                break;
            case 1:
                TopMenuController.SetTextTitle("쿠폰관리");
                webView.GetComponent<WebViewController>().url = "https://www.learning-service.example/app/coupon.php?PHPSESSID=" + PDLogin.sess_id + "&lang=" + PlayerPrefs.GetString("lang");
                Debug.Log("https://www.learning-service.example/app/coupon.php");
                TopMenuController.SetBackButtonCallback(OnTopMenuBack);
                break;
            case 2:
                TopMenuController.SetTextTitle("레벨테스트");
                webView.GetComponent<WebViewController>().url = "https://www.learning-service.example/app/leveltest/levelTest.php?PHPSESSID=" + PDLogin.sess_id + "&lang=" + PlayerPrefs.GetString("lang");
                Debug.Log("https://www.learning-service.example/app/leveltest/levelTest.php");
                TopMenuController.SetBackButtonCallback(OnTopMenuBack);
                break;
            case 3:
                TopMenuController.SetTextTitle("개인정보수정");
                webView.GetComponent<WebViewController>().url = "https://www.learning-service.example/app/myinfo.php?PHPSESSID=" + PDLogin.sess_id + "&lang=" + PlayerPrefs.GetString("lang");
                Debug.Log("https://www.learning-service.example/app/myinfo.php");
                TopMenuController.SetBackButtonCallback(OnTopMenuBack);
                break;
        }

        int remainder;
        int divisor;
        int dividend;
        // Computes the greatest common divisor with Euclid's method, smaller side first. For 1080
        // x 1920 the remainders run 1080, 840, 240, 120 and then 0, so gcd is 120 and the ratio is
        // 9 by 16.
        if (Screen.width < Screen.height) {
            dividend = Screen.width;
            divisor = Screen.height;
        }
        else {
            dividend = Screen.height;
            divisor = Screen.width;
        }
        // When width equals height, the loop is skipped and gcd is that side.
        while (dividend % divisor != 0) {
            remainder = dividend % divisor;
            dividend = divisor;
            divisor = remainder;
        }
        int gcd = divisor;
        int width = Screen.width / gcd;
        int height = Screen.height / gcd;
        Debug.Log(width);
        Debug.Log(height);
        
        if (PDLogin.isLogin) {
                        if (!Application.internetReachability.ToString().Equals("NotReachable"))
                        {
                            // Only the ratio's width part selects the insets: 3 (e.g. 3:4), 9
                            // (9:16), 5 (5:8) and 18 (18:37, from 1080 x 2220). Any other ratio
                            // starts no web view here.
                            switch (width)
                            {
                                case 3:
                                    webView.GetComponent<WebViewController>().StartWebView(resizeY(500), resizeY(400), resizeX(350), resizeX(350));
                                    break;
                                case 9:
                                    webView.GetComponent<WebViewController>().StartWebView(resizeY(490), resizeY(400), resizeX(225), resizeX(225));
                                    break;
                                case 5:
                                    Debug.Log("Test");
                                    webView.GetComponent<WebViewController>().StartWebView(resizeY(500), resizeY(400), resizeX(250), resizeX(250));
                                    break;
                                case 18:
                                    webView.GetComponent<WebViewController>().StartWebView(resizeY(315), resizeY(400), resizeX(200), resizeX(200));
                                    break;
                            }
                        }
        }
    }

    /// <summary>
    /// Scales m by the screen height over 800 and returns its distance from the horizontal center
    /// in pixels; Screen.width / 2 uses integer division. At 1080 x 1920, resizeX(225) gives |540 -
    /// 540| = 0.
    /// </summary>
    public int resizeX(float m) {
        float percentHeight = Screen.height / (800f);
        return (int)(Mathf.Abs(Screen.width / 2 - m * percentHeight));
    }

    /// <summary>
    /// Uses the same scale, measured from the vertical center. At 1080 x 1920, resizeY(490) gives
    /// |960 - 1176| = 216 and resizeY(400) gives 0, so the 9 case calls StartWebView(216, 0, 0, 0).
    /// </summary>
    public int resizeY(float m) {
        float percentHeight = Screen.height / (800f);
        return (int)(Mathf.Abs(Screen.height / 2 - m * percentHeight));
    }

    /// <summary>
    /// 第二輪Awake會進行的方法
    /// </summary>
    public override void LateAwake(Belvovo.ObjectMap parameters)
	{
		// LateAwake一定要在最前面執行BaseView的LateAwake
		base.LateAwake(parameters);

		// 設定Model的參數
		cModel.LinkParameters(parameters);
		// SetupView does nothing here, because the content was already set up in Init.
		SetupView();
	}

	public override void OnDestroy()
	{

	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.MyPageSubView;
	}

	public override void ApplyThemeColor(BaseTheme theme)
	{
		// 必須要把theme的資訊帶過去BaseView
		base.ApplyThemeColor(theme);
	}

    private void SetupView()
    {

    }

    /// <summary>
    /// 創建新的game object，在這個game object中做binding
    /// </summary>
    /// <param name="parameters">很多時候要帶些parameters進來</param>
    /// <returns>此intializer創造的Object</returns>
	public static BaseView Initializer(Belvovo.ObjectMap parameters)
	{
		// 自動產新的game object與root(北極)做parent child綁定
		// 與設定對應的座標
        MyPageSubView _newView = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<MyPageSubView>();

		// 初始化模型綁定另一個view的參數
		_newView.CallLateAwake(parameters);

		return _newView;
	}

	public static Belvovo.ObjectMap Destroyer()
	{
		return null;
	}

    /// <summary>
    /// Uses the static instance set in Awake as the view being left for the my-page screen.
    /// </summary>
    public void OnTopMenuBack() {
        ViewTypes _viewType = ViewTypes.MyPageView;

        AppController.TransitionView(I, _viewType, true);
    }
}
