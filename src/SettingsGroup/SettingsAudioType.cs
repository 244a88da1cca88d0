/*
 * Panel choosing between words-only audio and both. Initialize hides it and sets two toggles from
 * PlayerData.AudioWordOnly, and the toggle handlers write that flag straight back, so the choice
 * is stored when tapped; OnConfirm only hides the panel.
 */
using UnityEngine;

namespace SettingsGroup
{
    public class SettingsAudioType : MonoBehaviour
    {
        public GameObject objView;
        public UIToggle utgWord;
        public UIToggle utgBoth;

        public void Initialize()
        {
            ToggleView(false);
            utgWord.value = PlayerData.AudioWordOnly;
            utgBoth.value = !PlayerData.AudioWordOnly;
        }

        public void ToggleView(bool on)
        {
            objView.SetActive(on);
        }

        public void OnTypeWord()
        {
            PlayerData.AudioWordOnly = true;
        }

        public void OnTypeBoth()
        {
            PlayerData.AudioWordOnly = false;
        }

        public void OnConfirm()
        {
            ToggleView(false);
        }
    }
}
