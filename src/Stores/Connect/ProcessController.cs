/*
 * Moves a study session through its screens. StartInitial picks the start-screen mode from the
 * process type, OnStartViewNext sends the user into study or exams, and the Finished and ForceQuit
 * handlers decide where to go when a stage ends. Every handler is static and reaches the live
 * session through ProcessView.I, whose model holds the parameters and the missed-word list. The
 * model's bIsRetry becomes true after the first pass and switches later entries to retry
 * behaviour.
 */
using Belvovo;
using Stores;
using UnityEngine;

namespace Stores.Connect
{
    [RequireComponent(typeof(ProcessView))]
    public class ProcessController : MonoBehaviour
    {
        [HideInInspector]
        public ProcessView cView;
        public ProcessModel cModel;
        
        // - Public Methods -
        public static void StartInitial() 
        {
            // Every type leads to StartView, and only the "start_view_modes" value differs. For
            // ShortTerm and LongTerm, that value is the word start when CurCategory is Standard
            // and the idiom start for any other category.
            ViewTypes targetView = ViewTypes.None;
            ObjectMap parameters = new ObjectMap();

            switch (ProcessView.I.cModel.ProcessType) 
            {
                case ProcessTypes.Normal:
                    targetView = ViewTypes.StartView;
                    parameters.SetValue("start_view_modes", StartView.NextModes.NormalStart);
                    break;

                case ProcessTypes.ShortTerm:
                    targetView = ViewTypes.StartView;
                    parameters.SetValue("start_view_modes", ProcessModel.I.CurCategory == Categories.Standard ? StartView.NextModes.ShortTermWordStart : StartView.NextModes.ShortTermIdiomStart);
                    break;

                case ProcessTypes.LongTerm:
                    targetView = ViewTypes.StartView;
                    parameters.SetValue("start_view_modes", ProcessModel.I.CurCategory == Categories.Standard ? StartView.NextModes.LongTermWordStart : StartView.NextModes.LongTermIdiomStart);
                    break;

                case ProcessTypes.RandomExam:
                    targetView = ViewTypes.StartView;
                    parameters.SetValue("start_view_modes", StartView.NextModes.RandomExamStart);
                    break;
               
                case ProcessTypes.WritingPractice:
                    targetView = ViewTypes.StartView;
                    parameters.SetValue("start_view_modes", StartView.NextModes.WritingPracticeStart);
                    break;
            }
            // 시작화면으로 전환
            AppController.TransitionView(ViewTypes.StartView, false, parameters);
        }

        /// <summary>
        /// Lets ProcessModel.SetupOnStartFlags choose the next view and its flags. It then marks
        /// the session as a retry, so later calls take the retry branches for ShortTerm and
        /// LongTerm.
        /// </summary>
        public static void OnStartViewNext() 
        {
            ViewTypes targetView = ViewTypes.None;
            ObjectMap parameters = new ObjectMap();

            // targetView is passed by ref because SetupOnStartFlags sets the view as well as the
            // flags.
            ProcessModel.I.SetupOnStartFlags(parameters, ref targetView);

            // First retry completed, 첫 진행 완료 이후 부터는 재시도(틀린문제 재진행등)
            I.cModel.bIsRetry = true;

            AppController.TransitionView(targetView, false, parameters);
        }

        public static void OnStudyProcessFinished() 
        {
            // 카드게임시작화면으로 전환
            AppController.TransitionView(ViewTypes.CardGameView, false, null);
        }
        
        /// <summary>
        /// Runs after the card game and goes to the exam container with flags from
        /// SetupOnGameEndFlags. It adds the Retry start mode when the session is already marked as
        /// a retry.
        /// </summary>
        public static void OnGameProcessFinished() 
        {
            // 테스트 진행화면으로 전환
            ViewTypes targetView = ViewTypes.ExamContainerView;
            ObjectMap parameters = new ObjectMap();

            ProcessModel.I.SetupOnGameEndFlags(parameters);

            // 다시 시작화면으로 다시 진입했을때
            if (I.cModel.bIsRetry) 
            {
                parameters.SetValue("start_view_modes", StartView.NextModes.Retry);
            }

            // First retry completed, 첫 진행 완료 이후 부터는 재시도(틀린문제 재진행등)
            I.cModel.bIsRetry = true;

            AppController.TransitionView(targetView, false, parameters);
        }

        /// <summary>
        /// Ends an exam. With no missed words, a study stage is marked complete and the user
        /// returns to StudySubjectView; otherwise StartView reopens in Retry mode. RandomExam and
        /// WritingPractice return to MainView whatever the misses.
        /// </summary>
        public static void OnExamProcessFinished()
        {
            // 프로세스가 완료 되었을 때
            ViewTypes targetView = ViewTypes.None;
            ObjectMap parameters = new ObjectMap();
            bool bHide = false;
            // LinkParameters fills lcMissedWords with every word at the start, so a stage counts
            // as all correct only once that list has been emptied.
            bool bAllCorrect = !I.cModel.HasMiss;

            // 틀린 단어가 없으면 목표 단계를 진행, 하나라도 틀렸다면 리셋
            switch (ProcessView.I.cModel.ProcessType)
            {
                case ProcessTypes.Normal:
                case ProcessTypes.ShortTerm:
                case ProcessTypes.LongTerm:
                    if (bAllCorrect) 
                    {
                        targetView = ViewTypes.StudySubjectView;
                        // The parameters this session started with are merged in for
                        // StudySubjectView.
                        parameters.Combine(I.cModel.cPrevParameters);

                        bHide = true;

                        // Normal, 과
                        if (ProcessView.I.cModel.ProcessType == ProcessTypes.Normal && I.cModel.CurSubject != null) 
                        {
                            Debug.Log("I.cModel.CurSubject : " + I.cModel.CurSubject.szSubject);
                            PDSubjects.SetSubjectComplete(I.cModel.CurSubject);
                        }
                        // ShortTerm || LongTerm, 단계
                        if (ProcessView.I.cModel.ProcessType == ProcessTypes.ShortTerm || ProcessView.I.cModel.ProcessType == ProcessTypes.LongTerm)
                        {
                            if (I.cModel.CurTerm != null)
                            {
                                Debug.Log("I.cModel.CurTerm : " + I.cModel.CurTerm.ToString());
                                PDTerms.SetTermComplete(I.cModel.CurTerm);
                            }
                        }

                        // restart is false after a clean pass and set true below when the stage
                        // must be retried.
                        AppController.restart = false;
                    }
                    else 
                    {
                        targetView = ViewTypes.StartView;
                        parameters.SetValue("start_view_modes", StartView.NextModes.Retry);

                        AppController.restart = true;
                    }
                    break;

                case ProcessTypes.RandomExam:
                case ProcessTypes.WritingPractice:
                    targetView = ViewTypes.MainView;
                    bHide = true;
                    break;
            }

            // bHide picks the TransitionView overload that receives ProcessView.I. It is set for a
            // passed study stage and for the two exam types, while a retry uses the overload
            // without it.
            if (bHide)
            {
                AppController.TransitionView(ProcessView.I, targetView, true, parameters);
            }
            else
            {
                AppController.TransitionView(targetView, true, parameters);
            }
        }

        /// <summary>
        /// Sends Normal, ShortTerm and LongTerm to StudySubjectView, RandomExam to
        /// QCountSelectorView and WritingPractice to SubjectSelectorView. Each gets the session's
        /// starting parameters, and each goes through the overload that receives ProcessView.I.
        /// </summary>
        public static void OnForceQuit()
        {
            ViewTypes targetView = ViewTypes.None;
            ObjectMap parameters = new ObjectMap();

            switch (ProcessView.I.cModel.ProcessType)
            {
                case ProcessTypes.Normal:
                case ProcessTypes.ShortTerm:
                case ProcessTypes.LongTerm:
                    targetView = ViewTypes.StudySubjectView;
                    parameters.Combine(I.cModel.cPrevParameters);
                    break;

                case ProcessTypes.RandomExam:
                    targetView = ViewTypes.QCountSelectorView;
                    parameters.Combine(I.cModel.cPrevParameters);
                    break;

                case ProcessTypes.WritingPractice:
                    targetView = ViewTypes.SubjectSelectorView;
                    parameters.Combine(I.cModel.cPrevParameters);
                    break;
            }
            AppController.TransitionView(ProcessView.I, targetView, true, parameters);
        }

        // - Private Methods -
        public static ProcessController I { get { return ProcessView.I.cController; } }
        /// <summary>
        /// Called from ProcessView.Awake, so the static handlers can reach the model through I.
        /// </summary>
        public void LinkGroup(ProcessView view, ProcessModel model) 
        { 
            cView = view; 
            cModel = model; 
        }
    }
}
