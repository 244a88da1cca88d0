/*
 * Terms-of-use panel that starts hidden with its scroll bar set to 0, and can open the service web
 * page in an external browser or close itself.
 */
using UnityEngine;

public class SettingsTermsOfUse : MonoBehaviour {

    public GameObject objView;
    public UIScrollBar scrollBar;

    public void Initialize()
    {
        ToggleView(false);
        scrollBar.value = 0;
    }

    public void ToggleView(bool on)
    {
        objView.SetActive(on);
    }

    public void OpenURL()
    {
        Application.OpenURL("http://www.vocab-app.example");
    }

    public void CloseBtn()
    {
        ToggleView(false);
    }
}
