/*
 * Owns the top bar objects and exposes itself as the static TopMenuView.I, which
 * TopMenuController's static methods use for every button change. Awake creates the model that
 * stores the back callback and starts with all bar objects hidden. Initializer loads the prefab
 * under the root and runs its late setup.
 */
using Belvovo;
using UnityEngine;

public class TopMenuView : BaseView
{
    [Space(35)]
    public static TopMenuView I;

    public TopMenuModel cModel;
    [HideInInspector]
    public TopMenuController cController;

    private const string cszResourcePath = "P_TopMenuView";

    public UISprite usBG;

    public GameObject objLeft_Back;
    public GameObject objLeft_Home;
    public GameObject objLeft_Menu;
    public GameObject objLeft_HomeBack;

    public GameObject objRight_Search;

    public GameObject objTitle_Main;
    public GameObject objTitle_Text;
    public GameObject objTitle_Search;

    public UILabel ulTitle_Text;
    public UIInput uiTitle_Search;

    public override void Awake()
    {
        TopMenuView.I = this;

        base.Awake();

        this.cModel = new TopMenuModel();

        this.cController = base.GetComponent<TopMenuController>();
        TopMenuController.HideAllInterface();
    }

    public override void OnDestroy()
    {
    }

    public override ViewTypes GetViewType()
    {
        return ViewTypes.TopMenuView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);

        // The bar background sprite comes from the theme each time a theme is applied.
        this.usBG.spriteName = theme.topMenuBG;
    }

    public void SetTextTitle(string title)
    {
        ulTitle_Text.text = title;
    }

    /* ====================================================================================================
     * Static
     * ==================================================================================================== */
    public static BaseView Initializer(ObjectMap parameters)
    {
        TopMenuView topMenuView = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<TopMenuView>();

        topMenuView.CallLateAwake(parameters);

        return topMenuView;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }
}
