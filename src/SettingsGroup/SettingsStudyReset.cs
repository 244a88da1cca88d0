/*
 * Confirm/cancel panel that clears local study progress and, when online with data linking on,
 * also asks the server to reset the study records listed in PDLogin.al_idx. Every confirm path
 * ends by showing the same completion message and closing the panel; the network path does this
 * only after the request finishes, inside the coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

namespace SettingsGroup
{
    public class SettingsStudyReset : MonoBehaviour
    {
        public GameObject objView;

        public void Initialize()
        {
            ToggleView(false);
        }

        public void ToggleView(bool on)
        {
            objView.SetActive(on);
        }

        public void OnResetCancel()
        {
            ToggleView(false);
        }

        public void OnResetConfirm()
        {
            // Local data is reset first, whatever happens on the network afterwards.
            PlayerData.Reset();

            // Compares the reachability enum's name; when offline or with linking off, only the
            // local reset applies and AppController.isReset is set at once.
            if (Application.internetReachability.ToString() != "NotReachable")
            {
                if (PlayerData.SettingsDataLink)
                    StartCoroutine(ResetServerData());
                else
                {
                    AppController.isReset = true;
                    FastMessage.Show("초기화가 완료되었습니다.");
                    OnResetCancel();
                }
            }
            else
            {
                AppController.isReset = true;
                FastMessage.Show("초기화가 완료되었습니다.");
                OnResetCancel();
            }
         }

        IEnumerator ResetServerData()
        {
            string _al_idx = string.Empty;
            // Builds a comma-separated list with no trailing comma, e.g. entries 4, 7, 9 give
            // "4,7,9"; an empty list gives an empty string.
            for(int i= 0; i<PDLogin.al_idx.Count; i++)
            {
                if(i != PDLogin.al_idx.Count - 1)
                {
                    _al_idx = _al_idx + PDLogin.al_idx[i] + ",";
                }
                else
                {
                    _al_idx = _al_idx + PDLogin.al_idx[i];
                }
                
            }

            print(_al_idx);

            WWWForm form = new WWWForm();
            form.AddField("proc_flag", "STUDY_RESET");
            form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
            form.AddField("pdt_id", "AP100002");
            form.AddField("user_id", PDLogin.id);
            form.AddField("sess_id", PDLogin.sess_id);
            form.AddField("al_idxs", _al_idx);

            UnityWebRequest request = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);

            yield return request.Send();

            // isReset is set only when the reply parses to JSON; a request error still ends with
            // the completion message.
            if (request.isError)
            {
                Debug.Log(request.error);
            }
            else
            {
                Debug.Log(request.downloadHandler.text);
                SimpleJSON.JSONNode obj = SimpleJSON.JSON.Parse(request.downloadHandler.text);

                if (obj != null)
                {
                    Debug.Log(obj["result_message"]);
                    AppController.isReset = true;
                }
            }
            request.Dispose();

            FastMessage.Show("초기화가 완료되었습니다.");
            OnResetCancel();
        }
    }
}
