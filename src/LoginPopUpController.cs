/*
 * Drives the log-in pop-up: its button handlers open member web pages or start coroutines that
 * post forms to the server's appDataCommService.php endpoint and act on the JSON reply. SetLogin
 * copies the credentials and base URL into the static PDLogin fields before starting login, which
 * reads them back from there; CouponCheck likewise reads PDLogin.id and the sess_id left by an
 * earlier log-in. A successful reply refills PDLogin's four parallel lecture lists and saves them
 * comma-joined to PlayerPrefs. It then switches which of the view's four loginPopUp panels is
 * active and opens the screen named by the static LoginPopUpView.viewmode. After a coupon is
 * accepted, ReadStudyData downloads study records into the local database.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Networking;

/// <summary>
/// RequireComponent makes Unity add a LoginPopUpView whenever this controller is added, so both sit
/// on the same GameObject, which is where LoginPopUpView.Awake looks for the controller.
/// </summary>
[RequireComponent(typeof(LoginPopUpView))]
public class LoginPopUpController : MonoBehaviour
{
    /// <summary>
    /// Filled by LinkGroup from LoginPopUpView.Awake rather than in the Inspector; every handler
    /// below that reads inputs or switches panels needs it linked first.
    /// </summary>
    [HideInInspector]
    public LoginPopUpView cView;
    public LoginPopUpModel cModel;

    void Update()
    {
        // Polled every frame, so pressing Escape, which Unity also reports for the Android back
        // button, closes the pop-up the same way as its close button.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnCloseButton();
    }

    public void OnLoginButton()
    {
        // The last argument replaces PDLogin.BASE_URL before the request is built, so the log-in
        // post and every later request and member page opened from this class use that address.
        SetLogin(SystemInfo.deviceUniqueIdentifier, cView.idLB.value, cView.pwLB.value, "https://www.vocabapp.example/app/");
    }

    public void OnIDSearch()
    {
        // Application.OpenURL hands the page to the device's browser; the app keeps running and
        // nothing here waits for a result.
        Application.OpenURL(PDLogin.BASE_URL + "member/idSearch.php?lang=KO");
    }
    public void OnPWSearch()
    {
        Application.OpenURL(PDLogin.BASE_URL + "member/pwSearch.php?lang=KO");
    }

    public void OnJoin()
    {
        Application.OpenURL(PDLogin.BASE_URL + "member/join.php?lang=KO");
    }

    public void OnCouponSearch()
    {
        Application.OpenURL(PDLogin.BASE_URL + "coupon_search.php?lang=JA");
    }

    public void OnCouponCheck()
    {
        // Started by name, so the string must match the coroutine's method name exactly; a rename
        // that misses it fails only at run time.
        StartCoroutine("CouponCheck");
    }

    public void OnCloseButton()
    {
        AppController.isPopUp = false;
        AppController.TransitionHide(cView);
        // When MyPageSubView's static viewmode is 3, closing also runs the top menu's back action;
        // GameObject.Find only finds active objects, so P_TopMenuView must be active in the scene.
        if (MyPageSubView.viewmode == 3)
            GameObject.Find("P_TopMenuView").GetComponent<TopMenuController>().OnBackButton();
    }

    // 구독등록
    public void OnSubscription()
    {
        // Sets the static log-in flag before any refresh below runs, so each of them sees it
        // already true.
        PDLogin.isLogin = true;
        
        // Each refresh is guarded by a GameObject.Find on the screen's name, so screens that are
        // not active in the scene are left alone.
        if (null != GameObject.Find("P_MainView"))
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            MainView.I.DataCheck();
        }

        if (null != GameObject.Find("P_StudySubjectView"))
        {
            StudySubjectView vm = GameObject.Find("P_StudySubjectView").GetComponent<StudySubjectView>();
            vm.StartLoadDB();
        }

        if (null != GameObject.Find("P_SettingsView"))
        {
            SettingsView vm = GameObject.Find("P_SettingsView").GetComponent<SettingsView>();
            // Calls SettingsView's Awake directly so its start-up work runs again with the new
            // log-in state.
            vm.Awake();
        }

        // login and CouponCheck call this method when a VOC01 lecture is found, so on those paths
        // the pop-up is closed here.
        AppController.TransitionHide(cView);
    }

    /// <summary>
    /// Started by SetLogin. It posts proc_flag LOGIN with the device id and the credentials already
    /// stored in PDLogin, then waits for the reply. It then branches on result_code: ERROR clears
    /// the saved log-in and may show a message, while OK rebuilds the lecture lists and routes
    /// onward.
    /// </summary>
    IEnumerator login()
    {
        string lang;

        // Maps the settings language to a two-letter code, falling back to KO for any language not
        // listed.
        switch (PlayerData.SettingsLanguage)
        {
            case (int)Utility.LANGUAGE_NATIONS.KR:
                lang = "KO";
                break;
            case (int)Utility.LANGUAGE_NATIONS.CH:
                lang = "ZH";
                break;
            case (int)Utility.LANGUAGE_NATIONS.JP:
                lang = "JA";
                break;
            case (int)Utility.LANGUAGE_NATIONS.ES:
                lang = "ES";
                break;
            default:
                lang = "KO";
                break;
        }

        WWWForm form = new WWWForm();
        form.AddField("proc_flag", "LOGIN");
        form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("user_id", PDLogin.id);
        form.AddField("passwd", PDLogin.pwd);
        form.AddField("lang", "KO");
        // The product id is the same constant in all three request types in this class.
        form.AddField("pdt_id", "AP100002");

        print(1);

        UnityWebRequest requesst = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);
        print(1);
        // Yielding the send suspends the coroutine until a response or a network error arrives;
        // nothing below runs before that.
        yield return requesst.Send();

        // On a transport error only the log is written, and PDLogin.isLogin and the saved prefs
        // keep their previous values.
        if (requesst.isError)
        {
            print(1);
            Debug.Log(requesst.error);
        }
        else
        {
            print(1);
            Debug.Log(requesst.downloadHandler.text);
            // 다운로드된 string (문자열 데이터)
            JSONNode json = JSON.Parse(requesst.downloadHandler.text);

            // When there is no parsed node nothing below runs, and the request is just disposed.
            if (json != null)
            {
                Debug.Log(json["lecture_list"]);
                if (json["result_code"].Value.Equals("ERROR"))
                {
                    // Messages are shown only when viewmode is 0, which matches no eViewMode
                    // member, 2 (ActVideoJoin) or 4 (ActSetLogin); in every mode the saved id and
                    // password are still cleared below.
                    if (LoginPopUpView.viewmode == 0 || LoginPopUpView.viewmode == 2 || LoginPopUpView.viewmode == 4)
                    {
                        // id & pwd가 비어있거나 서버로부터의 응답이 없을 때
                        if (json["result_message"].Value.ToString().Contains("파라미터 부족"))
                        {
                            // Which message appears is decided from the local PDLogin values
                            // rather than from the reply; if both are non-empty, none of these
                            // three messages is shown.
                            if (PDLogin.id == string.Empty && PDLogin.pwd == string.Empty)
                            {
                                // 메시지 : ID/PW를 입력해주세요
                                FastMessage.Show("ID/PW를 입력해주세요.", true, 1f);
                            }
                            else if (PDLogin.id == string.Empty)
                            {
                                // 메시지 : ID를 입력해주세요.
                                FastMessage.Show("ID를 입력해주세요.", true, 1f);
                            }
                            else if (PDLogin.pwd == string.Empty)
                            {
                                // 메시지 : PW를 입력해주세요.
                                FastMessage.Show("PW를 입력해주세요.", true, 1f);
                            }
                        }
                        // id&pwd가 틀렸을 때
                        else if (json["result_message"].Value.ToString().Contains("정보 없음"))
                        {
                            FastMessage.Show("ID/PW가 틀렸습니다.", true, 1f);
                        }
                    }

                    // Any ERROR reply, whatever its message, wipes the remembered credentials and
                    // leaves the user logged out.
                    PlayerPrefs.SetString("user_id", string.Empty);
                    PlayerPrefs.SetString("user_pw", string.Empty);
                    PlayerPrefs.Save();
                    PDLogin.isLogin = false;
                }
                else if (json["result_code"].Value.Equals("OK"))
                {
                    // 메시지 : 로그인에 성공했습니다.
                    FastMessage.Show("로그인에 성공했습니다!", true, 1f);

                    // Session id from the reply, which CouponCheck and ReadStudyData send back as
                    // sess_id.
                    PDLogin.sess_id = json["sess_id"].Value;
                    PlayerPrefs.SetString("user_id", PDLogin.id);
                    // The password is only sent with a log-in from the form, so it is not kept on the device.
                    PlayerPrefs.SetString("user_pw", string.Empty);
                    // The four lists are parallel: entry k of each describes the same lecture, so
                    // here they are cleared together and appended together.
                    PDLogin.lec_code.Clear();
                    PDLogin.al_idx.Clear();
                    PDLogin.study_edate.Clear();
                    PDLogin.study_sdate.Clear();
                    PlayerPrefs.Save();

                    // With an empty lecture_list the lists stay empty and the lecture prefs keep
                    // their old values, since those prefs are only rewritten inside this branch.
                    if (json["lecture_list"].Count > 0)
                    {
                        PDLogin.GetLoginInfo();

                        string templeccode = string.Empty;
                        string templedis = string.Empty;
                        string tempspdis = string.Empty;
                        string tempsedis = string.Empty;
                        // Example: entries VOC01 with al_idx 10, VOC07 with al_idx 11 and VOC02
                        // with al_idx 10 keep only the first one; VOC07 is dropped by the switch,
                        // and the second al_idx 10 by the duplicate check.
                        for (int i = 0; i < json["lecture_list"].Count; i++)
                        {
                            Debug.Log(json["lecture_list"][i]["al_idx"]);
                            Debug.Log(json["lecture_list"][i]["study_edate"]);
                            // Only codes VOC01 to VOC04 pass; for any other code, the default
                            // case's continue moves straight on to the next list entry.
                            switch (json["lecture_list"][i]["lec_code"].Value.ToString())
                            {
                                case "VOC01":
                                    break;
                                case "VOC02":
                                    break;
                                case "VOC03":
                                    break;
                                case "VOC04":
                                    break;
                                default:
                                    continue;
                            }

                            Debug.Log(0);
                            // The first entry seen for an al_idx wins, so after this loop the
                            // lists never hold the same al_idx twice.
                            if (!PDLogin.al_idx.Contains((string)json["lecture_list"][i]["al_idx"]))//다운받은 데이터의 al_idx가 기존 리스트에 잇는지 체크
                            {
                                Debug.Log(1);
                                PDLogin.lec_code.Add(json["lecture_list"][i]["lec_code"].Value.ToString());
                                PDLogin.al_idx.Add(json["lecture_list"][i]["al_idx"].Value.ToString());
                                PDLogin.study_edate.Add(json["lecture_list"][i]["study_edate"].Value.ToString());
                                PDLogin.study_sdate.Add(json["lecture_list"][i]["study_sdate"].Value.ToString());

                            }
                        }

                        Debug.Log(PDLogin.al_idx.Count);
                        if (PDLogin.lec_code.Count > 0)
                        {
                            // Joins each list with commas and no trailing comma, e.g. lec_code
                            // VOC01 and VOC02 becomes "VOC01,VOC02"; a single entry is saved with
                            // no comma at all.
                            for (int i = 0; i < PDLogin.lec_code.Count; i++)
                            {
                                if (i != PDLogin.lec_code.Count - 1)
                                {
                                    templeccode = templeccode + PDLogin.lec_code[i] + ",";
                                    templedis = templedis + PDLogin.al_idx[i] + ",";
                                    tempsedis = tempsedis + PDLogin.study_edate[i] + ",";
                                    tempspdis = tempspdis + PDLogin.study_sdate[i] + ",";

                                }
                                else
                                {
                                    templeccode += PDLogin.lec_code[i];
                                    templedis += PDLogin.al_idx[i];
                                    tempsedis += PDLogin.study_edate[i];
                                    tempspdis += PDLogin.study_sdate[i];

                                }
                            }

                            PlayerPrefs.SetString("lec_code", templeccode);
                            PlayerPrefs.SetString("al_idx", templedis);
                            // sess_id reaches prefs only when at least one lecture passed the
                            // filter, while PDLogin.sess_id was already set for every OK reply.
                            PlayerPrefs.SetString("sess_id", PDLogin.sess_id);
                            PlayerPrefs.SetString("study_sdate", tempspdis);
                            PlayerPrefs.SetString("study_edate", tempsedis);
                            PlayerPrefs.Save();
                        }
                    }

                    // The user name is read and stored for every OK reply, including one without
                    // lectures.
                    PDLogin.user_name = json["user_nm"].Value.ToString();
                    PlayerPrefs.SetString("user_name", PDLogin.user_name);
                    

                    // Walks down from "UI Root" via Transform.Find, which also returns inactive
                    // children, so the settings screen is found even when hidden; the "UI Root"
                    // object itself must be active.
                    if (GameObject.Find("UI Root").transform.Find("_Root").Find("P_SettingsView") != null)
                    {
                        Debug.Log("LoginInfo");
                        GameObject.Find("UI Root").transform.Find("_Root").Find("P_SettingsView").GetComponent<SettingsView>().ulLoginInfo.text = "Hello! " + PDLogin.user_name + " Logout";
                    }
                    Debug.Log("LoginPopUpView.viewmode : " + LoginPopUpView.viewmode);
                    PDLogin.isLogin = true;
                    Debug.Log("LoginPopUpView.viewmode : " + LoginPopUpView.viewmode);
                    // Picks the next panel. If a VOC01 lecture is found, OnSubscription hides the
                    // pop-up. Otherwise panel 1 is shown, which is the same panel LateAwake shows
                    // to a user who is already logged in.
                    if ((PDLogin.al_idx != null) && (PDLogin.study_edate != null))
                    {
                        Debug.Log("PDLogin.lec_code.Count : " + PDLogin.lec_code.Count);
                        if (PDLogin.lec_code.Count > 0)
                        {
                            for (int i = 0; i < PDLogin.lec_code.Count; i++)
                            {

                                // Scanning stops at the first VOC01; entries before it set panel 1
                                // first, but OnSubscription then hides the whole view.
                                if (PDLogin.lec_code[i] == "VOC01") {
                                    
                                    Debug.Log("Lec_Code true");
                                    OnSubscription();
                                    break;
                                }
                                else
                                {
                                    Debug.Log("Lec_Code false");
                                    cView.loginPopUp[0].SetActive(false);
                                    cView.loginPopUp[1].SetActive(true);
                                    cView.loginPopUp[2].SetActive(false);
                                    cView.loginPopUp[3].SetActive(false);
                                }

                            }
                        }
                        else
                        {
                            cView.loginPopUp[0].SetActive(false);
                            cView.loginPopUp[1].SetActive(true);
                            cView.loginPopUp[2].SetActive(false);
                            cView.loginPopUp[3].SetActive(false);
                        }

                    }
                    else
                    {
                        Debug.Log(2);
                        cView.loginPopUp[0].SetActive(false);
                        cView.loginPopUp[1].SetActive(true);
                        cView.loginPopUp[2].SetActive(false);
                        cView.loginPopUp[3].SetActive(false);
                    }


                    // Routes on to the screen that opened the pop-up. Each side-menu case first
                    // refreshes MainView with DataCheck, and all cases except the two notice cases
                    // hide the pop-up as an overlay. Values 0, ActServerError and ActLogoutUnit
                    // fall to default and leave it open. Targets are found by name among this
                    // object's parent's children, so they must exist there.
                    switch (LoginPopUpView.viewmode)
                    {
                        case (int)eViewMode.ActVideoJoin:
                            MyPageSubView view1 = transform.parent.Find("P_MyPageSubView").GetComponent<MyPageSubView>();
                            view1.Init();
                            AppController.OverlayHide(cView);

                            break;
                        case (int)eViewMode.ActSetLogin:
                            SettingsView view2 = transform.parent.Find("P_SettingsView").GetComponent<SettingsView>();
                            view2.ulLoginInfo.text = "Hello! " + PDLogin.user_name + " Logout";//셋팅에서 우측상단 데이터 변경
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActQuickStudy:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnBadgeCollection();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActMyPage:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnMyPage();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActWordBook:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnWordsList();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActVoca3:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnAudio();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActStudyGuide:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnStudyGuide();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActNoticeList:
                            transform.parent.Find("P_NoticeView").GetComponent<NoticeController>().OnNoticeList();
                            break;
                        case (int)eViewMode.ActMoreApps:
                            transform.parent.Find("P_NoticeView").GetComponent<NoticeController>().OnMoreApps();
                            break;
                        default:
                            break;
                    }
                }

                // Runs for ERROR replies too, so sess_id is overwritten with whatever the reply
                // carries for that key.
                if (json["sess_id"].Value != null)
                {
                    PDLogin.sess_id = json["sess_id"].Value;
                }

            }

        }
        // Reached after either branch, so the request is disposed whether it failed or not.
        requesst.Dispose();
        print(LoginPopUpView.viewmode);
    }

    /// <summary>
    /// Stores the inputs in PDLogin before starting login, which reads them from there; the device
    /// id is taken from SystemInfo rather than from _deviceID.
    /// </summary>
    public void SetLogin(string _deviceID, string _id, string _pwd, string _BASE_URL)
    {
        PDLogin.deviceID = SystemInfo.deviceUniqueIdentifier;
        PDLogin.id = _id;
        PDLogin.pwd = _pwd;
        PDLogin.BASE_URL = _BASE_URL;
        // A second call while an earlier login is still waiting starts a second, independent
        // request.
        StartCoroutine("login");
    }

    /// <summary>
    /// Registers the coupon typed into couponNum for the logged-in user, sending PDLogin.id and the
    /// sess_id from an earlier log-in. Its reply is handled like login's, except that an OK can
    /// also start ReadStudyData and always ends on panel 2.
    /// </summary>
    IEnumerator CouponCheck()
    {
        WWWForm form = new WWWForm();
        form.AddField("proc_flag", "COUPON_REG");
        form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("user_id", PDLogin.id);
        form.AddField("pdt_id", "AP100002");
        form.AddField("sess_id", PDLogin.sess_id);
        form.AddField("coupon_code", cView.couponNum.value);

        UnityWebRequest requesst = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);

        yield return requesst.Send();

        if (requesst.isError)
            Debug.Log(requesst.error);
        else
        {
            Debug.Log(requesst.downloadHandler.text);
            JSONNode json = JSON.Parse(requesst.downloadHandler.text);

            if (json != null)
            {
                if (json["result_code"].Value.Equals("ERROR"))
                {
                    // Any ERROR reply switches to panel 1 before the message is chosen, so the
                    // user lands on that panel whichever message appears.
                    cView.loginPopUp[0].SetActive(false);
                    cView.loginPopUp[1].SetActive(true);
                    cView.loginPopUp[2].SetActive(false);
                    cView.loginPopUp[3].SetActive(false);

                    if (json["result_message"].Value.ToString().Contains("Coupon Number Nonregistered"))
                    {
                        // The "Coupon Number Nonregistered" reply is split by whether the input
                        // was empty, giving either an enter-coupon prompt or an invalid-coupon
                        // message.
                        if (cView.couponNum.value == string.Empty)
                        {
                            // 메시지: Coupon 입력해주세요
                            FastMessage.Show("구매하신 쿠폰번호를 입력해주세요.", true, 1f);
                        }
                        else
                        {
                            // 메시지: Coupon이 틀렸습니다.
                            FastMessage.Show("잘못된 쿠폰 번호입니다.\n유효한 쿠폰인지 다시 한번 확인해주세요.", true, 1f);
                        }
                    }
                    // Coupon기간이 만료됬을 때, 이미 사용된 Coupon일 때
                    else if (json["result_message"].Value.ToString().Contains("쿠폰 유효기간이 지났습니다") || json["result_message"].Value.ToString().Contains("이미 사용된 쿠폰입니다"))
                        FastMessage.Show("쿠폰 유효기간이 지났거나 이미 사용된 쿠폰입니다.", true, 1f);
                }
                else if (json["result_code"].Value.Equals("OK"))
                {
                    FastMessage.Show("쿠폰등록에 성공했습니다!", true, 1f);

                    PDLogin.GetLoginInfo();

                    // Unlike login, the lists are only cleared when the reply carries lectures,
                    // there is no VOC code filter, and only lec_code, al_idx and study_edate are
                    // joined into prefs.
                    if (json["lecture_list"].Count > 0)
                    {
                        string templeccode = string.Empty;
                        string templedis = string.Empty;
                        string tempsedis = string.Empty;

                        PDLogin.lec_code.Clear();
                        PDLogin.al_idx.Clear();
                        PDLogin.study_edate.Clear();
                        PDLogin.study_sdate.Clear();

                        for (int i = 0; i < json["lecture_list"].Count; i++)
                        {
                            Debug.Log(json["lecture_list"][i]["al_idx"]);
                            Debug.Log(json["lecture_list"][i]["study_edate"]);
                            if (!PDLogin.lec_code.Contains((string)json["lecture_list"][i]["al_idx"]))
                            {
                                PDLogin.lec_code.Add((string)json["lecture_list"][i]["lec_code"]);
                                PDLogin.al_idx.Add((string)json["lecture_list"][i]["al_idx"]);
                                PDLogin.study_sdate.Add((string)json["lecture_list"][i]["study_sdate"]);
                                PDLogin.study_edate.Add((string)json["lecture_list"][i]["study_edate"]);
                            }

                            // The comma rule counts against the reply's list length, so the last
                            // reply entry gets no trailing comma; e.g. three entries a, b, c give
                            // "a,b,c".
                            if (i != json["lecture_list"].Count - 1)
                            {
                                templeccode = templeccode + PDLogin.lec_code[i] + ",";
                                templedis = templedis + PDLogin.al_idx[i] + ",";
                                tempsedis = tempsedis + PDLogin.study_edate[i] + ",";

                            }
                            else
                            {
                                templeccode += PDLogin.lec_code[i];
                                templedis += PDLogin.al_idx[i];
                                tempsedis += PDLogin.study_edate[i];

                            }
                        }
                        PlayerPrefs.SetString("lec_code", templeccode);
                        PlayerPrefs.SetString("al_idx", templedis);
                        PlayerPrefs.SetString("study_edate", tempsedis);

                        if ((PDLogin.lec_code != null) && (PDLogin.study_edate != null))
                        {
                            // Unlike login's scan there is no break, so every VOC01 entry calls
                            // OnSubscription and every other entry sets panel 1.
                            for (int i = 0; i < PDLogin.lec_code.Count; i++)
                            {
                                if (PDLogin.lec_code[i] == "VOC01")
                                {
                                    OnSubscription();
                                }
                                else
                                {
                                    cView.loginPopUp[0].SetActive(false);
                                    cView.loginPopUp[1].SetActive(true);
                                    cView.loginPopUp[2].SetActive(false);
                                    cView.loginPopUp[3].SetActive(false);
                                }
                            }

                            // Requested only when the reply had lectures. It runs as a separate
                            // coroutine, so the panel switch and routing below happen before any
                            // study data arrives.
                            StartCoroutine("ReadStudyData");
                        }

                    }
                    // Set after the loop for every OK reply, replacing whichever panel was chosen
                    // above.
                    cView.loginPopUp[0].SetActive(false);
                    cView.loginPopUp[1].SetActive(false);
                    cView.loginPopUp[2].SetActive(true);
                    cView.loginPopUp[3].SetActive(false);


                    // Same routing as at the end of login, keyed on the static viewmode.
                    switch (LoginPopUpView.viewmode)
                    {
                        case (int)eViewMode.ActVideoJoin:
                            MyPageSubView view1 = transform.parent.Find("P_MyPageSubView").GetComponent<MyPageSubView>();
                            view1.Init();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActSetLogin:
                            SettingsView view2 = transform.parent.Find("P_SettingsView").GetComponent<SettingsView>();
                            view2.ulLoginInfo.text = "Hello! " + PDLogin.user_name + " Logout";
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActQuickStudy:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnBadgeCollection();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActMyPage:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnMyPage();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActWordBook:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnWordsList();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActVoca3:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnAudio();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActStudyGuide:
                            MainView.I.DataCheck();
                            transform.parent.Find("P_SideMenuView").GetComponent<SideMenuController>().OnStudyGuide();
                            AppController.OverlayHide(cView);
                            break;
                        case (int)eViewMode.ActNoticeList:
                            transform.parent.Find("P_NoticeView").GetComponent<NoticeController>().OnNoticeList();
                            break;
                        case (int)eViewMode.ActMoreApps:
                            transform.parent.Find("P_NoticeView").GetComponent<NoticeController>().OnMoreApps();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        // Disposed once the response has been handled, on the error path too.
        requesst.Dispose();
    }

    /// <summary>
    /// Fetches study records for at most the first four al_idx values, one STUDY_CALL request at a
    /// time. Each cmi_list row is passed to AppController.LoadStudyData with a row number built
    /// from the list index j and the row index i.
    /// </summary>
    IEnumerator ReadStudyData()
    {
        // 3차년도 : 4개 차수 구매
        for (int j = 0; j < 4 && j < PDLogin.al_idx.Count; j++)
        {
            WWWForm form = new WWWForm();
            form.AddField("proc_flag", "STUDY_CALL");
            form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
            form.AddField("user_id", PDLogin.id);
            form.AddField("pdt_id", "AP100002");
            form.AddField("sess_id", PDLogin.sess_id);
            form.AddField("al_idx", PDLogin.al_idx[j]);

            UnityWebRequest request = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);
            // The yield sits inside the loop, so each request waits for the previous one to
            // finish.
            yield return request.Send();
            if (request.isError)
                Debug.Log(request.error);
            else
            {
                Debug.Log(request.downloadHandler.text);
                JSONNode json = JSON.Parse(request.downloadHandler.text);

                if (json != null)
                {
                    // colName and colValue are matched by position, so a new column must go in at
                    // the same index here and in the copies below.
                    string[] colName = new string[]{
                "prg_idx","unit","ps_idx","sec_no","attend_time",
                "attend_cnt","attend_first_date","attend_last_date","is_passed","pass_date",
                "score","test_result","incorrect_word_list","study_word_cnt","correct_word_cnt",
                "correct_word_list","vocabulary_word_list"
              };
                    // One colValue array is reused for every row; each row overwrites all 17 slots
                    // before LoadStudyData is called.
                    string[] colValue = new string[colName.Length];
                    AppController.db.OpenDB(AppController.dbName);

                    for (int i = 0; i < json["cmi_list"].Count; i++)
                    {
                        colValue[0] = json["cmi_list"][i]["prg_idx"].Value.ToString();
                        colValue[1] = json["cmi_list"][i]["unit"].Value.ToString();
                        colValue[2] = json["cmi_list"][i]["ps_idx"].Value.ToString();
                        colValue[3] = json["cmi_list"][i]["sec_no"].Value.ToString();
                        colValue[4] = json["cmi_list"][i]["attend_time"].Value.ToString();
                        colValue[5] = json["cmi_list"][i]["attend_cnt"].Value.ToString();
                        colValue[6] = json["cmi_list"][i]["attend_first_date"].Value.ToString();
                        colValue[7] = json["cmi_list"][i]["attend_last_date"].Value.ToString();
                        colValue[8] = json["cmi_list"][i]["is_passed"].Value.ToString();
                        colValue[9] = json["cmi_list"][i]["pass_date"].Value.ToString();
                        colValue[10] = json["cmi_list"][i]["score"].Value.ToString();
                        colValue[11] = json["cmi_list"][i]["test_result"].Value.ToString();
                        colValue[12] = json["cmi_list"][i]["incorrect_word_list"].Value.ToString();
                        colValue[13] = json["cmi_list"][i]["study_word_cnt"].Value.ToString();
                        colValue[14] = json["cmi_list"][i]["correct_word_cnt"].Value.ToString();
                        colValue[15] = json["cmi_list"][i]["correct_word_list"].Value.ToString();
                        colValue[16] = json["cmi_list"][i]["vocabulary_word_list"].Value.ToString();

                        // Row numbers start at a fixed base for each j: j 0 counts from 1, j 1
                        // from 56, j 2 from 111 and j 3 from 138. For example, row i 3 of j 1
                        // becomes 59. The loop bound keeps j at 3 or below, so no_count is never
                        // left at 0.
                        int no_count = 0;

                        if (j == 0)
                        {
                            no_count = (i + 1);
                        }
                        else if (j == 1)
                        {
                            no_count = (i + 56);
                        }
                        else if (j == 2)
                        {
                            no_count = (i + 111);
                        }
                        else if (j == 3)
                        {
                            no_count = (i + 138);
                        }
                        AppController.LoadStudyData(colName, colValue, no_count.ToString());
                    }
                    // Called once per successful response, after all of that response's rows are
                    // loaded.
                    AppController.LoadTermData();
                }
            }
            request.Dispose();
            // MainView is set up again after every request, including failed ones.
            MainView.I.SetupView();
        }
    }
    /// <summary>
    /// Called from LoginPopUpView.Awake to give this controller its view and model.
    /// </summary>
    public void LinkGroup(LoginPopUpView view, LoginPopUpModel model)
    {
        cView = view;
        cModel = model;
    }
}
