/*
 * Shows one app's downloaded detail image in a popup, opens that app's link on click, and hides
 * the popup on close or the Escape key. The owning controller sets imgUrl and downloadUrl,
 * activates the object, then calls StartLoadImg. OnClose releases the texture that LoadImg
 * created.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

[RequireComponent(typeof(MoreAppsPopUpView))]
public class MoreAppsPopUpController : MonoBehaviour
{
    [HideInInspector]
    public MoreAppsPopUpView cView;

    public MoreAppsPopUpModel cModel;
    public string imgUrl;
    public UITexture imgtexture;
    public string downloadUrl;

    public void StartLoadImg()
    {
        StartCoroutine("LoadImg");
    }

    private IEnumerator LoadImg()
    {
        WWW www = new WWW(imgUrl);
        yield return www;
        // Each read of www.texture makes a new texture, so the one read for the size is destroyed.
        Texture2D size = www.texture;
        // The target texture is built at the downloaded image's size with mipmaps, and
        // LoadImageIntoTexture then fills it.
        Texture2D tex = new Texture2D(size.width, size.height, TextureFormat.RGBA32, true);
        Destroy(size);
        www.LoadImageIntoTexture(tex);
        www.Dispose();
        Color32[] temp_tex = tex.GetPixels32();

        // The first width entries of GetPixels32 form the bottom row, which is painted opaque
        // white, as is any pixel with alpha below 50. For example, a 660-wide image has its 660
        // lowest pixels whitened.
        for (int i = 0; i < temp_tex.Length; i++)
        {
            if (i < tex.width)
            {
                temp_tex[i] = new Color32(255, 255, 255, 255);
            }
            if (temp_tex[i].a < 50)
            {
                temp_tex[i] = new Color32(255, 255, 255, 255);
            }
        }
        tex.SetPixels32(temp_tex);

        tex.Apply();

        imgtexture.mainTexture = tex;
        imgtexture.SetRect(0, 0, 660, 840);
        imgtexture.transform.localPosition = new Vector2(0, 65);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }

    public void OnPopUpClick()
    {
        //open link
        Application.OpenURL(downloadUrl);

    }

    public void OnClose()
    {
        // Clears the global popup flag and destroys the texture before hiding.
        AppController.isPopUp = false;
        Destroy(imgtexture.mainTexture);
        imgtexture.mainTexture = null;
        gameObject.SetActive(false);
    }

    public void LinkGroup(MoreAppsPopUpView view, MoreAppsPopUpModel model)
    {
        cView = view;
        cModel = model;
    }
}
