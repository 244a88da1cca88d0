/*
 * Sets up the more-apps screen, whose prefab carries the cell template, grid, popup and scroll
 * view that the controller fills. Awake binds view, model and controller, configures the shared
 * top menu and hides the popup. LateAwake stores the passed parameters and then starts the
 * app-list download. Back returns to the notice screen.
 */
using SimpleJSON;
using UnityEngine;
using static Themes;
using UnityEngine.Networking;

public class MoreAppsView : BaseView
{
    [Space(35)]
    public static MoreAppsView I = null;

    public MoreAppsModel cModel;

    [HideInInspector]
    public MoreAppsController cController;

    // Prefab에서 자동으로 Binding 되기 원하는 property 및 method 설정
    //設定想要從Prefab中自動結合的property和method
    private const string cszResourcePath = "P_MoreAppsView";

    public GameObject moreAppCell;
    public UIGrid ulgrid;
    public GameObject popup;
    public UIScrollView ulholder;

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
        cModel = new MoreAppsModel();
        // M連結C，將Controller binding另一個view上的Controller
        cController = GetComponent<MoreAppsController>();
        // V連結C和M
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        // 指定全域的TopMenu的按鍵
        // (在各個View中，直接設定全域的TopMenu的按鍵和title內容)
        TopMenuController.SetInterfaceTypes(
            TopMenuLeft.BackButton,
            TopMenuRight.None,
            TopMenuTitle.TextTitle);

        // 設定 全域的TopMenu的文字(上方那列)
        TopMenuController.SetTextTitle("More Apps");

        // 設定 全域的TopMenu的Callback(上方那列)
        TopMenuController.SetBackButtonCallback(OnTopMenuBack);

        // The popup stays hidden until the controller's SetPopUpInfo activates it for a chosen
        // app.
        popup.SetActive(false);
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
        // Loading starts here, after the model holds its parameters and the controller is linked.
        SetupView();
    }

    public override void OnDestroy()
    {

    }

    public override ViewTypes GetViewType()
    {
        return ViewTypes.MoreAppsView;
    }

    public override void ApplyThemeColor(BaseTheme theme)
    {
        // 必須要把theme的資訊帶過去BaseView
        base.ApplyThemeColor(theme);
    }

    private void SetupView()
    {
        cController.LoadAppList();
    }

    /// <summary>
    /// Loads the prefab under the root object and runs the second setup phase on it, which begins
    /// the list download before the view is returned.
    /// </summary>
    public static BaseView Initializer(Belvovo.ObjectMap parameters)
    {
        // 自動產新的game object與root(北極)做parent child綁定
        // 與設定對應的座標
        MoreAppsView _newView = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<MoreAppsView>();

        // 初始化模型綁定另一個view的參數
        _newView.CallLateAwake(parameters);
        return _newView;
    }

    public static Belvovo.ObjectMap Destroyer()
    {
        return null;
    }

    public void OnTopMenuBack()
    {
        ViewTypes _viewType = ViewTypes.NoticeView;

        // Uses the static instance set in Awake as the view being left for the notice screen.
        AppController.TransitionView(I, _viewType, true);
    }
}
