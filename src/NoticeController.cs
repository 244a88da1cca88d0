/*
 * Handles the notice screen's three buttons. FAQ always opens the FAQ screen, while the
 * notice-list and more-apps buttons first check connectivity. When offline, they set
 * LoginPopUpView.viewmode (10 for the list, 11 for more apps) and overlay the login popup with
 * game_dialog_modes 0 instead of navigating.
 */
using UnityEngine;

[RequireComponent(typeof(NoticeView))]
public class NoticeController : MonoBehaviour
{
    [HideInInspector]
    public NoticeView cView;

    public NoticeModel cModel;

    public void OnFAQ()
    {
        AppController.TransitionView(NoticeView.I, ViewTypes.FAQView);
    }

    public void OnNoticeList()
    {
        // Offline is detected by comparing the reachability enum's name with NotReachable.
        if (Application.internetReachability.ToString().Equals("NotReachable"))
        {
            LoginPopUpView.viewmode = 10;
            Belvovo.ObjectMap _newParameters = new Belvovo.ObjectMap();
            _newParameters.SetValue("game_dialog_modes", 0);
            AppController.OverlayView(ViewTypes.LoginPopUpView, _newParameters);
        }
        else
        {
            AppController.TransitionView(NoticeView.I, ViewTypes.NoticeListView);
        }
    }

    public void OnMoreApps()
    {
        if (Application.internetReachability.ToString().Equals("NotReachable"))
        {
            LoginPopUpView.viewmode = 11;
            Belvovo.ObjectMap _newParameters = new Belvovo.ObjectMap();
            _newParameters.SetValue("game_dialog_modes", 0);
            AppController.OverlayView(ViewTypes.LoginPopUpView, _newParameters);
        }
        else
        {
            // When online, the more-apps screen is entered, and it starts its download as it is
            // created.
            AppController.TransitionView(NoticeView.I, ViewTypes.MoreAppsView);
        }
    }

    private void ShowView(ViewTypes viewType, Belvovo.ObjectMap parameters = null)
    {
        AppController.TransitionView(viewType, false, parameters);
    }

    public void LinkGroup(NoticeView view, NoticeModel model)
    {
        cView = view;
        cModel = model;
    }

}
