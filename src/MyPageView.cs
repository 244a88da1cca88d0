/*
 * Sets up the my-page menu screen, whose buttons are handled by MyPageController and lead to the
 * shared sub screen. Awake binds view, model and controller and points the shared top menu's back
 * button at the main screen. LateAwake only stores the passed parameters, since SetupView is
 * empty. Initializer loads the prefab under the root object and runs that second phase.
 */
using UnityEngine;
using static Themes;

public class MyPageView : BaseView {
    [Space(35)]
    public static MyPageView I = null;

    public MyPageModel cModel;

    [HideInInspector]
    public MyPageController cController;

    // Prefab에서 자동으로 Binding 되기 원하는 property 및 method 설정
    //設定想要從Prefab中自動結合的property和method
    private const string cszResourcePath = "P_MyPageView";

    /// <summary>
    /// 在objectPool存在的狀態下，使用AwakeView后的awake功能
    /// </summary>
    public override void Awake() {
        // Unity transaction I方便呼叫和管理的變數
        I = this;
        // base.Awake一定要在一開始的時候做初始化
        base.Awake();

        // 初始化Model
        cModel = new MyPageModel();
        // M連結C，將Controller binding另一個view上的Controller
        cController = GetComponent<MyPageController>();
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
        TopMenuController.SetTextTitle("마이페이지");

        // 設定 全域的TopMenu的Callback(上方那列)
        TopMenuController.SetBackButtonCallback(AppController.TransitionToMain);
    }

    /// <summary>
    /// 第二輪Awake會進行的方法
    /// </summary>
    public override void LateAwake(Belvovo.ObjectMap parameters) {
        // LateAwake一定要在最前面執行BaseView的LateAwake
        base.LateAwake(parameters);

        // 設定Model的參數
        cModel.LinkParameters(parameters);
        SetupView();
    }

    public override void OnDestroy() {

    }

    public override ViewTypes GetViewType() {
        return ViewTypes.MyPageView;
    }

    public override void ApplyThemeColor(BaseTheme theme) {
        // 必須要把theme的資訊帶過去BaseView
        base.ApplyThemeColor(theme);
    }

    private void SetupView() {

    }

    /// <summary>
    /// The created view is returned only after CallLateAwake, so the caller gets it with the
    /// parameters already stored.
    /// </summary>
    public static BaseView Initializer(Belvovo.ObjectMap parameters) {
        // 自動產新的game object與root(北極)做parent child綁定
        // 與設定對應的座標
        MyPageView _newView = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<MyPageView>();

        // 初始化模型綁定另一個view的參數
        _newView.CallLateAwake(parameters);
        return _newView;
    }

    public static Belvovo.ObjectMap Destroyer() {
        return null;
    }

}
