/*
 * Panel for choosing how many times audio repeats. It shows PlayerData.AudioRepeatCount in a
 * label, and the increase and decrease handlers change that shared value and then redraw the
 * label, so the panel always shows the stored count.
 */
using UnityEngine;

namespace SettingsGroup
{
    public class SettingsAudioRepeat : MonoBehaviour
    {
        public GameObject objView;
        public UILabel ulCount;

        public void Initialize()
        {
            ToggleView(false);
        }

        public void ToggleView(bool on)
        {
            if (on) RefreshView();

            objView.SetActive(on);
        }

        public void RefreshView()
        {
            ulCount.text = PlayerData.AudioRepeatCount.ToString();
        }

        public void OnRepeatIncrease()
        {
            PlayerData.AudioRepeatCount++;
            RefreshView();
        }

        public void OnRepeatDecrease()
        {
            // The count never drops below 1 here; at 1 a decrease press only redraws the label.
            if (PlayerData.AudioRepeatCount > 1)
            {
                PlayerData.AudioRepeatCount--;
            }

            RefreshView();
        }

        public void OnRepeatClose()
        {
            ToggleView(false);
        }
    }
}
