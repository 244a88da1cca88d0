/*
 * Holds the state of one study session: the starting parameters, the full question list, the
 * missed-word list and the retry flag. LinkParameters must run first, because ProcessType,
 * CurSubject, CurTerm and CurCategory all read the stored parameters. SetupOnStartFlags and
 * SetupOnGameEndFlags turn the process type and category into the flags that choose which study
 * and exam parts run. The static AddMissedWord records a miss for this session and, when asked, in
 * the player's saved word lists.
 */
using System.Collections.Generic;
using Belvovo;
using UnityEngine;
using Stores;

namespace Stores.Connect
{
    public class ProcessModel
    {
        public ProcessView cView;
        public ProcessController cController;
        public ObjectMap cPrevParameters;
        /// <summary>
        /// Starts false, and ProcessController sets it true once the first pass has been routed.
        /// </summary>
        public bool bIsRetry;

        // 외부에서 이번 단계에서 사용할 단어목록의 참조를 가져온다
        // 이 목록엔 감점단어도 포함되며, 이로 인해 MaxQuestionCount, 즉 이번 단계에서 출제할 최대 문제수
        // 는 이번 단계에서 지나가야 할 모든 문제, 즉 중복을 포함한 모든 문제를 의미함
        public List<Word> lcCompleteWords;

        // 이번 단계에서 감점됐거나, 재시도 단계에서 진행되지 않은 단어목록들이 들어감
        public List<Word> lcMissedWords;

        public ProcessModel() 
        { 
            bIsRetry = false; 

            lcMissedWords = new List<Word>(); 
        }
        
        /// <summary>
        /// True while lcMissedWords has any entry, which holds right after LinkParameters for any
        /// non-empty word list.
        /// </summary>
        public bool HasMiss { get { return lcMissedWords.Count > 0; } }
        /// <summary>
        /// Falls back to Normal when the parameters carry no "cur_process_mode" entry.
        /// </summary>
        public ProcessTypes ProcessType { get { return cPrevParameters.GetValue("cur_process_mode", ProcessTypes.Normal); } }
        public Subject CurSubject { get { return cPrevParameters.GetValue<Subject>("cur_process_subject", null); } }
        public Term CurTerm { get { return cPrevParameters.GetValue<Term>("cur_process_term", null); } }
        /// <summary>
        /// Takes the category from the subject first, then from the term, and last from the first
        /// complete word. With neither subject nor term, lcCompleteWords must hold at least one
        /// word.
        /// </summary>
        public Categories CurCategory 
        { 
            get 
            {
                if (CurSubject != null) return CurSubject.emCategory;
                if (CurTerm != null) return CurTerm.emCategory;
                return lcCompleteWords[0].emCategory;
            } 
        }

        /// <summary>
        /// The parameters must carry a "cur_process_words" list, since the loop below reads its
        /// Count.
        /// </summary>
        public void LinkParameters(ObjectMap parameters) 
        { 
            cPrevParameters = parameters;

            lcCompleteWords = parameters.GetValue<List<Word>>("cur_process_words", null);
            
            // 맨 처음 진입시 틀린단어 목록이 비워져 있음, 여기에 단어 리스트를 집어넣어줌
            for (int i = 0; i < lcCompleteWords.Count; i++) 
            {
                // addToPlayerData is false, so seeding the list writes nothing to saved data. A
                // word listed twice is added only once.
                AddMissedWord(lcCompleteWords[i], false);
            }
        }
        
        // - Public Methods -
        public static void AddMissedWord(Word word, bool addToPlayerData = true)
        {
            if (I.lcMissedWords.Contains(word)) return;
           
            I.lcMissedWords.Add(word);
            
            if (addToPlayerData)
            {
                if (word.emCategory == Categories.Standard)
                {
                    PDMissedWords.AddWord(word);

                    if (I.lcCompleteWords.Contains(word)) PDLongTermWords.RemoveWord(word);
                }
                else if (word.emCategory == Categories.Irregular || word.emCategory == Categories.Phrasal)
                {
                    PDSpecialMissWords.AddWord(word);
                }
            }
        }

        /// <summary>
        /// Empties the session's missed list, which makes HasMiss false.
        /// </summary>
        public static void ClearMissedWords() { I.lcMissedWords.Clear(); }

        /// <summary>
        /// Sets targetView and the container flags for the first step of a pass. Normal opens all
        /// four study parts and WritingPractice opens only the sentence exam. ShortTerm and
        /// LongTerm open all four study parts on a retry, and otherwise open an exam chosen by
        /// CurCategory.
        /// </summary>
        public void SetupOnStartFlags(ObjectMap parameters, ref ViewTypes targetView)
        {
            switch (ProcessView.I.cModel.ProcessType)
            {
                // 기본, 과시작, 학습4, 테스트3
                case ProcessTypes.Normal: 
                    targetView = ViewTypes.StudyContainerView;
                    parameters.SetValue("study_container_study_a", true);
                    parameters.SetValue("study_container_study_b", true);
                    parameters.SetValue("study_container_study_c", true);
                    parameters.SetValue("study_container_study_d", true);
                    break;

                // 받아쓰기, 테스트1
                case ProcessTypes.WritingPractice: 
                    targetView = ViewTypes.ExamContainerView;
                    parameters.SetValue("exam_container_exam_sentence", true);
                    break;

                // 무작위, 테스트1 || 테스트 3
                case ProcessTypes.RandomExam:
                    // The flags follow the list's contents: any Irregular word enables exam e, and
                    // any other word enables exams a to d. A list of three Standard words and one
                    // Irregular word enables all five.
                    targetView = ViewTypes.ExamContainerView;
                    
                    // 출제목록에 숙어가 있는가?
                    if (lcCompleteWords.Exists(word => word.emCategory == Categories.Irregular)) parameters.SetValue("exam_container_exam_e", true);

                    // 단어, 숙어가 아닌 문제가 있는가?
                    if (lcCompleteWords.Exists(word => word.emCategory != Categories.Irregular))
                    {
                        parameters.SetValue("exam_container_exam_a", true);
                        parameters.SetValue("exam_container_exam_b", true);
                        parameters.SetValue("exam_container_exam_c", true);
                        parameters.SetValue("exam_container_exam_d", true);
                    }
                    break;

                // 학습단계, 학습2+테스트3 || 테스트3
                case ProcessTypes.ShortTerm:
                    
                    if (bIsRetry)
                    {
                        // 학습 취약단어들에 대한 재진행
                        targetView = ViewTypes.StudyContainerView;
                        parameters.SetValue("study_container_study_a", true);
                        parameters.SetValue("study_container_study_b", true);
                        parameters.SetValue("study_container_study_c", true);
                        parameters.SetValue("study_container_study_d", true);
                    }
                    else
                    {
                        // 테스트가 단어인가?
                        targetView = ViewTypes.ExamContainerView;
                        // Standard enables exams b and c, and Irregular enables exam e. A Phrasal
                        // category sets no exam flag in this branch.
                        if (CurCategory == Categories.Standard)
                        {
                            parameters.SetValue("exam_container_exam_b", true);
                            parameters.SetValue("exam_container_exam_c", true);
                        }
                        // 단어도, 숙어도 아니라면 숙어의 단계이다
                        else if (CurCategory == Categories.Irregular) parameters.SetValue("exam_container_exam_e", true);
                    }
                    break;

                // 완료단계, 테스트4+테스트3 || 테스트3
                case ProcessTypes.LongTerm:
                    
                    if (bIsRetry)
                    {
                        targetView = ViewTypes.StudyContainerView;
                        parameters.SetValue("study_container_study_a", true);
                        parameters.SetValue("study_container_study_b", true);
                        parameters.SetValue("study_container_study_c", true);
                        parameters.SetValue("study_container_study_d", true);
                    }
                    else 
                    {
                        // Standard enables exams b and c, and Phrasal enables exams a to d.
                        // Irregular sets no exam flag in this branch.
                        targetView = ViewTypes.ExamContainerView;
                        // 단어라면 3시제
                        if (CurCategory == Categories.Standard)
                        {
                            parameters.SetValue("exam_container_exam_b", true);
                            parameters.SetValue("exam_container_exam_c", true);
                        }
                        // 단어가 아니라면 숙어 단계
                        else if (CurCategory == Categories.Phrasal)
                        {
                            parameters.SetValue("exam_container_exam_a", true);
                            parameters.SetValue("exam_container_exam_b", true);
                            parameters.SetValue("exam_container_exam_c", true);
                            parameters.SetValue("exam_container_exam_d", true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the flags for the exam after the card game. Normal enables a to d for Standard and
        /// Phrasal and e for Irregular. ShortTerm enables b and c for Standard and e for Irregular.
        /// LongTerm enables b and c for Standard and a to d for Phrasal. RandomExam and
        /// WritingPractice set nothing.
        /// </summary>
        public void SetupOnGameEndFlags(ObjectMap parameters) 
        {
            switch (ProcessView.I.cModel.ProcessType)
            {
                // 기본, 과시작, 학습4, 테스트3
                case ProcessTypes.Normal:

                    // 단어라면 4시제가 진행가능
                    // 숙어라면 **이전의 기억이 유효**하다는 전제하에 3시제를 제공
                    if (CurCategory == Categories.Standard || CurCategory == Categories.Phrasal)
                    {
                        parameters.SetValue("exam_container_exam_a", true);
                        parameters.SetValue("exam_container_exam_b", true);
                        parameters.SetValue("exam_container_exam_c", true);
                        parameters.SetValue("exam_container_exam_d", true);
                    }
                    else if (CurCategory == Categories.Irregular) parameters.SetValue("exam_container_exam_e", true);
                    break;

                // 학습단계, 학습2+테스트3 || 테스트3
                case ProcessTypes.ShortTerm:

                    // 단어라면 3시제, 숙어라면 1시제
                    if (CurCategory == Categories.Standard)
                    {
                        parameters.SetValue("exam_container_exam_b", true);
                        parameters.SetValue("exam_container_exam_c", true);
                    }
                    else if (CurCategory == Categories.Irregular) parameters.SetValue("exam_container_exam_e", true);
                    break;

                // 완료단계, 테스트4+테스트3 || 테스트3
                case ProcessTypes.LongTerm:
                    
                    // 단어라면 3시제, 숙어라면 4시제
                    if (CurCategory == Categories.Standard)
                    {
                        parameters.SetValue("exam_container_exam_b", true);
                        parameters.SetValue("exam_container_exam_c", true);
                    }
                    else if (CurCategory == Categories.Phrasal)
                    {
                        parameters.SetValue("exam_container_exam_a", true);
                        parameters.SetValue("exam_container_exam_b", true);
                        parameters.SetValue("exam_container_exam_c", true);
                        parameters.SetValue("exam_container_exam_d", true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the current ProcessView's model. It returns null when ProcessView.I is null by
        /// catching the NullReferenceException that the access throws.
        /// </summary>
        public static ProcessModel I 
        {
            get 
            {
                try { return ProcessView.I.cModel; }
                catch (System.NullReferenceException) { return null; }
            }
        }
        
        // - Private Methods -
        public void LinkGroup(ProcessView view, ProcessController controller) 
        { 
            cView = view; 
            cController = controller; 
        }
    }
}
