/*
 * Dialog handlers for the splash screen's content download. OnRequireDownload shows the size from
 * SplashView's model and lets the user confirm, which runs the model's DetermineDownloadAction, or
 * cancel. Cancelling quits the app unless a data pack already exists, in which case the splash
 * finishes. One OnDownloadFail overload shows a retry-or-quit box; the other shows an OK box that
 * quits.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(SplashView))]
public class SplashController : MonoBehaviour
{
    public void OnRequireDownload()
    {
        int sizeBytes = SplashView.I.cModel.iSizeBytes;
        float sizeMb = SplashView.I.cModel.fSizeMB;
        // Sizes of 1 MB or less are shown in KB from the byte count, larger ones in MB with one
        // decimal; e.g. 524288 bytes shows 512 KB and 3145728 bytes shows 3.0 MB.
        bool isKb = sizeMb <= 1.0f;

        MessageBox messageBox;

        messageBox = MessageBox.Show(string.Format("콘텐츠 초기 데이터를 다운 받습니다.\n총 {0}{1} 데이터로 \nWIFI 환경이 아닌 경우\n데이터 이용료가 부과될 수 있습니다.", isKb ? (sizeBytes / 1024).ToString("N0") : sizeMb.ToString("N1"), isKb ? "KB" : "MB")
                                      , MessageBox.Types.OkCancel, 2.0f,
                                      SplashView.I.cModel.DetermineDownloadAction,
                                      OnRequireDownload_Cancel);

        //ConfirmButton 텍스트 변경 
        messageBox.SetConfirmLabel("다운로드");

        //CancelButton 텍스트 변경
        messageBox.SetCancelLabel("취소하기");
    }

    public void OnRequireDownload_Cancel()
    {
        if (!PlayerData.DataPackExists)
        {
            Application.Quit();                                   
        }
        else
        {
            SplashView.I.OnSplashFinalize();
        }
    }

    public void OnDownloadFail()
    {
        string resultStr = "";
        MessageBox.Types messagetype = MessageBox.Types.OkCancel;

        MessageBox.Show(resultStr, messagetype, 2.0f,
                                      SplashView.I.cModel.DetermineDownloadAction,
                                      () =>
                                      {
                                          Application.Quit();
                                      });
    }

    public void OnDownloadFail(string msg)
    {
        string resultStr = msg;
        MessageBoxOK.Types messagetype = MessageBoxOK.Types.Ok;

        MessageBoxOK.Show(resultStr, messagetype, 2.0f,
                                      () =>
                                      {
                                          Application.Quit();
                                      });
    }
}
