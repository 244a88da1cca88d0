/*
 * Handles the word list screen's filter, selection, delete, listen and back actions against the
 * singleton WordsListView.I and its model. Filter changes rebuild the list and recreate its cells,
 * deletion asks for confirmation first, and listening hands the selected words to the audio
 * screen. A coroutine can also upload study rows, one request per subject.
 */
using UnityEngine;
using Belvovo;
using Stores;
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Networking;
using System.Collections;

[RequireComponent(typeof(WordsListView))]
public class WordsListController : MonoBehaviour
{
    public bool isSelected;

    public void OnBackButton()
    {
        // Mode 0 came from the main screen and returns there, and modes 1 and 2 return to the
        // range selector; other values do nothing.
        switch (WordsListView.I.cModel.ViewMode)
        {
            case 0: //Home에서 들어오는 WordsList
                AppController.TransitionToMain();
                break;

            case 1: //오답
            case 2: //즐겨찾기
                AppController.TransitionView(WordsListView.I, ViewTypes.WordRangeSelectorView, true, null);
                break;
        }
    }
    
    public void OnGradeSelection()
    {
        string selected = UIPopupList.current.value;
        int i;
        int selectedIndex = 0;
        string itemName = String.Empty;

        // Finds the position of the chosen text among the popup items; with three items and the
        // second chosen the index is 1, and with no match it stays 0.
        for (i = 0; i < UIPopupList.current.items.Count; i++)
        {
            itemName = UIPopupList.current.items[i];
            if (selected.Equals(itemName))
            {
                selectedIndex = i;
                break;
            }
        }

        // Clamping maps any popup index past the last filter to that filter; the list is rebuilt
        // before the cells are recreated from it.
        WordsListView.I.cModel.iFilterMode = Mathf.Clamp(selectedIndex, (int)WordPopupFilter.ALL, (int)WordPopupFilter.ANSWER);
        WordsListView.I.cModel.DetermineWordsList();
        WordsListView.I.CreateCells();
    }

    public void OnSelectAll()
    {
        // The result of CheckSelection is the state applied to all words, and it is kept in
        // isSelected.
        isSelected = WordsListView.I.cModel.CheckSelection();
        WordsListView.I.cModel.SetSelectionAll(isSelected);
    }

    public void OnDeselectAll()
    {
        int viewMode = WordsListView.I.cModel.ViewMode;

        // In the full and bookmarked lists this action deletes the selected words after an
        // OK/Cancel confirmation; with nothing selected it returns without asking. Other modes
        // only clear the selection.
        if (viewMode == (int)WordsListModes.AllWords || viewMode == (int)WordsListModes.Bookmarked)
        {
            if (WordsListView.I.cModel.HasSelectedWord() == false)
            {
                return;
            }

            string message = "선택한 항목들을 단어장에서\n지우시겠습니까?";
            MessageBox.Types type = MessageBox.Types.OkCancel;

            System.Action aaDelete = new System.Action(WordsListView.I.cModel.RemoveSelectedWords);

            MessageBox.Show(message, type, 2.0f, aaDelete, null);
        }
        else
        {
            WordsListView.I.cModel.SetSelectionAll(false);
        }
    }

    public void OnListenAll()
    {
        List<Word> words = WordsListView.I.cModel.GetSelectedWords();

        // Nothing happens when no word is selected, so this path never opens the audio screen with
        // an empty list.
        if (words.Count == 0)
        {
            return;
        }

        ObjectMap parameters = WordsListView.I.cModel.cPrevParameters;

        // The list and the Custom mode are added to the map this screen was opened with;
        // WordAudioController comes back here with that same map in Custom mode.
        parameters.SetValue("word_audio_words", words);
        parameters.SetValue("word_audio_modes", (int)WordAudioModes.Custom);

        AppController.TransitionView(WordsListView.I, ViewTypes.WordAudioView, false, parameters);
    }

    public IEnumerator SendStudyData(List<string> _subject)
    {
        string[] cols = new string[] { "prg_idx", "unit", "ps_idx", "sec_no", "attend_time", "attend_cnt", "attend_first_date"
                                        ,"attend_last_date","is_passed","pass_date","score","test_result","incorrect_word_list"
                                        ,"study_word_cnt","correct_word_cnt","correct_word_list","vocabulary_word_list"};

        string[] vals = new string[cols.Length];

        // The database stays open for the whole loop, including while requests are in flight, and
        // is closed once after the last subject. An empty list opens and closes it without sending
        // anything.
        AppController.db.OpenDB(AppController.dbName);

        sendData data = new sendData();
        string jsonstring = null;


        for (int i = 0; i < _subject.Count; i++)
        {
            JSONNode N_bdTestTable = new JSONNode();
            JSONNode RE_data = new JSONArray();

            vals = AppController.UpLoadStudyData2(cols, _subject[i]);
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

            jsonstring = "[" + JsonUtility.ToJson(data) + "]";

            Debug.Log(jsonstring);
            Debug.Log(JSONNode.Parse(jsonstring));


            Debug.Log(RE_data["cml_list"].Value);

            WWWForm form = new WWWForm();           // From -> Web page에 action을 위해 Server로 보내는 FORM이다.
            form.AddField("proc_flag", "STUDY_SAVE");
            form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
            form.AddField("pdt_id", "AP100002");
            form.AddField("user_id", PDLogin.id);
            form.AddField("sess_id", PDLogin.sess_id);
            form.AddField("cmi_list", jsonstring);

            UnityWebRequest request = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);

            // Each request is awaited before the next subject is read, so uploads go out one at a
            // time in list order.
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
                    Debug.Log(N["result_message"]);
                }
            }
            request.Dispose();
        }


        AppController.db.CloseDB();
    }
}
