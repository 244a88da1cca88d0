using UnityEngine;
using Stores.Connect;

/// <summary>
/// The view fetches this component with GetComponent in its Awake, so it must sit on the same
/// object.
/// </summary>
[RequireComponent(typeof(ExamContainerView))]
public class ExamContainerController : MonoBehaviour
{
    [HideInInspector]
    public ExamContainerView cView;
    public ExamContainerModel cModel;

    //	첫 화면에 대한 뷰
    public static void OnInitialView()
    {
        //	시험 방식 -1, 문제 번호 순서 -1
        I.cModel.iCurTypeInx = -1;
        // Both indices start at -1 because OnExamWordNext increments the page first and
        // FindNewType steps the type, landing on page 0 and the first enabled type.
        I.cModel.iCurPageInx = -1;
        //	writing 탭에서 문제 수만큼의 배열 생성
        I.cModel.writingOX = new bool[I.cModel.iPageCount];
        // The writing arrays are sized by iPageCount, one slot per question, so LinkParameters
        // must run before this.
        I.cModel.writingCount = new int[I.cModel.iPageCount];
        I.cModel.writingComplete = new bool[I.cModel.iPageCount];
        Debug.Log(I.cModel.writingOX.Length);
        I.cModel.writingCount.Initialize();

        //	문제 출제
        I.OnExamWordNext();
    }

    public static void SetCurrentSubview(BaseView view)
    {
        I.cModel.cCurSubview = view;
    }

    //	문제 넘기기
    public void OnExamWordNext()
    {
        VocaAudio.I.StopAudio();
        //	다음 문제로 넘어감
        cModel.iCurPageInx++;

        //	문제가 끝났으면
        if (cModel.IsLastQuestion)
        {
            //	틀린 단어 리스트 불러오기
            cModel.SetupMissedWordsList();
            //	총 틀린 갯수
            Debug.Log(cModel.iMissedCount);
            // Result mode comes from HasMiss for most process types, but from Score for
            // WritingPractice.
            Debug.Log(ProcessModel.I.HasMiss);
            //	맞힌 단어 저장
            cModel.SetCompletedWords();

            //	틀렸냐에 대한 불리언값
            bool missed;
            // Only a perfect score of 100 counts as no miss.
            if (cModel.Score == 100)
                missed = false;
            else
                missed = true;

            //	결과 화면에 어떤 모드를 보여줄지 결정할 맵
            Belvovo.ObjectMap parameters = new Belvovo.ObjectMap();

            //	진행 방식에 따라 결과 화면 모드 결정
            switch (ProcessModel.I.ProcessType)
            {
                // Result modes: 0/1 writing, 2/3 normal, 4/5 short term, 6/7 long term, 8/9
                // random, 10-13 short and long term under the GradeD theme; the even value means
                // missed.
                case ProcessTypes.WritingPractice:
                    parameters.SetValue("exam_result_modes", missed ? 0 : 1);
                    break;
                case ProcessTypes.Normal:
                    parameters.SetValue("exam_result_modes", ProcessModel.I.HasMiss ? 2 : 3);
                    break;
                case ProcessTypes.ShortTerm:
                    if (Themes.Current == Themes.GradeD)
                        parameters.SetValue("exam_result_modes", ProcessModel.I.HasMiss ? 10 : 11);
                    else
                        parameters.SetValue("exam_result_modes", ProcessModel.I.HasMiss ? 4 : 5);
                    break;
                case ProcessTypes.LongTerm:
                    if (Themes.Current == Themes.GradeD)
                        parameters.SetValue("exam_result_modes", ProcessModel.I.HasMiss ? 12 : 13);
                    else
                        parameters.SetValue("exam_result_modes", ProcessModel.I.HasMiss ? 6 : 7);
                    break;
                case ProcessTypes.RandomExam:
                    parameters.SetValue("exam_result_modes", ProcessModel.I.HasMiss ? 8 : 9);
                    break;
            }

            //	결과 화면으로 전환
            AppController.TransitionHide(cModel.cCurSubview);
            // The result view opens with a null-free parameter map; a process type not listed
            // leaves exam_result_modes unset.
            AppController.TransitionView(cView, ViewTypes.ExamResultView, false, parameters);
        }
        //	아직 문제가 남아있으면
        else
            OnExamTypeFinished(true);
    }

    //	문제 되돌리기
    public void OnExamWordPrev()
    {
        VocaAudio.I.StopAudio();
        ExamSentenceView sentence = cModel.cCurSubview as ExamSentenceView;

        //	만약 스펠링 모드에서 기획에 없지만 코드에 있는 다시 문제로 돌아가기가 되면 다 지우기
        if (sentence != null && ProcessModel.I.ProcessType == ProcessTypes.WritingPractice)
            sentence.cModel.RemoveAllWords();

        //	첫 문제가 아니면 이전 문제로 이동
        if (cModel.iCurPageInx > 0)
        {
            // Going back stops at the first page; the type search then steps backwards.
            cModel.iCurPageInx--;
            OnExamTypeFinished(false);
        }
    }

    //	정답 보기 버튼
    public void OnViewAnswer()
    {
        //	문장형 모드가 아니면
        if (cModel.ExamTypeSentence == false)
            //	작용 없음
            return;

        //	문장 모드
        ExamSentenceView sentence = cModel.cCurSubview as ExamSentenceView;
        //	문장 뷰가 있으면
        if (sentence != null)
        {
            //	현재 단어
            Word word = sentence.cModel.Reference.cWord;
            //	모든 칸이 눌렸으면 문장 완성
            if (sentence.allPress)
            {
                // The sentence is completed only once every blank has been pressed.
                sentence.cModel.CompleteSentence();
            }

            //	Writing 탭으로 들어올 경우를 위해
            if (!cModel.writingComplete[cModel.iCurPageInx])
            {
                //	X 셋팅
                cModel.writingOX[cModel.iCurPageInx] = false;
                // Viewing the answer marks the question as wrong once, and only if no result was
                // recorded yet.
                cModel.writingComplete[cModel.iCurPageInx] = true;
            }
        }
    }


    //	재시도 버튼
    public void OnRedo()
    {
        //	문장형 모드가 아니면
        if (cModel.ExamTypeSentence == false)
            //	작용 없음
            return;

        //	문장형 문제지
        ExamSentenceView sentence = cModel.cCurSubview as ExamSentenceView;
        //	문장 뷰가 있으면
        if (sentence != null)
        {
            //	채웠던 문장 모두 지움
            sentence.cModel.RemoveAllWords();
        }
    }

    /// <summary>
    /// Steps the question type forward or back and opens the matching view; the transition
    /// direction is reversed when moving back.
    /// </summary>
    public void OnExamTypeFinished(bool advance)
    {
        //	다음 시험 유형 찾아오기
        cModel.FindNewType(advance);
        //	진행 상황 표시 갱신
        cView.SetProgress(null);

        //	새로운 뷰
        ViewTypes newView = ViewTypes.None;
        //	새로운 맵
        Belvovo.ObjectMap parameters = new Belvovo.ObjectMap();
        
        //	현재 문제 정보 전달
        parameters.SetValue("exam_types_word", cModel.lcExamCheats[cModel.iCurPageInx]);

        //	어떤 문제 형식인지 판단하고 넘어가기
        switch (cModel.iCurTypeInx)
        {
            // Type indices 0-4 map to A, B, C, D and sentence; 5-7 are the three E questions for
            // an irregular word.
            case 0:
                newView = ViewTypes.ExamTypeAView;
                break;
            case 1:
                newView = ViewTypes.ExamTypeBView;
                break;
            case 2:
                newView = ViewTypes.ExamTypeCView;
                break;
            case 3:
                newView = ViewTypes.ExamTypeDView;
                break;
            case 4:
                newView = ViewTypes.ExamSentenceView;
                break;
            case 5:
            case 6:
            case 7:
                newView = ViewTypes.ExamTypeEView;
                break;
        }
        
        //	현재 서브뷰가 있으면
        if (cModel.cCurSubview != null)
            //	현재 서브뷰에서 전환
            AppController.TransitionView(cModel.cCurSubview, newView, !advance, parameters);
        else
            //	서브뷰 없이 전환
            AppController.TransitionView(newView, !advance, parameters);
    }

    /// <summary>
    /// Static access goes through ExamContainerView.I, so it only works while that view exists.
    /// </summary>
    public static ExamContainerController I
    {
        get { return ExamContainerView.I.cController; }
    }

    public void LinkGroup(ExamContainerView view, ExamContainerModel model)
    {
        cView = view;
        cModel = model;
    }
}
