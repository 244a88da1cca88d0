/*
 * Button handlers for the slide-out side menu. Badge collection, words list, audio and study guide
 * require a login plus "VOC01" in PDLogin.lec_code; my page also requires a network connection;
 * notices require only a network connection; settings has no check. On success a handler slides
 * the menu out, hides the main view and moves to the target view. On failure it opens the login
 * pop-up with a view mode number tied to that entry and leaves the menu open.
 */
using UnityEngine;
using Belvovo;

[RequireComponent(typeof(SideMenuView))]
public class SideMenuController : MonoBehaviour
{

    public void OnBadgeCollection()
    {
        if (PDLogin.isLogin && PDLogin.lec_code.Contains("VOC01"))
        {
            HideSideMenu();
            HideMainView();
            ShowView(ViewTypes.BadgeCollectionView);
        }
        else
        {
            // Each refused entry sets its own LoginPopUpView.viewmode before opening the pop-up: 5
            // here, 6 my page, 7 words list, 8 audio, 9 study guide, 1 notices.
            LoginPopUpView.viewmode = 5;

            ObjectMap parameters = new ObjectMap();
            parameters.SetValue("game_dialog_modes", 0);

            AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
        }
    }

    public void OnMyPage()
    {
        // Reachability is checked by the enum's name here, while OnNotices compares the enum
        // value; both treat only NotReachable as offline.
        if (PDLogin.isLogin && !Application.internetReachability.ToString().Equals("NotReachable") && PDLogin.lec_code.Contains("VOC01"))
        {
            HideSideMenu();
            HideMainView();
            ShowView(ViewTypes.MyPageView);
        }
        else
        {
            LoginPopUpView.viewmode = 6;

            ObjectMap parameters = new ObjectMap();
            parameters.SetValue("game_dialog_modes", 0);

            AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
        }
    }

    public void OnWordsList()
    {
        if (PDLogin.isLogin && PDLogin.lec_code.Contains("VOC01"))
        {
            HideSideMenu();
            HideMainView();

            ObjectMap parameters = new ObjectMap();
            // The words list opens with mode 0; it is the only entry that passes parameters to its
            // target view.
            parameters.SetValue("words_list_modes", 0);

            ShowView(ViewTypes.WordsListView, parameters);
        }
        else
        {
            LoginPopUpView.viewmode = 7;

            ObjectMap parameters = new ObjectMap();
            parameters.SetValue("game_dialog_modes", 0);

            AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
        }
    }

    public void OnAudio()
    {
        if (PDLogin.isLogin && PDLogin.lec_code.Contains("VOC01"))
        {
            HideSideMenu();
            HideMainView();
            ShowView(ViewTypes.WordRangeSelectorView);
        }
        else
        {
            LoginPopUpView.viewmode = 8;

            ObjectMap parameters = new ObjectMap();
            parameters.SetValue("game_dialog_modes", 0);

            AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
        }
    }

    public void OnStudyGuide()
    {
        if (PDLogin.isLogin && PDLogin.lec_code.Contains("VOC01"))
        {
            HideSideMenu();
            HideMainView();
            ShowView(ViewTypes.StudyGuideView);
        }
        else
        {
            LoginPopUpView.viewmode = 9;

            ObjectMap parameters = new ObjectMap();
            parameters.SetValue("game_dialog_modes", 0);

            AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
        }
    }

    public void OnNotices()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            HideSideMenu();
            HideMainView();
            ShowView(ViewTypes.NoticeView);
        }
        else
        {
            LoginPopUpView.viewmode = 1;

            ObjectMap parameters = new ObjectMap();
            parameters.SetValue("game_dialog_modes", 0);

            AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
        }
    }

    public void OnSettings()
    {
        HideSideMenu();
        HideMainView();
        ShowView(ViewTypes.SettingsView);
    }

    public void OnClose()
    {
        HideSideMenu();
    }

    #region Methods

    /// <summary>
    /// Starts the coroutine on SideMenuView.I, whose animation ends by destroying the menu object.
    /// </summary>
    void HideSideMenu()
    {
        SideMenuView.I.StartCoroutine(SideMenuView.I.HideAnimation());
    }

    void HideMainView()
    {
        AppController.TransitionHide(MainView.I, false);
    }

    /// <summary>
    /// Parameters default to null for views opened without settings.
    /// </summary>
    void ShowView(ViewTypes viewType, ObjectMap parameters = null)
    {
        AppController.TransitionView(viewType, false, parameters);
    }

    #endregion
}
