/*
 * Holds the splash screen's content-pack state. RequestPackInfo posts to the content-list service,
 * parses the reply, and works out which of the audio, image and text packs must be downloaded and
 * their total size. DetermineDownloadAction then checks free storage against that size and starts
 * the first needed download through SplashView, or moves on to the app check when nothing is
 * needed. It relies on the flags and size filled in by RequestPackInfo's callback, so it should
 * follow a successful fetch.
 */
using UnityEngine;
using SimpleJSON;
using Belvovo;
using System;

public class SplashModel
{
    #region Traits

    private AndroidJavaObject currentActivity;
    private AndroidJavaClass UnityPlayer;
    private AndroidJavaObject context;
    /// <summary>
    /// Set only on Android (free bytes) or in the Windows editor (a fixed large value); elsewhere
    /// it keeps its previous value, 0 at first.
    /// </summary>
    private long availableSize;

    public bool RequiresPackDownload { get { return bDownloadAudio || bDownloadImage || bDownloadText; } }
    public bool bDownloadAudio;
    public bool bDownloadImage;
    public bool bDownloadText;
    public int iSizeBytes;
    public float fSizeMB;
    public bool bPackInfoFetched;
    public bool bRetrying;

    public JSONNode cPackInfo;
    public Belvovo.Netko.Item cNetItem;
    /// <summary>
    /// The three version getters assume content_list is ordered audio, image, text; the download
    /// flags and the size loop rely on the same order.
    /// </summary>
    public int NewAudioVersion { get { return cPackInfo["content_list"][0]["version"].AsInt; } }
    public int NewImageVersion { get { return cPackInfo["content_list"][1]["version"].AsInt; } }
    public int NewTextVersion { get { return cPackInfo["content_list"][2]["version"].AsInt; } }

    #endregion

    #region Lifecycle

    public SplashModel()
    {
        bDownloadAudio = false;
        bDownloadImage = false;
        bDownloadText = false;
        iSizeBytes = 0;
        bPackInfoFetched = false;
        bRetrying = false;
    }

    #endregion
    #region Methods

    public void RequestPackInfo()
    {
        // Read before the request, so the callback uses the pack state from request time.
        bool dataExists = PlayerData.DataPackExists;

        Netko.PostParameter parameters = new Netko.PostParameter();
        //파라미터 추가
        parameters.Add("proc_flag", "CONTENT_LIST_VOCA");
        parameters.Add("unit_id", SystemInfo.deviceUniqueIdentifier);
        parameters.Add("pdt_id", "AP100002");
        parameters.Add("lang", "KO");

        cNetItem = Netko.RequestText(null, "https://www.vocab-app.example/app/appDataCommService.php", parameters, Netko.HttpVerbs.POST, 3f);
        cNetItem.OnFinished += (obj) =>
        {
            // On failure, an existing pack means the request is retried automatically; without
            // one, the user must retry, which calls RequestPackInfo again, or quit.
            if (!obj.isSuccess)
            {
                if (PlayerData.DataPackExists)
                {
                    obj.item.Retry();
                }
                else
                {
                    bRetrying = true;

                    MessageBox messageBox = MessageBox.Show("콘텐츠 초기 데이터를 다운받으려면\n네트워크가 연결되어있어야 합니다.\n네트워크를 확인하고 다시 실행하세요.",
                                                            MessageBox.Types.OkCancel, 2.0f,
                                                            RequestPackInfo, Application.Quit);

                    messageBox.SetConfirmLabel("다시 시도하기");
                    messageBox.SetCancelLabel("앱 종료하기");
                }
            }
            else
            {
                bRetrying = false;
                bPackInfoFetched = true;
                cPackInfo = JSON.Parse(obj.textData);

                // A pack is needed when its server version differs from the stored one, and in
                // every case when no data pack exists yet.
                bDownloadAudio = NewAudioVersion != PlayerData.AudioDataVersion || !dataExists;
                bDownloadImage = NewImageVersion != PlayerData.ImageDataVersion || !dataExists;
                bDownloadText = NewTextVersion != PlayerData.TextDataVersion || !dataExists;

                int totalByteSize = 0;
                bool[] downloads = { bDownloadAudio, bDownloadImage, bDownloadText };

                // Entries beyond the third are skipped by the index check.
                for (int i = 0; i < cPackInfo["content_list"].Count; ++i)
                {
                    // Adds the sizes of the packs that will be downloaded. The sum is in bytes,
                    // which is why it is divided by 1024 twice for MB.
                    if (i < downloads.Length && downloads[i])
                        totalByteSize += int.Parse(cPackInfo["content_list"][i]["size"].Value);
                }
                // E.g. needed audio of 2097152 bytes and text of 1048576 bytes give 3145728 bytes,
                // which is 3.0 MB.
                iSizeBytes = totalByteSize;
                fSizeMB = (float)iSizeBytes / 1024.0f / 1024.0f;
            }
        };
    }

    #endregion

    #region Action

    public void DetermineDownloadAction()
    {
        // Android queries StatFs on the data directory; available blocks times block size gives
        // the free bytes.
        if (Application.platform == RuntimePlatform.Android)
        {
            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

            AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
            AndroidJavaObject dataDir = environment.CallStatic<AndroidJavaObject>("getDataDirectory");
            string path = dataDir.Call<string>("getAbsolutePath");

            AndroidJavaObject stat = new AndroidJavaObject("android.os.StatFs", path);
            long blockCount = stat.Call<long>("getAvailableBlocksLong");
            long blockSize = stat.Call<long>("getBlockSizeLong");
            long availableSize = blockCount * blockSize;

            this.availableSize = availableSize;

            Debug.Log("availableSize : " + this.availableSize + "Byte");
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            availableSize = 10000000000L;
        }


        // The size plus one must fit, so a download needs at least one spare byte; e.g. 3145728
        // bytes needs at least 3145729 free.
        if (iSizeBytes + 1 > availableSize)
        {
            SplashView.I.cController.OnDownloadFail("콘텐츠를 다운로드할 용량이 부족하므로 기기의 용량을 확보한 후\n재시도해주시기 바랍니다.");
        }
        else
        {
            // Only the first needed pack is started here, in the order audio, image, text.
            if (bDownloadAudio) SplashView.I.DownloadAudioPack();
            else if (bDownloadImage) SplashView.I.DownloadImagePack();
            else if (bDownloadText) SplashView.I.DownloadTextPack();
            else SplashView.I.AppCheck();
        }
    }

    #endregion
}
