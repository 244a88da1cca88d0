/*
 * Switches the my-page sub screen from its login panel to its web view, and opens the login popup
 * on request.
 */
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(MyPageSubView))]
public class MyPageSubController : MonoBehaviour
{
    [HideInInspector]
    public MyPageSubView cView;

    public MyPageSubModel cModel;

    /// <summary>
    /// Margins are fixed, with 282 at the top and 0 on the other sides. The page is chosen by
    /// MyPageSubView.viewmode and carries the session id with KO as the language; a mode outside 0
    /// to 3 keeps the previous address. The login panel is hidden before the web view is shown.
    /// </summary>
    public void OnWebVIew() {
        cView.webView.GetComponent<WebViewController>().left = 0;
        cView.webView.GetComponent<WebViewController>().right = 0;
        cView.webView.GetComponent<WebViewController>().top = 282;
        cView.webView.GetComponent<WebViewController>().bottom = 0;
        switch (MyPageSubView.viewmode) {
            case 0:
                cView.webView.GetComponent<WebViewController>().url = "https://www.learning-service.example/app/study_status.php?PHPSESSID=" + PDLogin.sess_id + "&lang=KO";
                break;
            case 1:
                cView.webView.GetComponent<WebViewController>().url = "https://www.learning-service.example/app/coupon.php?PHPSESSID=" + PDLogin.sess_id + "&lang=KO";
                break;
            case 2:
                cView.webView.GetComponent<WebViewController>().url = "https://www.learning-service.example/app/leveltest/levelTest.php?PHPSESSID=" + PDLogin.sess_id + "&lang=KO";
                break;
            case 3:
                cView.webView.GetComponent<WebViewController>().url = "https://www.learning-service.example/app/myinfo.php?PHPSESSID=" + PDLogin.sess_id + "&lang=KO";
                break;
        }

        cView.loginView.SetActive(false);
        Debug.Log("active webview");
        cView.webView.SetActive(true);
    }

    public void OnLoginView() {
        // The global popup flag is raised before the login popup is overlaid on this screen.
        AppController.isPopUp = true;
        AppController.OverlayView(ViewTypes.LoginPopUpView);
    }

    public void LinkGroup(MyPageSubView view, MyPageSubModel model)
    {
        cView = view;
        cModel = model;
    }
}
