/*
 * Copies this object's url and noticeTag into the NoticeListView on "P_NoticeListView", then calls
 * OnNoticePopUp on that object's NoticeListController.
 */
using UnityEngine;

public class SetUrl : MonoBehaviour {

    public string url;
    //내용
    public UILabel LB;

    public string noticeTag;

    public void SetWebViewUrl() 
    {
        GameObject.Find("P_NoticeListView").GetComponent<NoticeListView>().url = url;

        GameObject.Find("P_NoticeListView").GetComponent<NoticeListView>().noticeTag = noticeTag;

        // Both fields are written before this call, and NoticePopUpView.Awake reads them from that
        // same NoticeListView.
        GameObject.Find("P_NoticeListView").GetComponent<NoticeListController>().OnNoticePopUp();
    }
	

}
