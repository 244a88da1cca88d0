/*
 * Fetches the list of other apps from the server, turns each entry into a cell in a scrolling
 * grid, and fills the detail popup when asked. LoadAppList starts the request coroutine. Each
 * parsed entry goes through CreateAppCell, and SetPopUpInfo hands a chosen entry's image and link
 * to the popup's own controller. Every cell, grid and popup reference comes through cView, so
 * LinkGroup must have run before any of these methods.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(MoreAppsView))]
public class MoreAppsController : MonoBehaviour
{
    [HideInInspector]
    public MoreAppsView cView;

    public MoreAppsModel cModel;

    private void ShowView(ViewTypes viewType, Belvovo.ObjectMap parameters = null)
    {
        AppController.TransitionView(viewType, false, parameters);
    }

    /// <summary>
    /// Both addresses are stored on the popup controller before loading starts. The popup is
    /// activated before StartLoadImg because Unity cannot start a coroutine on an inactive object.
    /// </summary>
    public void SetPopUpInfo(string _detailImg, string _downLoad)
    {
        cView.popup.GetComponent<MoreAppsPopUpController>().downloadUrl = _downLoad;
        cView.popup.GetComponent<MoreAppsPopUpController>().imgUrl = _detailImg;
        cView.popup.SetActive(true);
        cView.popup.GetComponent<MoreAppsPopUpController>().StartLoadImg();
    }

    public void CreateAppCell(int inx, string _name, string _img, string _detailImg, string _downLoad)
    {
        GameObject _cell = Instantiate<GameObject>(cView.moreAppCell, cView.ulgrid.transform);
        _cell.transform.SetParent(cView.ulgrid.transform);
        _cell.GetComponent<MoreAppCell>().LB.text = _name;
        _cell.GetComponent<MoreAppCell>().img = _img;
        _cell.GetComponent<MoreAppCell>().detailImg = _detailImg;
        _cell.GetComponent<MoreAppCell>().url = _downLoad;
        _cell.GetComponent<MoreAppCell>().LoadingImg();
    }

    public void LoadAppList()
    {
        // The coroutine is started by name on this component, so it stops if this object is
        // deactivated or destroyed.
        StartCoroutine("LoadAppInfo");
    }

    private IEnumerator LoadAppInfo()
    {
        //★ url 변경 시 --------------------
        string _url = PDLogin.BASE_URL + "appDataCommService.php";
        WWWForm form = new WWWForm();
        form.AddField("proc_flag", "MORE_APPS");
        form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("pdt_id", "AP100002");
        form.AddField("user_id", PDLogin.id);
        form.AddField("sess_id", PDLogin.sess_id);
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
            var json = SimpleJSON.JSON.Parse(request.downloadHandler.text);

            string _baseUrl = string.Empty;
            string _appName = string.Empty;
            string _img = string.Empty;
            string _detailImg = string.Empty;
            string _downLoad = string.Empty;

            // Image paths in each entry are relative to base_url, so it is prefixed to img and
            // detail_img, while link_url is used as given. For example, a base_url of B and an img
            // of a.png give B + a.png.
            _baseUrl = json["base_url"].Value.ToString();
            for (int i = 0; i < json["more_app_list"].Count; i++)
            {
                _appName = json["more_app_list"][i]["name"].Value.ToString();
                _img = _baseUrl + json["more_app_list"][i]["img"].Value.ToString();
                _detailImg = _baseUrl + json["more_app_list"][i]["detail_img"].Value.ToString();
                _downLoad = json["more_app_list"][i]["link_url"].Value.ToString();

                print(_appName);
                print(_img);
                print(_detailImg);
                print(_downLoad);

                CreateAppCell(i, _appName, _img, _detailImg, _downLoad);
            }

            // The grid is laid out and the scroll view reset only once, after all cells exist, so
            // the scroll position matches the new content. This still runs when the list is empty.
            cView.ulgrid.GetComponent<UIGrid>().Reposition();
            cView.ulholder.ResetPosition();
        }
        request.Dispose();
    }

    public void LinkGroup(MoreAppsView view, MoreAppsModel model)
    {
        cView = view;
        cModel = model;
    }
}
