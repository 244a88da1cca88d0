/*
 * Runs the app's startup and persistence, and switches between screens. Awake sets the static
 * instance, reads network reachability, prepares the folders, fills the initializer and destroyer
 * maps keyed by view type, then opens the splash view. Every transition and overlay method shows
 * the Blocker, builds the target through its initializer, and runs the outgoing view's destroyer.
 * The destroyer's result goes to any one-shot callback registered under that view's ID. The
 * outgoing GameObject is destroyed and the Blocker closed only when the animation's completion
 * action runs. The remaining static methods read and write rows of Voca1StudyList through the
 * shared db component, mostly using the row picked by testNum.
 */
using UnityEngine;
using System;
using Mono.Data;
using System.Collections.Generic;
using Stores.Connect;

public class AppController : MonoBehaviour
{
      /// <summary>
      /// Set in Awake. Every static view method reads its maps through this, so none of them can be
      /// called before Awake has run.
      /// </summary>
      private static AppController I;

      public static bool firstStart = true;
      public static string dbName = "VOCA_TEST.db";

      private Dictionary<ViewTypes, DG_ViewInitializer> dictViewInit;
      private Dictionary<ViewTypes, DG_ViewDestroyer> dictViewDestroy;
      private Dictionary<int, DG_ViewCallback> dictViewCallback;

      /// <summary>
      /// Post-increment: the first read returns 0, the next returns 1, and so on. Each read uses up
      /// one ID, so read it once per view.
      /// </summary>
      public static int NextViewID
      {
            get
            {
                  return _NextViewID++;
            }
      }

      /// <summary>
      /// Read and written only through SetAct and GetAct in this class.
      /// </summary>
      public static string act;
      public static bool restart;
      public static bool isPopUp;

      /// <summary>
      /// Taken from the same GameObject in Awake. Every Save and Load method below goes through it.
      /// </summary>
      public static dbAccess db;

      /// <summary>
      /// SaveStudyTime measures the session from this value, so it must be set before that method
      /// is called.
      /// </summary>
      public static DateTime startTime;
      public static DateTime endTime;
      /// <summary>
      /// Value of the No column that selects the Voca1StudyList row changed by SaveStudyTime,
      /// SaveStudyCount, SaveStudyDate, SavePassed, SaveTestScore, SaveStudyWordCount,
      /// SaveCorrectWordCount, SaveCorrectWordList and SaveTestResult.
      /// </summary>
      public static int testNum;
      /// <summary>
      /// Set once in Awake from the reachability check. Nothing in this class updates it later.
      /// </summary>
      public static bool isNetConnect;
      public static bool isDatalink;
      public static int content_num;

      public static bool isReset;

      void Start()
      {
            // Unity calls this after Awake, so the view maps and the splash view already exist
            // here.
            isDatalink = PlayerData.SettingsDataLink;
            // The session a log-in with lectures stored is taken up again at start.
            PDLogin.sess_id = PlayerPrefs.GetString("sess_id", PDLogin.sess_id);
      }


      void Awake()
      {
            // Must run before any view is created, because the data methods read db statically.
            db = GetComponent<dbAccess>();

            // Compares the enum's name as text. Any state other than NotReachable counts as
            // connected.
            if (Application.internetReachability.ToString() == "NotReachable")
            {
                  isNetConnect = false;
            }
            else
            {
                  isNetConnect = true;
            }

            // Must be assigned before SetupViewEvents and CreateView below, because CreateView
            // looks up its initializer through I.
            I = this;

            PlayerData.SetLastTime();

            Belvovo.Netko.Initialize();

            Application.runInBackground = true;
            Application.targetFrameRate = 60;

            ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
            ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;

            Belvovo.Resolutions.Initialize(true, desiredWidth: 800f, screenRatio: 0.625f);
            VocaAudio.Initialize();

            Belvovo.Netko.RemoveNetworkCache();

            // Each folder is created only if it is missing. Directory.CreateDirectory also creates
            // any missing parent folders.
            if (!System.IO.Directory.Exists(AppPath.BasePath()))
            {
                  System.IO.Directory.CreateDirectory(AppPath.BasePath());
            }

            if (!System.IO.Directory.Exists(AppPath.AudioBasePath()))
            {
                  System.IO.Directory.CreateDirectory(AppPath.AudioBasePath());
            }

            if (!System.IO.Directory.Exists(AppPath.ImageBasePath()))
            {
                  System.IO.Directory.CreateDirectory(AppPath.ImageBasePath());
            }

            if (!System.IO.Directory.Exists(AppPath.TextBasePath()))
            {
                  System.IO.Directory.CreateDirectory(AppPath.TextBasePath());
            }

            if (!System.IO.Directory.Exists(AppPath.TempPath()))
            {
                  System.IO.Directory.CreateDirectory(AppPath.TempPath());
            }

            // Both view maps and the callback map must exist before the splash view is created,
            // because CreateView indexes dictViewInit directly.
            SetupViewEvents();

            dictViewCallback = new Dictionary<int, DG_ViewCallback>();

            // 스플래쉬 뷰로 시작
            CreateView(ViewTypes.SplashView, null);
      }

      void OnApplicationFocus(bool hasFocus)
      {
            // Focus loss and pause can both fire for one trip to the background, so SavePlayerData
            // may run twice in a row.
            if (!hasFocus)
            {
                  SavePlayerData();
            }
      }

      void OnApplicationPause(bool paused)
      {
            if (paused)
            {
                  SavePlayerData();
            }
      }

      void OnApplicationQuit()
      {
            SavePlayerData();
      }

      void OnDestroy()
      {
            // Besides saving, this clears the temp folder that Awake created.
            SavePlayerData();
            AppPath.FlushTempDirectory();
      }

      private void SavePlayerData()
      {
            // Skips saving until PlayerData reports it is initialized. When it does save, it
            // stamps the last time first so the stored time matches the save.
            if (PlayerData.IsInitialized)
            {
                  PlayerData.SetLastTime();
                  PlayerData.Save();
            }
      }

  
      /// <summary>
      /// Replaces view from with a new view of type to. Both types must be registered, because the
      /// outgoing view's destroyer and the incoming view's initializer are both needed. On success
      /// it returns the new view; otherwise it logs a warning and returns null.
      /// </summary>
      public static BaseView TransitionView(BaseView from, ViewTypes to, bool reverse = false, Belvovo.ObjectMap parameters = null)
      {
            Blocker.Show();

            if (I.dictViewDestroy.ContainsKey(from.GetViewType()) && I.dictViewInit.ContainsKey(to))
            {
                  GameObject destObj = from.gameObject;

                  // Runs the destroyer and any callback now. The GameObject itself stays alive so
                  // it can animate out.
                  Belvovo.ObjectMap destroyParameters = DestroyView(from);

                  // Merging rule: if both maps exist, the destroyer's entries are combined into
                  // the caller's map. If only the destroyer gave one, that map is used. If only
                  // the caller gave one, it is kept as it is.
                  if (parameters != null && destroyParameters != null)
                  {
                        parameters.Combine(destroyParameters);
                  }
                  else if (parameters == null)
                  {
                        parameters = destroyParameters;
                  }
                  
                  BaseView newView = CreateView(to, parameters);


                  // destObj was captured before DestroyView, so the completion action still knows
                  // which old object to destroy. The Blocker closes only when the animation has
                  // finished.
                  TransitionAni.Create(destObj, newView.gameObject, reverse, () =>
                  {
                        Destroy(destObj);
                        Blocker.Close();
                  });

                  return newView;
            }
            else
            {
                  Debug.LogWarning("AppController.TransitionView - Transitioned to nothing?");
            }

            return null;
      }

      /// <summary>
      /// Variant with no outgoing view: the new view animates in over whatever is on screen, and no
      /// destroyer or callback runs.
      /// </summary>
      public static BaseView TransitionView(ViewTypes to, bool reverse = false, Belvovo.ObjectMap parameters = null)
      {
            Blocker.Show();

            if (I.dictViewInit.ContainsKey(to))
            {
                  // 새로운 뷰 먼저 생성
                  BaseView newView = CreateView(to, parameters);
                  // 트랜지션으로 뷰간 이동..
                  TransitionAni.Create(null, newView.gameObject, reverse, () =>
                  {
                        Blocker.Close();
                  });

                  return newView;
            }
            else
            {
                  Debug.LogWarning("AppController.TransitionView(2) - Transitioned to nothing?");
            }

            return null;
      }

      /// <summary>
      /// Destroyer and callback run at once, and their result is returned to the caller right away.
      /// The GameObject is destroyed only after the exit animation completes.
      /// </summary>
      public static Belvovo.ObjectMap TransitionHide(BaseView view, bool reverse = false)
      {
            Blocker.Show();
            
            GameObject destObj = view.gameObject;
            Belvovo.ObjectMap destroyParameters = DestroyView(view);
            
            TransitionAni.Create(view.gameObject, null, reverse, () =>
            {
                  Destroy(destObj);
                  Blocker.Close();
            });

            return destroyParameters;
      }

      public static void TransitionToMain()
      {
            // Passing true includes inactive children, so hidden views are closed as well.
            BaseView[] views = Root.Object.GetComponentsInChildren<BaseView>(true);
            bool mainFound = false;
            // Walks the array from its end back to its start. The top menu is left untouched, the
            // main view is only noted, and every other BaseView is hidden with the reverse
            // animation.
            for (int i = views.Length - 1; i >= 0; i--)
            {
                if(views[i] == TopMenuView.I)
                {
                    continue;
                }
                else if(views[i] == MainView.I)
                {
                    mainFound = true;
                }
                else
                {
                    TransitionHide(views[i], true);
                }
            }

            // If no main view was among the children, a fresh one is brought in with the reverse
            // animation and no parameters.
            if (!mainFound)
            {
                TransitionView(ViewTypes.MainView, true, null);
            }
      }

      /// <summary>
      /// Same as the one-argument TransitionView, but uses OverlayAni, which takes no reverse flag.
      /// The view underneath is kept.
      /// </summary>
      public static BaseView OverlayView(ViewTypes to, Belvovo.ObjectMap parameters = null)
      {
            Blocker.Show();

            if (I.dictViewInit.ContainsKey(to))
            {
                  // 새로운 뷰 먼저 생성
                  BaseView newView = CreateView(to, parameters);
                  // 오버레이으로뷰 띄우기..
                  OverlayAni.Create(null, newView.gameObject, () =>
                  {
                        Blocker.Close();
                  });

                  return newView;
            }
            else
            {
                  Debug.LogWarning("AppController.OverlayView - Transitioned to nothing?");
            }

            return null;
      }

      /// <summary>
      /// Counterpart to OverlayView. It runs the destroyer now, returns its parameters, and
      /// destroys the GameObject once the overlay's exit animation ends.
      /// </summary>
      public static Belvovo.ObjectMap OverlayHide(BaseView view)
      {
            Blocker.Show();

            GameObject destObj = view.gameObject;
            Belvovo.ObjectMap destroyParameters = DestroyView(view);

            OverlayAni.Create(view.gameObject, null, () =>
            {
                  Destroy(destObj);
                  Blocker.Close();
            });

            return destroyParameters;
      }


      public static Belvovo.ObjectMap DestroyView(BaseView view)
      {
            // Indexes the map directly, so a view type without a destroyer throws
            // KeyNotFoundException here. The transition methods check first; this method and
            // TransitionHide do not.
            Belvovo.ObjectMap destroyParameters = I.dictViewDestroy[view.GetViewType()]();

            // Passes the destroyer's result to the callback registered for this view's ID, if one
            // exists. That callback is then removed.
            DoCallback(view.iViewID, destroyParameters);

            // 메모리정리
            Resources.UnloadUnusedAssets();

            return destroyParameters;
      }

      /// <summary>
      /// Throws KeyNotFoundException for a type that has no initializer. The views pass it the
      /// parameters map, which may be null.
      /// </summary>
      public static BaseView CreateView(ViewTypes viewType, Belvovo.ObjectMap parameters)
      {
            return I.dictViewInit[viewType](parameters);
      }

      public static void RegisterCallback(BaseView view, DG_ViewCallback callback)
      {
            RegisterCallback(view.iViewID, callback);
      }

      /// <summary>
      /// Only one callback is kept per view ID. Registering again replaces the earlier one.
      /// </summary>
      public static void RegisterCallback(int viewID, DG_ViewCallback callback)
      {
            if (I.dictViewCallback.ContainsKey(viewID))
            {
                  I.dictViewCallback[viewID] = callback;
            }
            else
            {
                  I.dictViewCallback.Add(viewID, callback);
            }
      }

      public static void DoCallback(BaseView view, Belvovo.ObjectMap parameters)
      {
            DoCallback(view.iViewID, parameters);
      }

      /// <summary>
      /// One-shot: the callback is removed after it is invoked, so a second DoCallback for the same
      /// ID does nothing. The BaseView it returns is ignored.
      /// </summary>
      public static void DoCallback(int viewID, Belvovo.ObjectMap parameters)
      {
            if (I.dictViewCallback.ContainsKey(viewID))
            {
                  I.dictViewCallback[viewID](parameters);
                  I.dictViewCallback.Remove(viewID);
            }
      }

      /// <summary>
      /// Dictionary.Add throws ArgumentException on a duplicate key, so each view type can be
      /// listed once per map. A type must appear in both maps to be both opened and left through
      /// TransitionView.
      /// </summary>
      private void SetupViewEvents()
      {
            dictViewInit = new Dictionary<ViewTypes, DG_ViewInitializer>();
            dictViewInit.Add(ViewTypes.SplashView, SplashView.Initializer);
            dictViewInit.Add(ViewTypes.MainView, MainView.Initializer);
            dictViewInit.Add(ViewTypes.SearchView, SearchView.Initializer);
            dictViewInit.Add(ViewTypes.StudySubjectView, StudySubjectView.Initializer);
            dictViewInit.Add(ViewTypes.GradeSelectorView, GradeSelectorView.Initializer);
            dictViewInit.Add(ViewTypes.SubjectSelectorView, SubjectSelectorView.Initializer);
            dictViewInit.Add(ViewTypes.QCountSelectorView, QCountSelectorView.Initializer);
            dictViewInit.Add(ViewTypes.WordRangeSelectorView, WordRangeSelectorView.Initializer);
            dictViewInit.Add(ViewTypes.ProcessView, ProcessView.Initializer);
            dictViewInit.Add(ViewTypes.StartView, StartView.Initializer);
            dictViewInit.Add(ViewTypes.StudyContainerView, StudyContainerView.Initializer);
            dictViewInit.Add(ViewTypes.StudyTypeAView, StudyTypeAView.Initializer);
            dictViewInit.Add(ViewTypes.StudyTypeBView, StudyTypeBView.Initializer);
            dictViewInit.Add(ViewTypes.StudyTypeCView, StudyTypeCView.Initializer);
            dictViewInit.Add(ViewTypes.StudyTypeDView, StudyTypeDView.Initializer);
            dictViewInit.Add(ViewTypes.CardGameView, CardGameView.Initializer);
            dictViewInit.Add(ViewTypes.ExamContainerView, ExamContainerView.Initializer);
            dictViewInit.Add(ViewTypes.ExamTypeAView, ExamTypeAView.Initializer);
            dictViewInit.Add(ViewTypes.ExamTypeBView, ExamTypeBView.Initializer);
            dictViewInit.Add(ViewTypes.ExamTypeCView, ExamTypeCView.Initializer);
            dictViewInit.Add(ViewTypes.ExamTypeDView, ExamTypeDView.Initializer);
            dictViewInit.Add(ViewTypes.ExamTypeEView, ExamTypeEView.Initializer);            
            dictViewInit.Add(ViewTypes.ExamSentenceView, ExamSentenceView.Initializer);
            dictViewInit.Add(ViewTypes.ExamResultView, ExamResultView.Initializer);            
            dictViewInit.Add(ViewTypes.MyPageView, MyPageView.Initializer);
            dictViewInit.Add(ViewTypes.WordsListView, WordsListView.Initializer);
            dictViewInit.Add(ViewTypes.WordAudioView, WordAudioView.Initializer);
            dictViewInit.Add(ViewTypes.SettingsView, SettingsView.Initializer);
            dictViewInit.Add(ViewTypes.MoreAppsView, MoreAppsView.Initializer);
            dictViewInit.Add(ViewTypes.MissedWordView, MissedWordView.Initializer);
            dictViewInit.Add(ViewTypes.MissedSentenceView, MissedSentenceView.Initializer);
            dictViewInit.Add(ViewTypes.TopMenuView, TopMenuView.Initializer);
            dictViewInit.Add(ViewTypes.SideMenuView, SideMenuView.Initializer);
            dictViewInit.Add(ViewTypes.GameDialogView, GameDialogView.Initializer);
            dictViewInit.Add(ViewTypes.LoginPopUpView, LoginPopUpView.Initializer);
            dictViewInit.Add(ViewTypes.BadgeCollectionView, BadgeCollectionView.Initializer);
            dictViewInit.Add(ViewTypes.NoticeView, NoticeView.Initializer );
            dictViewInit.Add(ViewTypes.FAQView, FAQView.Initializer);
            dictViewInit.Add(ViewTypes.MoreAppsPopUp, MoreAppsPopUpView.Initializer);
            dictViewInit.Add(ViewTypes.StudyGuideView, StudyGuideView.Initializer);
            dictViewInit.Add(ViewTypes.MyPageSubView, MyPageSubView.Initializer);
            dictViewInit.Add(ViewTypes.NoticeListView, NoticeListView.Initializer);
            dictViewInit.Add(ViewTypes.NoticePopUpView, NoticePopUpView.Initializer);
            
            dictViewDestroy = new Dictionary<ViewTypes, DG_ViewDestroyer>();
            dictViewDestroy.Add(ViewTypes.SplashView, SplashView.Destroyer);
            dictViewDestroy.Add(ViewTypes.MainView, MainView.Destroyer);
            dictViewDestroy.Add(ViewTypes.SearchView, SearchView.Destroyer);
            dictViewDestroy.Add(ViewTypes.StudySubjectView, StudySubjectView.Destroyer);
            dictViewDestroy.Add(ViewTypes.GradeSelectorView, GradeSelectorView.Destroyer);
            dictViewDestroy.Add(ViewTypes.SubjectSelectorView, SubjectSelectorView.Destroyer);            
            dictViewDestroy.Add(ViewTypes.QCountSelectorView, QCountSelectorView.Destroyer);
            dictViewDestroy.Add(ViewTypes.WordRangeSelectorView, WordRangeSelectorView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ProcessView, ProcessView.Destroyer);
            dictViewDestroy.Add(ViewTypes.StartView, StartView.Destroyer);
            dictViewDestroy.Add(ViewTypes.StudyContainerView, StudyContainerView.Destroyer);
            dictViewDestroy.Add(ViewTypes.StudyTypeAView, StudyTypeAView.Destroyer);
            dictViewDestroy.Add(ViewTypes.StudyTypeBView, StudyTypeBView.Destroyer);
            dictViewDestroy.Add(ViewTypes.StudyTypeCView, StudyTypeCView.Destroyer);
            dictViewDestroy.Add(ViewTypes.StudyTypeDView, StudyTypeDView.Destroyer);
            dictViewDestroy.Add(ViewTypes.CardGameView, CardGameView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ExamContainerView, ExamContainerView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ExamTypeAView, ExamTypeAView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ExamTypeBView, ExamTypeBView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ExamTypeCView, ExamTypeCView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ExamTypeDView, ExamTypeDView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ExamTypeEView, ExamTypeEView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ExamSentenceView, ExamSentenceView.Destroyer);
            dictViewDestroy.Add(ViewTypes.ExamResultView, ExamResultView.Destroyer);
            dictViewDestroy.Add(ViewTypes.MyPageView, MyPageView.Destroyer);
            dictViewDestroy.Add(ViewTypes.WordsListView, WordsListView.Destroyer);
            dictViewDestroy.Add(ViewTypes.WordAudioView, WordAudioView.Destroyer);
            dictViewDestroy.Add(ViewTypes.SettingsView, SettingsView.Destroyer);
            dictViewDestroy.Add(ViewTypes.MoreAppsView, MoreAppsView.Destroyer);
            dictViewDestroy.Add(ViewTypes.MissedWordView, MissedWordView.Destroyer);
            dictViewDestroy.Add(ViewTypes.MissedSentenceView, MissedSentenceView.Destroyer);
            dictViewDestroy.Add(ViewTypes.TopMenuView, TopMenuView.Destroyer);
            dictViewDestroy.Add(ViewTypes.SideMenuView, SideMenuView.Destroyer);
            dictViewDestroy.Add(ViewTypes.GameDialogView, GameDialogView.Destroyer);
            dictViewDestroy.Add(ViewTypes.LoginPopUpView, LoginPopUpView.Destroyer);
            dictViewDestroy.Add(ViewTypes.BadgeCollectionView, BadgeCollectionView.Destroyer);
            dictViewDestroy.Add(ViewTypes.NoticeView, NoticeView.Destroyer);
            dictViewDestroy.Add(ViewTypes.FAQView, FAQView.Destroyer);
            dictViewDestroy.Add(ViewTypes.MoreAppsPopUp, MoreAppsPopUpView.Destroyer);
            dictViewDestroy.Add(ViewTypes.StudyGuideView, StudyGuideView.Destroyer);
            dictViewDestroy.Add(ViewTypes.MyPageSubView, MyPageSubView.Destroyer);
            dictViewDestroy.Add(ViewTypes.NoticeListView, NoticeListView.Destroyer);
            dictViewDestroy.Add(ViewTypes.NoticePopUpView, NoticePopUpView.Destroyer);
      }

      public static void SetAct(string s)
      {
            act = s;
      }

      public static string GetAct()
      {
            return act;
      }

      // SQL 문자열 리터럴로 감싸기 (작은따옴표 이스케이프)
      private static string SqlQuote(string value)
      {
            // Null becomes an empty literal, and each single quote is doubled. For example,
            // O'Brien becomes 'O''Brien'.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
      }

      // 이번 학습 시간 + 해당 교재 attend_time 시간
      public static void SaveStudyTime()
      {
            print("SaveStudyTime");

            endTime = DateTime.Now;

            Debug.Log(endTime);
            Debug.Log(startTime);
            // Turns whole days, hours, minutes and seconds into seconds and drops milliseconds.
            // Example: 1 day 2 h 3 min 4 s gives 86400 + 7200 + 180 + 4 = 93784.
            TimeSpan span = endTime - startTime;

            int tmp = span.Days * 86400 + span.Hours * 3600 + span.Minutes * 60 + span.Seconds;
            Debug.Log(tmp);

            // Reads the stored total for the testNum row, adds this session, and writes the sum
            // back. int.Parse throws if the stored value is not an integer.
            string[] prevTime = db.SingleSelectWhere("Voca1StudyList", "attend_time", "No", "=", testNum.ToString());
            tmp += int.Parse(prevTime[0]);

            db.UpdateIntoWhere("Voca1StudyList", "attend_time", tmp.ToString(), "No", "=", testNum.ToString());
      }

      public static void SaveStudyCount()
      {
            print("SaveStudyCount");

            string[] numStudy;
            int tmp = 0;
            // Read-modify-write: the stored attendance count goes up by one. For example, 4
            // becomes 5.
            numStudy = db.SingleSelectWhere("Voca1StudyList", "attend_cnt", "No", "=", testNum.ToString());
            tmp = int.Parse(numStudy[0]) + 1;
            db.UpdateIntoWhere("Voca1StudyList", "attend_cnt", tmp.ToString(), "No", "=", testNum.ToString());
      }

      public static void SaveStudyDate()
      {
            print("SaveStudyDate");

            string[] first_day;
            // Dates are stored as yyyy-MM-dd text wrapped in single quotes.
            string SaveDate = DateTime.Now.ToString("yyyy-MM-dd");

            first_day = db.SingleSelectWhere("Voca1StudyList", "attend_first_date", "No", "=", testNum.ToString());

            // The first date is written only when the stored value is unset, meaning the text
            // null, 0000-00-00 or an actual null. The last date below is overwritten on every
            // call.
            if (first_day[0] == "null" || first_day[0] == "0000-00-00" || first_day[0] == null)
            {
                  db.UpdateIntoWhere("Voca1StudyList", "attend_first_date", "'" + SaveDate + "'", "No", "=", testNum.ToString());
            }
            db.UpdateIntoWhere("Voca1StudyList", "attend_last_date", "'" + SaveDate + "'", "No", "=", testNum.ToString());
      }

      public static void SavePassed()
      {
            print("SavePassed");
            string PassDate = DateTime.Now.ToString("yyyy-MM-dd");

            // Marks the row passed with 'Y' and records today's date in the same yyyy-MM-dd form
            // as SaveStudyDate.
            db.UpdateIntoWhere("Voca1StudyList", "is_passed", "'Y'", "No", "=", testNum.ToString());
            db.UpdateIntoWhere("Voca1StudyList", "pass_date", "'" + PassDate + "'", "No", "=", testNum.ToString());
      }

      public static void SaveTestScore(int _score)
      {
            print("SaveTestScore");

            // Overwrites the stored score for the testNum row. Earlier scores are not kept.
            db.UpdateIntoWhere("Voca1StudyList", "score", _score.ToString(), "No", "=", testNum.ToString());
      }

      public static void SaveMissedWordFromSubject(string s , string _subject)
      {
            string[] str = db.SetQueryString("select incorrect_word_list from Voca1StudyList where subject_name = " + SqlQuote(_subject)).Split(',');

            // Unlike the methods above, this one picks its row by subject name. The whole
            // incorrect_word_list is replaced by s.
            db.UpdateIntoWhere("Voca1StudyList", "incorrect_word_list", SqlQuote(s), "subject_name", "=", SqlQuote(_subject));
      }

      public static void SaveStudyWordCountFromSubject(int _count , string _subject)
      {
            print("SaveStudyWordCountFromSubject");
            print(_count);
            print(_subject);
            string temp = db.SingleSelectWhere("Voca1StudyList", "study_word_cnt", "subject_name", "=", SqlQuote(_subject))[0];
            print(temp);

            // Writes the count only when the stored value reads as unset, in one of the three
            // forms checked. An existing count is never overwritten here.
            if(temp == "Mono.Data.SqliteClient.SqliteDataReader" || temp == "null" || temp == null)
            {
                  db.UpdateIntoWhere("Voca1StudyList", "study_word_cnt", _count.ToString(), "subject_name", "=", SqlQuote(_subject));
            }
      }
      public static void SaveFavWordListFromSubject(List<string> _word, string _subject)
      {
            Debug.Log("SaveFavWordListFromSubject");
            Debug.Log(_subject);
            string str = string.Empty;

            // Joins the words with commas and escapes each word's quotes. Example: ["a", "it's"]
            // becomes 'a,it''s'. An empty list stores ''. A null list throws.
            for(int i = 0; i< _word.Count; i++)
            {
                  if(i == 0)
                  {
                        str = _word[i].Replace("'", "''");
                  }
                  else
                  {
                        str = str + "," + _word[i].Replace("'", "''");
                  }
            }
            str = "'" + str + "'";
            db.UpdateIntoWhere("Voca1StudyList", "vocabulary_word_list", str, "subject_name", "=", SqlQuote(_subject));
      }


      /// <summary>
      /// Writes the count and the list as two separate updates to the subject's row.
      /// </summary>
      public static void SaveCorrectWordFromSubject(int _count, string s , string _subject)
      {
            print("SaveCorrectWordFromSubject");
            db.UpdateIntoWhere("Voca1StudyList", "correct_word_cnt", _count.ToString(), "subject_name", "=", SqlQuote(_subject));
            db.UpdateIntoWhere("Voca1StudyList", "correct_word_list", SqlQuote(s), "subject_name", "=", SqlQuote(_subject));
      }

      /// <summary>
      /// Unlike SaveStudyWordCountFromSubject, this overwrites the value on every call.
      /// </summary>
      public static void SaveStudyWordCount(int _count)
      {
            print("SaveStudyWordCount");
            db.UpdateIntoWhere("Voca1StudyList", "study_word_cnt", _count.ToString(), "No", "=", testNum.ToString());
      }
      // 맞춘 단어 숫자
      public static void SaveCorrectWordCount(int _count)
      {
            print("SaveCorrectWordCount");
            db.UpdateIntoWhere("Voca1StudyList", "correct_word_cnt", _count.ToString(), "No", "=", testNum.ToString());
      }

      // 맞춘 단어 리스트
      public static void SaveCorrectWordList(string list)
      {
            print("SaveCorrectWordList");

            db.UpdateIntoWhere("Voca1StudyList", "correct_word_list", SqlQuote(list), "No", "=", testNum.ToString());
      }

      public static void SaveTestResult(string s)
      {
            print("SaveTestResult");
            db.UpdateIntoWhere("Voca1StudyList", "test_result", SqlQuote(s), "No", "=", testNum.ToString());
      }

      // login 성공시 로컬 디비에 값 넣어주기
      public static void LoadStudyData(string[] cols , string[] vals , string count)
      {
            db.UpdateIntoSpecific("Voca1StudyList", cols, vals, "No", "=", count);

            string[] str;
            string[] col2 = new string[] { "subject_name", "is_passed" };
            // The subject name and passed flag for this row go to PDSubjects.
            str = db.MultipleSelectWhere("Voca1StudyList", col2, "No", "=", count);            
            PDSubjects.SetSubjectComplete2(str);

            // correct_word_list 맞추고 공부한 숫자 추가
            str = db.SingleSelectWhere("Voca1StudyList", "correct_word_list", "No", "=", count);
            string[] temp;

            // A null column leaves temp null, and that list is skipped. Otherwise the
            // comma-separated text is split into words.
            if (str[0] != null)
            {
                  temp = str[0].Split(',');
            }
            else
            {
                  temp = null;
            }

            if (temp != null)
            {
                  // Correct words go both to the long-term set and to the completed set.
                  PDLongTermWords.AddWord2(temp);
                  PDCompletedWords.AddWord2(temp);
            }

            // incorrect_word_list 틀린 단어 숫자 추가
            str = db.SingleSelectWhere("Voca1StudyList", "incorrect_word_list", "No", "=", count);

            if (str[0] != null)
            {
                  temp = str[0].Split(',');
            }
            else
            {
                  temp = null;
            }

            if (temp != null)
            {
                  // Missed words also count as completed, as the correct ones do above.
                  PDMissedWords.AddWord2(temp);
                  PDCompletedWords.AddWord2(temp);
            }

            // vocabulary_word_list
            str = db.SingleSelectWhere("Voca1StudyList", "vocabulary_word_list", "No", "=", count);

            if (str[0] != null)
            {
                  temp = str[0].Split(',');
            }
            else
            {
                  temp = null;
            }
            
            if (temp != null)
            {
                  // The favourites list is added only to PDFavWords, not to the completed set.
                  PDFavWords.AddWord2(temp);
            }
            Debug.Log("LoadStudyData Finish....................................... ");

      }

      // term 테스트 관련 정보 로드
      public static void LoadTermData()
      {
            List<string> list = new List<string>();
            list = db.SingleSelectWhere2("Voca1StudyList", "is_passed", "subject_name", "=", "'Weekly Review'");
            PDTerms.SetTermComplete2(list);

            list = db.SingleSelectWhere2("Voca1StudyList", "is_passed", "subject_name", "=", "'LongTerm Review'");
            PDTerms.SetTermComplete3(list);

            list = db.SingleSelectWhere2("Voca1StudyList", "is_passed", "subject_name", "=", "'Irregular Verb Test'");
            PDTerms.SetTermComplete4(list);

            list = db.SingleSelectWhere2("Voca1StudyList", "is_passed", "subject_name", "=", "'Phrasal Verb Test'");
            PDTerms.SetTermComplete5(list);
                  
            Debug.Log("LoadTermData Finish....................................... ");
      }


      /// <summary>
      /// Returns the requested columns of the row whose No equals _no, in the order given by cols.
      /// </summary>
      public static string[] UpLoadStudyData(string[] cols , int _no)
      {
            print("UpLoadStudyData");
            return db.MultipleSelectWhere("Voca1StudyList", cols, "No", "=", _no.ToString());
      }

      /// <summary>
      /// Same as UpLoadStudyData, but selects the row by subject name, quoted with SqlQuote.
      /// </summary>
      public static string[] UpLoadStudyData2(string[] cols, string _subject)
      {
            print("UpLoadStudyData");
            return db.MultipleSelectWhere("Voca1StudyList", cols, "subject_name", "=", SqlQuote(_subject));
      }

      public static string LoadStudyTime()
      {
            print("LoadStudyTime");
            // Sums attend_time over all rows, in seconds, and formats the total as hh:mm:ss.
            // Example: 3725 gives 1 h, then 125 % 60 leaves 2 min and 5 s, so "01:02:05". Hours
            // above 99 print with more digits, because the "00" format pads but never cuts.
            int count = db.QuerySum("attend_time", "Voca1StudyList");

            int hour = count / 3600;
            count = count % 3600;
            int min = count / 60;
            count = count % 60;
            int sec = count;

            return hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
      }

      public static void LoadContent(int _num)
      {
            // Only stores the number for other code to read. Nothing is loaded here.
            content_num = _num;
      }

      private static int _NextViewID = 0;

      // Delegates

      public delegate BaseView DG_ViewInitializer(Belvovo.ObjectMap param);
      /// <summary>
      /// Called by DestroyView when a view closes. The map it returns is passed to that view's
      /// callback and handed back to the caller, or merged into the next view's parameters.
      /// </summary>
      public delegate Belvovo.ObjectMap DG_ViewDestroyer();
      /// <summary>
      /// Registered per view ID and run once, with the closing view's destroyer result.
      /// </summary>
      public delegate BaseView DG_ViewCallback(Belvovo.ObjectMap param);
}
