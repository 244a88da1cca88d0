/*
 * Downloads the notice board list and builds one clickable cell per entry in the notice screen's
 * grid. LoadNotice starts the request coroutine, which posts a fixed form, parses the JSON reply
 * and passes each entry to CreateNoticeCell before laying out the grid once. OnNoticePopUp raises
 * the global popup flag and overlays the notice popup. All grid and prefab references come through
 * cView, so LinkGroup must run first.
 */
using SimpleJSON;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(NoticeListView))]
public class NoticeListController : MonoBehaviour
{
    [HideInInspector]
    public NoticeListView cView;

    public NoticeListModel cModel;



    public void OnNoticePopUp()
    {
        AppController.isPopUp = true;
        AppController.OverlayView(ViewTypes.NoticePopUpView);
    }

    private void ShowView(ViewTypes viewType, Belvovo.ObjectMap parameters = null)
    {
        AppController.TransitionView(viewType, false, parameters);
    }

    /// <summary>
    /// Each cell gets its subject as the label and its category as the tag. Its link is built from
    /// the base address, the board id and the item index, with KO as the language.
    /// </summary>
    public void CreateNoticeCell(string bbs_id, string inx, string _subject, string _tag)
    {
        GameObject cell = Instantiate<GameObject>(cView.noticeCell, cView.ulgrid);
        cell.transform.SetParent(cView.ulgrid);
        cell.GetComponent<SetUrl>().LB.text = _subject;
        cell.GetComponent<SetUrl>().url = PDLogin.BASE_URL + "bbs_view.php?bbs_id=" + bbs_id + "&lang=KO&data_idx=" + inx;
        cell.GetComponent<SetUrl>().noticeTag = _tag;
    }

    public void LoadNotice()
    {
        StartCoroutine("LoadNoticeInfo");
    }

    private IEnumerator LoadNoticeInfo()
    {
        Debug.Log(PDLogin.BASE_URL);

        //★ url 변경 시 --------------------
        string _url = PDLogin.BASE_URL + "appDataCommService.php";
        WWWForm form = new WWWForm();
        form.AddField("proc_flag", "BBS_LIST");
        form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("pdt_id", "AP100002");
        form.AddField("user_id", PDLogin.id);
        form.AddField("sess_id", PDLogin.sess_id);
        form.AddField("bbs_id", "notice");
        form.AddField("event_flag", "Y");
        form.AddField("lang", "KO");

        UnityWebRequest request = UnityWebRequest.Post(_url, form);
        yield return request.Send();

        if (request.isError)
        {
            Debug.Log(request.error);
        }
        else
        {
            Debug.Log(request.downloadHandler.text);

            var json = JSON.Parse(request.downloadHandler.text);

            string _bbsID = string.Empty;
            string _subject = string.Empty;
            string _seq = string.Empty;
            string _tag = string.Empty;

            // Entries keep the server's order. data_idx is passed as the item index and subject_en
            // as the label.
            for (int i = 0; i < json["bbs_list"].Count; i++)
            {
                _bbsID = json["bbs_list"][i]["bbs_id"].Value.ToString();
                _subject = json["bbs_list"][i]["subject_en"].Value.ToString();
                _seq = json["bbs_list"][i]["data_idx"].Value.ToString();
                _tag = json["bbs_list"][i]["category_name"].Value.ToString();
                CreateNoticeCell(_bbsID, _seq, _subject, _tag);
            }

            // The layout and scroll position are reset once, after every cell is added, rather
            // than once per cell.
            cView.ulgrid.GetComponent<UIGrid>().Reposition();
            cView.ulholder.ResetPosition();
        }
        request.Dispose();

    }

    public void LinkGroup(NoticeListView view, NoticeListModel model)
    {
        cView = view;
        cModel = model;
    }
}
