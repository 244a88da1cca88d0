/*
 * Slide-out side menu view. Awake sets the static instance and fills the last-time label. It also
 * fills a login-count label from the PlayerPrefs key "login_cnt", using 1 when the key is missing.
 * It then disables the scroll view on the second child and starts the slide-in. ShowAnimation and
 * HideAnimation each run for about half a second and keep the Blocker up while moving.
 * HideAnimation ends by removing the view from AppController and destroying its GameObject.
 */
using UnityEngine;
using System.Collections;
using Belvovo;
using static Themes;

public class SideMenuView : BaseView
{
	[Space(35)]
    #region Traits

    public static SideMenuView I;
    public SideMenuModel cModel;
    [HideInInspector]
    public SideMenuController cController;

    #endregion

    #region Object References

    public UILabel ulLastTime;
    public UILabel ulCount;

    #endregion

    #region Constants

    const string cszResourcePath = "P_SideMenuView";

    #endregion

    #region Lifecycle

    public override void Awake()
    {
        I = this;

        base.Awake();

        cController = GetComponent<SideMenuController>();

        ulLastTime.text = PlayerData.GetLastTime();

        int count = 0;

        if (PlayerPrefs.HasKey("login_cnt"))
            count = PlayerPrefs.GetInt("login_cnt");
        else
        {
            count = 1;
            print(2);
        }

        // The bracketed tags are NGUI colour markup, so the count and the suffix are drawn in
        // different colours.
        ulCount.text = string.Format("[FF971C]{0}[-][6a6a6a]회 / 월[-]", count);

        transform.GetChild(1).GetComponent<UIScrollView>().enabled = false;

        StartCoroutine(ShowAnimation());
    }

    public override void OnDestroy()
    {
    }

    #endregion

    #region Interface

    public override ViewTypes GetViewType()
    {
        return ViewTypes.SideMenuView;
    }

    public override void ApplyThemeColor(BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    #endregion

    #region Methods

    public IEnumerator ShowAnimation()
    {
        Blocker.Show();

        Transform tm = transform;
        UIPanel up = GetComponent<UIPanel>();

        up.alpha = 0;

        Vector3 pos = new Vector3(0, 0, 0);

        float lerpT = 0;

        while (lerpT < 1.0f)
        {
            // Time.deltaTime * 2 brings progress to 1 after about 0.5 seconds; clamping to 1 makes
            // the last frame land exactly on the end values.
            lerpT += Time.deltaTime * 2;

            if (lerpT > 1)
                lerpT = 1;

            // Alpha and x are eased from the same progress value; the hide animation uses mirrored
            // arguments.
            up.alpha = Easing.SineEaseOut(lerpT, 0, 1, 0);
            pos.x = Easing.SineEaseOut(lerpT, -800, 800, 0);
            tm.localPosition = pos;

            yield return null;
        }
        Blocker.Close();
    }

    public IEnumerator HideAnimation()
    {
        Blocker.Show();

        Transform tm = transform;
        UIPanel up = GetComponent<UIPanel>();

        Vector3 pos = new Vector3(0, 0, 0);

        float lerpT = 0;

        while (lerpT < 1.0f)
        {
            lerpT += Time.deltaTime * 2;

            if (lerpT > 1)
                lerpT = 1;

            up.alpha = Easing.SineEaseOut(lerpT, 1, -1, 0);
            pos.x = Easing.SineEaseOut(lerpT, 0, -800, 0);
            tm.localPosition = pos;

            yield return null;
        }
        Blocker.Close();
        // The view is removed from AppController before its GameObject is destroyed.
        AppController.DestroyView(this);

        Destroy(gameObject);
    }

    #endregion

    #region AppController Bridge

    public static BaseView Initializer(ObjectMap parameters)
    {
        SideMenuView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<SideMenuView>();
        view.CallLateAwake(parameters);
        return view;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }

    #endregion
}
