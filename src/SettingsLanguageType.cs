/*
 * Language picker panel. Each Set method stores a fixed index in PlayerData.SettingsLanguage (0
 * Korean, 1 Chinese, 2 Japanese, 3 Spanish), writes the matching name to its own label and closes
 * the panel; SettingsView maps the same indices back to names during setup.
 */
using UnityEngine;

public class SettingsLanguageType : MonoBehaviour
{
    public GameObject objView;
    public UILabel ulLanguage;

    public void Initialize()
    {
        ToggleView(false);
    }

    public void ToggleView(bool on)
    {
        objView.SetActive(on);
    }

    public void SetKorean()
    {
        PlayerData.SettingsLanguage = 0;
        ulLanguage.text = "Korean";
        ToggleView(false);
    }

    public void SetChinese()
    {
        PlayerData.SettingsLanguage = 1;
        ulLanguage.text = "Chinese";
        ToggleView(false);
    }

    public void SetJapanese()
    {
        PlayerData.SettingsLanguage = 2;
        ulLanguage.text = "Japanese";
        ToggleView(false);
    }

    public void SetSpanish()
    {
        PlayerData.SettingsLanguage = 3;
        ulLanguage.text = "Spanish";
        ToggleView(false);
    }
}
