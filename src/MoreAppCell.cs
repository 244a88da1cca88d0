using System.Collections;
using UnityEngine;

/// <summary>
/// One app in the more-apps list: shows its name and thumbnail, and a tap opens the pop-up with its
/// detail image and link.
/// </summary>
public class MoreAppCell : MonoBehaviour
{
    public UILabel LB;
    public UITexture thumbnail;

    public string img;
    public string detailImg;
    public string url;

    public void LoadingImg()
    {
        StartCoroutine(LoadImg());
    }

    private IEnumerator LoadImg()
    {
        WWW www = new WWW(img);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            thumbnail.mainTexture = www.texture;
        }
    }

    public void OnClick()
    {
        MoreAppsView.I.cController.SetPopUpInfo(detailImg, url);
    }
}
