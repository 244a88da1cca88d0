using static Themes;
using UnityEngine;

/// <summary>
/// View half of the popup. It does not set the TopMenu, so the menu of the screen underneath stays
/// in place.
/// </summary>
public class MoreAppsPopUpView : BaseView
{
	[Space(35)]
	public static MoreAppsPopUpView I = null;

	public MoreAppsPopUpModel cModel;

	[HideInInspector]
	public MoreAppsPopUpController cController;

	// Prefab에서 자동으로 Binding 되기 원하는 property 및 method 설정
	//設定想要從Prefab中自動結合的property和method
	private const string cszResourcePath = "P_MoreAppPopUpView";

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
		cModel = new MoreAppsPopUpModel();
		// M連結C，將Controller binding另一個view上的Controller
		cController = GetComponent<MoreAppsPopUpController>();
		// V連結C和M
		cModel.LinkGroup(this, cController);
		// The controller gets its view and model here; its URLs are set separately, through
		// SetPopUpInfo.
		cController.LinkGroup(this, cModel);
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
	}

	public override void OnDestroy()
	{
	}

	public override ViewTypes GetViewType()
	{
		return ViewTypes.MoreAppsPopUp;
	}

	public override void ApplyThemeColor(BaseTheme theme)
	{
		// 必須要把theme的資訊帶過去BaseView
		base.ApplyThemeColor(theme);
	}

    public static BaseView Initializer(Belvovo.ObjectMap parameters)
	{
		// 自動產新的game object與root(北極)做parent child綁定
		// 與設定對應的座標
        MoreAppsPopUpView _newView = Belvovo.ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<MoreAppsPopUpView>();

		// 初始化模型綁定另一個view的參數
		_newView.CallLateAwake(parameters);
		return _newView;
	}

	/// <summary>
	/// Returns no parameters to the next screen.
	/// </summary>
	public static Belvovo.ObjectMap Destroyer()
	{
		return null;
	}
}
