/*
 * Runs the startup screen: it picks a first-run language, asks SplashModel for content pack info,
 * waits about three seconds, and then either finalizes into the main views or hands a needed
 * download to SplashController. Pack downloads come back through DownloadAudioPack,
 * DownloadImagePack and DownloadTextPack, which share GenericDownloadProcess to fetch a zip,
 * unpack it on a background task, record the new pack version in PlayerData and ask the model for
 * the next step. A separate path compares the app version with a server list and can download an
 * installer file and pass it to the Android activity. Both download paths drive the same progress
 * slider and label.
 */
using System;
using System.Collections;
using Belvovo;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.IO;

public class SplashView : BaseView
{
    // static reference
    [Space(35)]
    public new static SplashView I;

    // MVC
    public SplashModel cModel;    
    public SplashController cController;

    // constants
    private const string cszResourcePath = "P_SplashView";

    // hotkeys
    public UISlider uslProgress;
    public UILabel ulProgress;

    string deviceID;
    string BASE_URL = "https://app-service.example/app/";
    /// <summary>
    /// Set by AppVersionCheck and read by DownloadApp, so an app download only makes sense after a
    /// check has found a newer version.
    /// </summary>
    string newApp_URL;

    #region Methods: Object Setup/Destroy
    /* ---------------------
	 * Unity object lifecycle
	 * --------------------- */

    public override void Awake()
    {
        // The static reference is assigned before base.Awake runs.
        I = this;
        base.Awake();
        // Set initial language type by phone setting
        
        if (!PlayerPrefs.HasKey("languageType"))
        {
            // Any system language not listed here, including English, gets KR, the same as Korean.
            switch (Application.systemLanguage.ToString())
            {
                case "Korean":
                    PlayerPrefs.SetInt("languageType", (int)Utility.LANGUAGE_NATIONS.KR);
                    break;
                case "Chinese":
                    PlayerPrefs.SetInt("languageType", (int)Utility.LANGUAGE_NATIONS.CH);
                    break;
                case "Japanese":
                    PlayerPrefs.SetInt("languageType", (int)Utility.LANGUAGE_NATIONS.JP);
                    break;
                case "Spanish":
                    PlayerPrefs.SetInt("languageType", (int)Utility.LANGUAGE_NATIONS.ES);
                    break;
                default:
                    PlayerPrefs.SetInt("languageType", (int)Utility.LANGUAGE_NATIONS.KR);
                    break;
            }
        }        


        cModel = new SplashModel();
        cController = GetComponent<SplashController>();
        // The coroutine starts last because WaitSplash reads cModel and cController as soon as it
        // runs.
        StartCoroutine( WaitSplash() );
    }

    public override void OnDestroy()
    {
    }

	public override ViewTypes GetViewType()
	{
		return ViewTypes.SplashView;
	}

    IEnumerator WaitSplash()
    {
        // Example: if RequestPackInfo returns after 0.4 s, the wait is 2.6 s, so the splash lasts
        // about 3 s in total; if the request took longer than 3 s, the negative wait adds no
        // further delay.
        float curTime = Time.time;

        cModel.RequestPackInfo();
        yield return new WaitForSeconds( 3f - ( Time.time - curTime ) );

        // Waits for any retry cycle in the model to end before its fetch flags are read.
        while(cModel.bRetrying)
        {
            yield return null;
        }


        // Without a local data pack the app has nothing to start with, so it darkens the screen
        // and waits, with no time limit, until pack info arrives.
        if(!PlayerData.DataPackExists)
        {
            if(!cModel.bPackInfoFetched)
            {
                Darkener.Show(false, 1f, null);

                while(!cModel.bPackInfoFetched)
                {
                    yield return null;
                }

                Darkener.Close(false, 1f, null);
            }
        }
        else if(!cModel.bPackInfoFetched)
        {
            Netko.TerminateItem(cModel.cNetItem);

            OnSplashFinalize();

            yield break;
        }
        

        // Reached only once pack info is in hand; when the model reports a needed download, the
        // controller's OnRequireDownload takes over instead of finalizing.
        if(cModel.RequiresPackDownload)
        {
            cController.OnRequireDownload();
        }
        else 
        {
            OnSplashFinalize();
        }
    }

    #region 앱 버전 체크
    /// <summary>
    ///  앱 최신버전 체크
    /// </summary>
    public void AppCheck()
    {
        StartCoroutine("AppVersionCheck");
    }

    IEnumerator AppVersionCheck()
    {
        // Posts the device id and a product id as form fields; the reply is read as JSON with
        // app_version_list and app_url.
        WWWForm form = new WWWForm();
        form.AddField("proc_flag", "APP_UPDATE");
        form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("pdt_id", "YOUR_PRODUCT_ID");

        UnityWebRequest request = UnityWebRequest.Post(BASE_URL + "appDataCommService.php", form);

        yield return request.Send();

        // A network error never blocks startup: the splash finalizes with the installed app.
        if (request.isError)
        {
            Debug.Log(request.error);
            OnSplashFinalize();
        }
        else
        {
            Debug.Log(request.downloadHandler.text); 

            string curVersion = string.Empty;
            string newVersion = string.Empty;

            var version = JSON.Parse(request.downloadHandler.text);

            if (version != null)
            {
                // Only entries typed "A" count, and only on Android, where the last match wins; on
                // other platforms both strings stay empty, compare equal, and the splash
                // finalizes.
                for (int i = 0; i < version["app_version_list"].Count; i++)
                {
                    if (Application.platform == RuntimePlatform.Android && version["app_version_list"][i]["type"].Value.ToString().Equals("A"))
                    {
                        curVersion = Application.version;
                        newVersion = version["app_version_list"][i]["version"].Value.ToString();
                    }
                }

                if (newVersion != "null")
                {
                    if (curVersion != newVersion)
                    {
                        // Stored for DownloadApp; OK in the box runs AppDownload, and Cancel goes
                        // to the controller's OnRequireDownload_Cancel.
                        newApp_URL = version["app_url"].Value.ToString();

                        MessageBox mb = MessageBox.Show("새로운 버전의 APP을다운 받습니다.\n wifi 환경이 아닌 경우\n데이터 이용료가 부가될 수 있습니다.",
                                                        MessageBox.Types.OkCancel,
                                                        2f, AppDownload, cController.OnRequireDownload_Cancel);

                        mb.SetConfirmLabel("다운로드");
                        mb.SetCancelLabel("취소하기"); 
                    }
                    else
                    {
                        OnSplashFinalize();
                    }
                }
                else
                {
                    OnSplashFinalize();
                }
            }           
            else
            {
                OnSplashFinalize();
            }
        }       
        // Disposed after whichever branch ran, so the request is released on every path.
        request.Dispose();
    }

    void AppDownload()
    {
        StartCoroutine("DownloadApp");
    }

    IEnumerator DownloadApp()
    {
        WWW www = new WWW(newApp_URL);
        string path = Application.persistentDataPath + "/../../../Download/temp.apk";

        bool err = false;

        ShowProgress();

        // Polls the download every frame; progress runs from 0 to 1, and the P2 format shows
        // 0.4567 as about 45.67 percent.
        while (!www.isDone)
        {
            uslProgress.value = www.progress;
            ulProgress.text = string.Format("APP 다운로드 중: ({0:P2})", www.progress);

            // An error ends the loop early, and err then skips writing the file.
            if (www.error != null)
            {
                err = true;
                break;
            }

            yield return null;
        }

        ulProgress.text = "새로운 버전 APP 실행 중...";
        uslProgress.value = 1f;

        if (!err && www.error == null)
        {            
            File.WriteAllBytes(path, www.bytes);

            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject currentActivity;                
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaObject jo = new AndroidJavaObject("eh.pritemex.voca1.VocaActivity");
                // Passes the path of the written file to an installApk method on the current Unity
                // activity, then continues startup without waiting for the install.
                currentActivity.Call("installApk", new object[] { path });

                OnSplashFinalize();
            }
            else
            {
                OnSplashFinalize();
            }
        }
        else
        {
            Debug.Log("SW_DEBUG :  " + www.error);
            // On failure the controller's OnDownloadFail decides what the user sees next.
            cController.OnDownloadFail();
        }
        www.Dispose();
    }

    #endregion

    public void DownloadAudioPack()
	{
		// The pack URL is base_url plus the path of content_list entry 0; the same 0 is passed as
		// type, so a finished download updates the audio version.
		StartCoroutine( GenericDownloadProcess(
			AppPath.TempPath("AudioData.zip"),
			AppPath.AudioBasePath(),
			cModel.cPackInfo["base_url"].Value + cModel.cPackInfo["content_list"][0]["path"].Value,
			"오디오 팩 다운로드 중: ({0:P2})",
            0
		) );
	}

	public void DownloadImagePack()
	{
		// Entry 1 of content_list and type 1 both mean the image pack.
		StartCoroutine( GenericDownloadProcess(
			AppPath.TempPath("ImageData.zip"),
			AppPath.ImageBasePath(),
			cModel.cPackInfo["base_url"].Value + cModel.cPackInfo["content_list"][1]["path"].Value,
			"이미지 팩 다운로드 중: ({0:P2})",
            1
		) );
	}

	public void DownloadTextPack()
	{
		// Entry 2 of content_list and type 2 both mean the text pack.
		StartCoroutine( GenericDownloadProcess(
			AppPath.TempPath("TextData.zip"),
			AppPath.TextBasePath(),
			cModel.cPackInfo["base_url"].Value + cModel.cPackInfo["content_list"][2]["path"].Value,
			"텍스트 팩 다운로드 중: ({0:P2})",
            2
		) );
	}

	/// <summary>
	/// Shows progress, fetches the bytes, writes the zip to zipPath, unpacks it into extractPath on
	/// a background task, then records the version of the pack chosen by type (0 audio, 1 image, 2
	/// text). It stops early only on a failed fetch or a failed unzip, and both of those go to
	/// OnDownloadFail.
	/// </summary>
	public IEnumerator GenericDownloadProcess( string zipPath, string extractPath, string packURL, string downloadingTextFormat, int type )
	{
		ShowProgress();


		bool downloaded = false;
		bool failed = false;
		Netko.Item item = Netko.RequestBytes( null, packURL, null, Netko.HttpVerbs.GET, 300f );
		// The callback only writes the file and sets flags; the loop below polls those flags each
		// frame.
		item.OnFinished += ( Netko.ResponseData obj ) =>
		{
			if(!obj.isSuccess)
			{
				failed = true;
				cController.OnDownloadFail();

				return;
			}

			File.WriteAllBytes( zipPath, obj.byteData );
			downloaded = true;
		};

		// failed is checked inside the loop because downloaded never becomes true after a failed
		// fetch.
		while(!downloaded)
		{
			// A failed download is offered again by the failure prompt, which starts a new one.
			if(failed) yield break;
			ulProgress.text = string.Format( downloadingTextFormat, item.downloadProgress );
			uslProgress.value = item.downloadProgress;
			yield return null;
		}

		ulProgress.text = "압축 해제 중...";
		uslProgress.value = 1;

		// Yielding one frame lets the unzip label draw before the extraction work starts.
		yield return null;

		bool extracted = false;
		bool unzipFailed = false;
		// extracted is set after the try even when unzipping throws, so the wait below always
		// ends; unzipFailed tells the two outcomes apart.
		Background.DoTask( ()=>
		{
			try
			{
				BelvovoZip.UnzipToDirectory( zipPath, extractPath );
			}
			catch (Exception e)
			{
				Debug.LogError("SplashView - unzip failed: " + e.Message);
				unzipFailed = true;
			}
			extracted = true;
		});

		while(!extracted)
		{
			// wait
			yield return null;
		}

        HideProgress();

        // A broken pack is offered for download again.
        if (unzipFailed)
        {
            cController.OnDownloadFail();
            yield break;
        }



        // A type outside 0 to 2 skips the version update.
        switch(type)
        {
            case 0:
                cModel.bDownloadAudio = false;
                PlayerData.AudioDataVersion = cModel.NewAudioVersion;
                break;
            case 1:
                cModel.bDownloadImage = false;
                PlayerData.ImageDataVersion = cModel.NewImageVersion;
                break;
            case 2:
                cModel.bDownloadText = false;
                PlayerData.TextDataVersion = cModel.NewTextVersion;
                break;
        }

		// Runs after this pack's flag is cleared, so the model sees only the packs that are still
		// pending.
		cModel.DetermineDownloadAction();
	}

	public void OnSplashFinalize()
	{
		// Both setups run before either view transition, so the views are opened only after packs
		// and player data are initialized.
		PackManager.Initialize();
		PlayerData.Initialize();
		AppController.TransitionView( ViewTypes.TopMenuView );
		AppController.TransitionView( this, ViewTypes.MainView );
	}

    public void ShowProgress()
    {
        uslProgress.gameObject.SetActive( true );
        ulProgress.gameObject.SetActive( true );
    }

    public void HideProgress()
    {
        uslProgress.gameObject.SetActive( false );
        ulProgress.gameObject.SetActive( false );
    }

    /// <summary>
    /// Loads the prefab named by cszResourcePath under Root.Object and forwards the parameters
    /// through CallLateAwake.
    /// </summary>
    public static BaseView Initializer(ObjectMap parameters)
    {
        SplashView r = ResourceLoader.LoadUI( Root.Object, cszResourcePath ).GetComponent<SplashView>();
        r.CallLateAwake( parameters );
        return r;
    }

    /// <summary>
    /// Returns null: this view hands nothing back when it goes.
    /// </summary>
    public static ObjectMap Destroyer()
	{
		return null;
	}

    #endregion
}
