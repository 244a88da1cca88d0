/*
 * Handles the settings screen. Most buttons open a sub-panel through ToggleView, and the data-link
 * toggle is stored in PlayerData. The login button either logs out, wiping stored login data and
 * progress, or opens the login popup.
 */
using Belvovo;
using UnityEngine;

namespace Stores.Connect
{
    [RequireComponent(typeof(SettingsView))]
    public class SettingsController : MonoBehaviour
    {
        [HideInInspector]
        public SettingsView cView;
        public SettingsModel cModel;

        // - Public Methods -
        // Settings
        public void OnPurchaseLog()
        {
            cView.cPurchaseLog.ToggleView(true);
        }

        public void OnStudyReset()
        {
            // The toggle's current value is saved before the reset panel opens.
            PlayerData.SettingsDataLink = SettingsView.I.utDataLink.value;

            print(PlayerData.SettingsDataLink);

            cView.cStudyReset.ToggleView(true);
        }

        public void OnAudioRepeat()
        {
            cView.cAudioRepeat.ToggleView(true);
        }

        public void OnAudioType()
        {
            cView.cAudioType.ToggleView(true);
        }

        public void OnLanguageType()
        {
            cView.cLanguageType.ToggleView(true);
        }

        public void OnTermsOfUse()
        {
            // 이용약관
            cView.cTermsOfUse.ToggleView(true);

            // The scale drops to 0.8 only when width/3 equals height/4 in integer division. For
            // 1536x2048 both give 512, while 1080x1920 gives 360 and 480 and keeps its scale.
            int tempA = Screen.width / 3;
            int tempB = Screen.height / 4;

            if (tempA == tempB)
            {
                cView.cTermsOfUse.transform.localScale = new Vector3(.8f, .8f, .8f);
            }

            // The scroll bar returns to 0 each time the panel opens.
            cView.cTermsOfUse.scrollBar.value = 0;
        }
        public void OnLogoutOrLogin()
        {
            // isDatalink is cleared in both branches.
            AppController.isDatalink = false;

            // Logging out removes the saved login and study-date keys and clears the PDLogin
            // lists. It resets completed, long-term, missed and favourite words as well as term
            // and subject progress, then relabels the button "Login".
            if (PDLogin.isLogin)
            {
                PDLogin.isLogin = false;
                // 로그아웃 버튼

                // lec_code 초기화
                PlayerPrefs.DeleteKey("lec_code");

                // al_idx 초기화
                PlayerPrefs.DeleteKey("al_idx");

                // user_id 초기화
                PlayerPrefs.DeleteKey("user_id");

                // user_pw 초기화
                PlayerPrefs.DeleteKey("user_pw");

                // study_edate 초기화
                PlayerPrefs.DeleteKey("study_edate");

                // study_sdate 초기화
                PlayerPrefs.DeleteKey("study_sdate");

                PDLogin.lec_code.Clear();
                PDLogin.al_idx.Clear();
                PDLogin.study_edate.Clear();
                PDLogin.study_sdate.Clear();

                // plyaer data initialize
                // NYC, NYL, Missed, Favorite 리셋
                PDCompletedWords.Reset();
                PDLongTermWords.Reset();
                PDMissedWords.Reset();
                PDFavWords.Reset();

                // Short Term Reset
                PDTerms.Reset();

                // Normal Reset
                PDSubjects.Reset();

                cView.ulLoginInfo.text = "Login";
            }
            else
            {
                // When logged out, the login popup opens as an overlay with viewmode 4 and
                // "game_dialog_modes" 0.
                LoginPopUpView.viewmode = 4;
                ObjectMap parameters = new ObjectMap();
                parameters.SetValue("game_dialog_modes", 0);
                AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
            }
        }

        /// <summary>
        /// Keeps PlayerData.SettingsDataLink in step with the toggle.
        /// </summary>
        public void ChangeDataLink()
        {
            PlayerData.SettingsDataLink = cView.utDataLink.value;
        }

        // - Private Methods -
        public void LinkGroup(SettingsView view, SettingsModel model)
        {
            cView = view;
            cModel = model;
        }
    }
}
