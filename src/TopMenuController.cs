/*
 * Drives the shared top bar held by TopMenuView.I and routes its buttons and the hardware back
 * key. Each Set...Type call first hides every object in its slot and then turns on at most one, so
 * a slot never shows two buttons at once. Back behaviour is not fixed here: screens store a
 * callback in the view's model and OnBackButton runs it. The home button can also push study
 * progress to the server through a coroutine that reads one row from the local database and posts
 * it as JSON.
 */
using UnityEngine;
using System;
using SimpleJSON;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using Stores.Connect;

[RequireComponent(typeof(TopMenuView))]
public class TopMenuController : MonoBehaviour
{
    /// <summary>
    /// Countdown in seconds for closing the quick exit prompt. Resting at int.MaxValue keeps it
    /// from reaching zero in practice. A back press sets it to 0.8, and once Update has subtracted
    /// frame time past zero it closes the prompt and goes back to the resting value.
    /// </summary>
    private float fFastMessageDur = int.MaxValue;

    /// <summary>
    /// JsonUtility serializes these public fields by name, so each field name becomes a key in the
    /// uploaded JSON; renaming one changes what the server receives.
    /// </summary>
    private class sendData
    {
        public string prg_idx;
        public string unit;
        public string ps_idx;
        public string sec_no;
        public string attend_time;
        public string attend_cnt;
        public string attend_first_date;
        public string attend_last_date;
        public string is_passed;
        public string pass_date;
        public string score;
        public string test_result;
        public string incorrect_word_list;
        public string study_word_cnt;
        public string correct_word_cnt;
        public string correct_word_list;
        public string vocabulary_word_list;
    }
    
    /// <summary>
    /// 인터페이스 버튼 설정하기
    /// </summary>
    public static void SetInterfaceTypes(TopMenuLeft leftSide, TopMenuRight rightSide, TopMenuTitle titleSide)
    {
        // Hiding everything first also clears any slot whose new type turns nothing on, such as
        // TopMenuRight.None.
        TopMenuController.HideAllInterface();
        SetLeftButtonType(leftSide);
        SetRightButtonType(rightSide);
        SetTitleType(titleSide);
    }

    public static void SetLeftButtonType(TopMenuLeft type)
    {
        HideLeftInterface();

        switch (type)
        {
            case TopMenuLeft.BackButton:
                TopMenuView.I.objLeft_Back.SetActive(true);
                break;
            case TopMenuLeft.HomeButton:                             // 왼쪽 홈 버튼
                TopMenuView.I.objLeft_Home.SetActive(true);
                break;
            case TopMenuLeft.MenuButton:                             // 왼쪽 메뉴 버튼
                TopMenuView.I.objLeft_Menu.SetActive(true);
                break;
            case TopMenuLeft.HomeBackButton:                         // 왼쪽 뒤로 버튼
                TopMenuView.I.objLeft_HomeBack.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only the home button's UIButton component is toggled, not its object; Update checks this
    /// flag before letting the back key trigger OnHomeButton.
    /// </summary>
    public static void SetHomeButton(bool on)
    {
        if (on)
        {
            TopMenuView.I.objLeft_Home.GetComponent<UIButton>().enabled = true;
        }
        else if (!on)
        {
            TopMenuView.I.objLeft_Home.GetComponent<UIButton>().enabled = false;
        }
    }

    public static void SetRightButtonType(TopMenuRight type)
    {
        HideRightInterface();

        switch (type)
        {
            case TopMenuRight.None:                                     // 오른쪽 null버튼
                break;

            case TopMenuRight.SearchButton:
                TopMenuView.I.objRight_Search.SetActive(true);          // 오른쪽 검색 버튼
                break;
        }
    }

    public static void SetTitleType(TopMenuTitle type)
    {
        HideTitleInterface();

        switch (type)
        {
            case TopMenuTitle.SearchBar:                                // 검색 바 버튼
                TopMenuView.I.objTitle_Search.SetActive(true);
                break;
            case TopMenuTitle.MainTitle:                                // 메인 타이틀 버튼
                TopMenuView.I.objTitle_Main.SetActive(true);
                break;
            case TopMenuTitle.TextTitle:                                // 텍스트 타이틀 버튼
                TopMenuView.I.objTitle_Text.SetActive(true);
                break;
        }
    }

    public static void SetTextTitle(string text)
    {
        TopMenuView.I.ulTitle_Text.text = text;
    }

    /// <summary>
    /// All 인터페이스 끄기
    /// </summary>
    public static void HideAllInterface()
    {
        HideLeftInterface();
        HideRightInterface();
        HideTitleInterface();
    }

    public static void HideLeftInterface()
    {
        TopMenuView.I.objLeft_Back.SetActive(false);
        TopMenuView.I.objLeft_Home.SetActive(false);
        TopMenuView.I.objLeft_Menu.SetActive(false);
        TopMenuView.I.objLeft_HomeBack.SetActive(false);
    }

    public static void HideRightInterface()
    {
        TopMenuView.I.objRight_Search.SetActive(false);
    }

    public static void HideTitleInterface()
    {
        TopMenuView.I.objTitle_Main.SetActive(false);
        TopMenuView.I.objTitle_Text.SetActive(false);
        TopMenuView.I.objTitle_Search.SetActive(false);
    }

    //뒤로버튼 기능
    public static void SetBackButtonCallback(System.Action callback)
    {
        // Replaces any earlier callback, so only the screen that registered last handles the back
        // button; passing null makes the back button do nothing.
        TopMenuView.I.cModel.aBackButtonCallback = callback;
    }

    /// <summary>
    /// 왼쪽 버튼 (Back Button)
    /// </summary>
    public void OnBackButton()
    {
        AppController.restart = false;

        if (TopMenuView.I.cModel.aBackButtonCallback != null)
        {
            TopMenuView.I.cModel.aBackButtonCallback();
        }
    }

    /// <summary>
    /// 왼쪽 버튼 (Home Button)
    /// </summary>
    public void OnHomeButton()
    {
        AppController.restart = false;

        // Progress is saved only when the process view object is in the scene and the current run
        // is a normal process in the standard category. Favourites for the current subject are
        // stored first, then the upload is started.
        if (GameObject.Find("P_ProcessView") != null )
        {
            if (ProcessModel.I.ProcessType == ProcessTypes.Normal)
            {
                if (ProcessModel.I.CurCategory == Categories.Standard)
                {
                    List<string> getWords = new List<string>();

                    getWords = PDFavWords.GetWordFromSubject(ProcessModel.I.CurSubject.szSubject);
                AppController.SaveFavWordListFromSubject(getWords, ProcessModel.I.CurSubject.szSubject);            // 자동저장
                    SetSendData();
                }
            }
        }

        VocaAudio.I.StopAudio();
        VocaAudio.I.SetVolume(0);

        AppController.TransitionToMain();
    }

    /// <summary>
    /// 왼쪽 버튼 (Menu Button)
    /// </summary>
    public void OnMenuButton()
    {
        if (SearchView.I != null)
        {
            SearchView.I.cController.OnCloseSearch();
        }

        AppController.CreateView(ViewTypes.SideMenuView, null);
    }

    public void OnSearchButton()
    {
        // A second press while the search view already exists runs a search with the current bar
        // text instead of opening another overlay.
        if (SearchView.I != null)
        {
            OnSearchBar();
        }
        else
        {
            AppController.OverlayView(ViewTypes.SearchView, null);
        }
    }

    /// <summary>
    /// 검색 바
    /// </summary>
    public void OnSearchBar()
    {
        SearchView.I.cController.OnSearchWord(TopMenuView.I.uiTitle_Search.value);

    }

    public void OnSearchBarReset()
    {
        TopMenuView.I.uiTitle_Search.value = string.Empty;
    }




    public void SetSendData()
    {
        if (PlayerData.SettingsDataLink == true)
        {
            if (ProcessModel.I.ProcessType == ProcessTypes.Normal)
            {
                // Both the data link setting and a normal process type are required. The coroutine
                // is started by its name string, so renaming SendStudyData would make this call
                // stop finding it.
                StartCoroutine("SendStudyData");
            }
        }
    }
    IEnumerator SendStudyData()
    {
        // The column order fixes the meaning of each index in vals, from vals[0] as prg_idx to
        // vals[16] as vocabulary_word_list, and the assignments below rely on that order.
        string[] cols = new string[] { "prg_idx", "unit", "ps_idx", "sec_no", "attend_time", "attend_cnt", "attend_first_date"
                                        ,"attend_last_date","is_passed","pass_date","score","test_result","incorrect_word_list"
                                        ,"study_word_cnt","correct_word_cnt","correct_word_list","vocabulary_word_list"};

        string[] vals = new string[cols.Length];
        
        // The database stays open only while the row for AppController.testNum is read; it is
        // closed before the network request.
        AppController.db.OpenDB(AppController.dbName);

        sendData data = new sendData();
        string jsonstring = null;
        JSONNode N_bdTestTable = new JSONNode();
        JSONNode RE_data = new JSONArray();


        vals = AppController.UpLoadStudyData(cols, AppController.testNum);
        data.prg_idx = vals[0];
        data.unit = vals[1];
        data.ps_idx = vals[2];
        data.sec_no = vals[3];
        data.attend_time = vals[4];
        data.attend_cnt = vals[5];
        data.attend_first_date = vals[6];
        data.attend_last_date = vals[7];
        data.is_passed = vals[8];
        data.pass_date = vals[9];
        data.score = vals[10];
        data.test_result = vals[11];
        data.incorrect_word_list = vals[12];
        data.study_word_cnt = vals[13];
        data.correct_word_cnt = vals[14];
        data.correct_word_list = vals[15];
        data.vocabulary_word_list = vals[16];

        // The single object is wrapped in brackets so the cmi_list field carries a JSON array of
        // one record.
        jsonstring = "[" + JsonUtility.ToJson(data) + "]";

        Debug.Log(jsonstring);
        print(JSONNode.Parse(jsonstring));

         AppController.db.CloseDB();


        print(RE_data["cml_list"].Value);

        WWWForm form = new WWWForm();           // From -> Web page에 action을 위해 Server로 보내는 FORM이다.
        form.AddField("proc_flag", "STUDY_SAVE");
        form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("pdt_id", "AP100002");
        form.AddField("user_id", PDLogin.id);
        form.AddField("sess_id", PDLogin.sess_id);
        form.AddField("cmi_list",jsonstring);

        UnityWebRequest request = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);

        // Yielding the send suspends the coroutine until the request finishes; after that either
        // the error or the server's result_message is logged.
        yield return request.Send();

        if (request.isError)
        {
            Debug.Log(request.error);
        }
        else
        {
            Debug.Log(request.downloadHandler.text);
            var N = JSON.Parse(request.downloadHandler.text);
            if (N != null)
            {
                print(N["result_message"]);
            }
        }
        request.Dispose();
    }

    /// <summary>
    /// UnityEngine.Update() 함수
    /// </summary>
    void Update()
    {
        if (fFastMessageDur > 0f)
        {                                                              
            fFastMessageDur -= Time.deltaTime;
            if (fFastMessageDur <= 0f)
            {
                fFastMessageDur = int.MaxValue;
                FastMessage.Close();
            }
        }

        // Escape, which Android raises for its back key, is handled by the first matching case in
        // this order. An open blocker or message box makes it do nothing, and an open exit prompt
        // quits. An open side menu or search is closed. A shown home button goes home if enabled,
        // and a shown back button goes back unless a popup is up. Otherwise the exit prompt is
        // shown.
        if (Input.GetKeyDown(KeyCode.Escape) == true)        //안드로이드 뒤로버튼 키
        {
            if (Blocker.IsOpened == true)
            {
                return;
            }

            if (MessageBox.IsAnyOpened == true)
            {
                return;
            }

            // A second press while the exit prompt from the last case is still showing quits the
            // application.
            if (FastMessage.IsOpened == true)
            {
                Application.Quit();
                return;
            }

            if (SideMenuView.I != null)
            {
                SideMenuView.I.cController.OnClose();
                return;
            }

            if (SearchView.I != null)
            {
                SearchView.I.cController.OnCloseSearch();
                return;
            }

            // Both button cases return even when they do nothing, so a disabled home button or an
            // open popup never falls through to the exit prompt.
            if (TopMenuView.I.objLeft_Home.activeInHierarchy == true)
            {
                if (TopMenuView.I.objLeft_Home.GetComponent<UIButton>().enabled == true)
                {
                    OnHomeButton();
                }

                return;
            }

            if (TopMenuView.I.objLeft_Back.activeInHierarchy == true)
            {
                if (AppController.isPopUp == false)
                {
                    OnBackButton();
                }

                return;
            }

            FastMessage.Show("뒤로가기 버튼을 한번 더 눌러 종료합니다.", false, 0.5f);
            // The prompt lasts 0.8 s of frame time. At 60 frames per second that is about 48
            // frames before Update closes it, after which a press counts as a first press again.
            fFastMessageDur = 0.8f;
        }
    }

}
