/*
 * Builds and scores one exam run. LinkParameters reads the enabled exam types from the incoming
 * parameter map, counts the pages and fills lcExamCheats with one answer sheet per word and type,
 * taken from the missed words on a restart and from the completed words otherwise. The controller
 * then moves iCurPageInx one page at a time and calls FindNewType, which steps iCurTypeInx through
 * eight type slots in the order the sheets were added, so the slot names the view for the current
 * sheet. At the end SetupMissedWordsList records misses and the O/X string, and SetCompletedWords,
 * called after it, files the results into the word stores and per-subject database rows.
 */
using UnityEngine;
using System.Collections.Generic;
using Stores.Connect;

/// <summary>
/// Not a MonoBehaviour: the view creates it in Awake, and the view and controller both reach it
/// through LinkGroup.
/// </summary>
public class ExamContainerModel
{
    public ExamContainerView cView;
    public ExamContainerController cController;

    //	받아온 파라미터
    public Belvovo.ObjectMap cPrevParameters;

    //	현재 문제 인덱스, 전체 문제 수
    public int iCurPageInx;
    /// <summary>
    /// Set by LinkParameters using the same per-word rules as SetupExamCheats, so it equals
    /// lcExamCheats.Count; for example, 8 regular and 2 Irregular words with A, C, sentence and E
    /// enabled give 8×3 + 2×(3+1) = 32.
    /// </summary>
    public int iPageCount;
    
    //	writing 모드
    public bool[] writingOX;
    /// <summary>
    /// The controller allocates these arrays with iPageCount entries; writingOX is read by Score
    /// and, by sheet index, by SetupMissedWordsList in writing practice.
    /// </summary>
    public int[] writingCount;
    /// <summary>
    /// The controller sets this the first time the answer is shown on a page, so writingOX for that
    /// page is forced to false only once.
    /// </summary>
    public bool[] writingComplete;

    //	현재 시험 유형 인덱스
    public int iCurTypeInx;
    /// <summary>
    /// Sheets in the order SetupExamCheats adds them; the list index is the page index iCurPageInx.
    /// </summary>
    public List<ExamCheatSheet> lcExamCheats;

    //	현재 보여지는 서브뷰
    public BaseView cCurSubview;

    public ExamContainerModel()
    {
        // The controller's initial view overwrites this with -1, and its first advance brings it
        // to 0.
        iCurPageInx = 0;
        lcExamCheats = new List<ExamCheatSheet>();
    }

    //	모든 문제를 지났으면 참
    public bool IsLastQuestion
    {
        // The controller increments the index before asking, so with 32 pages this turns true when
        // the index reaches 32, one past the last sheet.
        get { return iCurPageInx >= iPageCount;}
    }
    
    //	A 유형, B 유형, C 유형, D 유형, E 유형, 문장 유형
    public bool ExamTypeA
    {
        // Each type flag reads cPrevParameters on every access, so LinkParameters must have stored
        // the map first; false is passed as the fallback.
        get { return cPrevParameters.GetValue<bool>("exam_container_exam_a", false); }
    }

    public bool ExamTypeB
    {
        get { return cPrevParameters.GetValue<bool>("exam_container_exam_b", false); }
    }

    public bool ExamTypeC
    {
        get { return cPrevParameters.GetValue<bool>("exam_container_exam_c", false); }
    }

    public bool ExamTypeD
    {
        get { return cPrevParameters.GetValue<bool>("exam_container_exam_d", false); }
    }

    public bool ExamTypeE
    {
        get { return cPrevParameters.GetValue<bool>("exam_container_exam_e", false); }
    }

    public bool ExamTypeSentence
    {
        get { return cPrevParameters.GetValue<bool>("exam_container_exam_sentence", false); }
    }

    //	점수
    public int Score
    {
        // Outside writing practice the score uses iMissedCount, set by SetupMissedWordsList, over
        // the sheet count: 3 misses of 32 give (1 - 3/32) × 100 = 90.625, truncated to 90. Only
        // zero misses give exactly 100, which the controller checks.
        get
        {
            //	writing 모드가 아님
            if (ProcessModel.I.ProcessType != ProcessTypes.WritingPractice)
            {
                //	100점*(문제 수-틀린 갯수)/문제 수
                return (int)((1f - iMissedCount / (float)lcExamCheats.Count) * 100f);
            }
            else
            {
                // Writing practice instead counts true entries in writingOX over iPageCount: 7 of
                // 8 give 87.5, truncated to 87.
                int cnt = 0;
                for (int i = 0; i < writingOX.Length; i++)
                    if (writingOX[i])
                        cnt++;
                return (int)((cnt / (float)iPageCount) * 100f);
            }
        }
    }

    //	파라미터 셋팅
    public void LinkParameters(Belvovo.ObjectMap parameters)
    {
        // Stored first because every type property below reads it. Irregular words are counted
        // separately: they get no A–D pages but three E pages each, plus the sentence page that
        // every word gets.
        cPrevParameters = parameters;

        //	시험 방식에 따라 몇개의 시험지를 불러오는지 계산
        iPageCount = 0;

        //	목록
        List<Word> list;

        //	재시험이면
        if (AppController.restart)
            //	틀린 단어 중에서 Irregular가 아닌 단어 목록
            list = ProcessModel.I.lcMissedWords.FindAll(word => word.emCategory != Categories.Irregular);
        //	재시험이 아니면
        else
            //	완료 단어 중에서 Irregular가 아닌 단어 목록
            list = ProcessModel.I.lcCompleteWords.FindAll(word => word.emCategory != Categories.Irregular);

        //	단어마다
        for (int i = 0; i < list.Count; i++)
            //	선택된 유형 개수만큼 문제 수 추가
            iPageCount += (ExamTypeA ? 1 : 0) + (ExamTypeB ? 1 : 0) + (ExamTypeC ? 1 : 0) + (ExamTypeD ? 1 : 0) + (ExamTypeSentence ? 1 : 0);
        //	Irregular 단어는 E 유형 3문제와 문장 유형 문제
        iPageCount += (AppController.restart ? ProcessModel.I.lcMissedWords : ProcessModel.I.lcCompleteWords).FindAll(word => word.emCategory == Categories.Irregular).Count * ((ExamTypeE ? 3 : 0) + (ExamTypeSentence ? 1 : 0));

        // SetupExamCheats appends to lcExamCheats without clearing it, so calling LinkParameters
        // again on the same model would add a second set of sheets.
        SetupExamCheats();
    }

    //	다음 시험 유형 찾기
    public void FindNewType(bool advance)
    {
        //	시험 문제 타입 인덱스 다음(또는 이전)으로 바꿔줌
        iCurTypeInx += advance ? 1 : -1;

        //	시험 문제 인덱스가 8(타입 수) 이상이면
        if (iCurTypeInx >= 8)
            //	0 타입으로
            iCurTypeInx = 0;
        //	시험 문제인덱스 숫자가 0보다 작으면
        if (iCurTypeInx < 0)
            //	7 타입으로
            iCurTypeInx = 7;

        // Slots 0–3 are A–D, 4 is the sentence and 5–7 are the three E sheets. A slot that does
        // not fit the word at iCurPageInx recurses to the next one, moving backward when advance
        // is false, with 8 wrapping to 0 and -1 to 7. Because the sheets were added in this slot
        // order, the slot reached names the view for the current sheet. For example, a regular
        // word with only A and C enabled: the page after slot 0 skips B and lands on 2.
        switch (iCurTypeInx)
        {
            // Slots A–D also skip Irregular words, since SetupExamCheats gives those words no A–D
            // sheets.
            case 0:
                //	A타입이 아니거나 Irregular 단어이면
                if (!ExamTypeA || lcExamCheats[iCurPageInx].cWord.emCategory == Categories.Irregular)
                    //	다음 유형 탐색
                    FindNewType(advance);
                break;
            case 1:
                //	B타입이 아니거나 Irregular 단어이면
                if (!ExamTypeB || lcExamCheats[iCurPageInx].cWord.emCategory == Categories.Irregular)
                    //	다음 유형 탐색
                    FindNewType(advance);
                break;
            case 2:
                //	C타입이 아니거나 Irregular 단어이면
                if (!ExamTypeC || lcExamCheats[iCurPageInx].cWord.emCategory == Categories.Irregular)
                    //	다음 유형 탐색
                    FindNewType(advance);
                break;
            case 3:
                //	D타입이 아니거나 Irregular 단어이면
                if (!ExamTypeD || lcExamCheats[iCurPageInx].cWord.emCategory == Categories.Irregular)
                    //	다음 유형 탐색
                    FindNewType(advance);
                break;
            // No category check here: every word gets a sentence sheet when that type is enabled.
            case 4:
                //	문장 유형이 아니면
                if (!ExamTypeSentence)
                    //	다음 유형 탐색
                    FindNewType(advance);
                break;
            // One slot for each of the three E sheets added to an Irregular word; these slots are
            // skipped for any other word.
            case 5:
            case 6:
            case 7:
                //	E타입이 아니거나 Irregular 단어가 아니면
                if (!ExamTypeE || lcExamCheats[iCurPageInx].cWord.emCategory != Categories.Irregular)
                    //	다음 유형 탐색
                    FindNewType(advance);
                break;
        }
    }

    //	문제 목록 셋업
    void SetupExamCheats()
    {
        //	목록
        List<Word> list;

        //	재시험이면
        if (AppController.restart)
            //	해당 리스트 불러옴
            list = ProcessModel.I.lcMissedWords;
        //	재시험이 아니면
        else
            //	해당 리스트 불러옴
            list = ProcessModel.I.lcCompleteWords;

        //	선택된 시험 유형
        bool examTypeA = ExamTypeA;
        bool examTypeB = ExamTypeB;
        bool examTypeC = ExamTypeC;
        bool examTypeD = ExamTypeD;
        bool examTypeSentence = ExamTypeSentence;
        bool examTypeE = ExamTypeE;

        //	목록 번호별로
        for (int i = 0; i < list.Count; i++)
        {
            //	Irregular 단어 여부
            bool isIrregular = list[i].emCategory == Categories.Irregular;

            //	Irregular 단어가 아니면 A 유형 문제 추가
            if (examTypeA && !isIrregular)
                lcExamCheats.Add(new ExamCheatA(list[i], PackManager.FindExamA(list[i])));
            //	Irregular 단어가 아니면 B 유형 문제 추가
            if (examTypeB && !isIrregular)
                lcExamCheats.Add(new ExamCheatB(list[i], PackManager.FindExamB(list[i])));
            //	Irregular 단어가 아니면 C 유형 문제 추가
            if (examTypeC && !isIrregular)
                lcExamCheats.Add(new ExamCheatC(list[i], PackManager.FindExamC(list[i])));
            //	Irregular 단어가 아니면 D 유형 문제 추가
            if (examTypeD && !isIrregular)
                lcExamCheats.Add(new ExamCheatD(list[i], PackManager.FindExamD(list[i])));
            //	문장 유형 문제 추가
            if (examTypeSentence)
                lcExamCheats.Add(new ExamCheatSentence(list[i]));
            //	Irregular 단어이면 E 유형 문제 3개 추가
            if (examTypeE && isIrregular)
            {
                // j is passed as the first argument of FindExamE, giving three sheets that line up
                // with type slots 5, 6 and 7.
                for (int j = 0; j < 3; j++)
                    lcExamCheats.Add(new ExamCheatE(list[i], PackManager.FindExamE(j, list[i])));
            }
        }
    }

    //	틀린 문제 수
    public int iMissedCount;
    /// <summary>
    /// Rebuilds the missed-word list from the sheets in list order. Outside writing practice, each
    /// sheet's word goes to PDCompletedWords and a sheet whose IsCorrect is false counts as a miss.
    /// In writing practice, a false writingOX entry at the same index counts instead. A word with
    /// several missed sheets is reported once per missed sheet.
    /// </summary>
    public void SetupMissedWordsList()
    {
        //	기존 틀린 단어 리스트 비우기
        ProcessModel.ClearMissedWords();
        
        //	틀린 문제 수 초기화
        iMissedCount = 0;

        //	문제별 결과(O/X) 문자열
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Length = 0;

        //	개수만큼 반복
        for (int i = 0; i < lcExamCheats.Count; i++)
        {

            //	시도 방식이 스펠링 시도가 아니면
            if (ProcessModel.I.ProcessType != ProcessTypes.WritingPractice)
                //	완료 단어에 추가
                PDCompletedWords.AddWord(lcExamCheats[i].cWord);
            //	시도 방식이 스펠링 시도가 아니면
            if (ProcessModel.I.ProcessType != ProcessTypes.WritingPractice)
            {
                //	정답이 아니면
                if (!lcExamCheats[i].IsCorrect())
                {
                    //	틀림 리스트를 만들고
                    ProcessModel.AddMissedWord(lcExamCheats[i].cWord);
                    //	틀린 거 ++
                    iMissedCount++;
                }
            }
            //	스펠링 시도에서 틀렸으면
            else if (!writingOX[i])
            {
                //	틀림 리스트를 만들고
                ProcessModel.AddMissedWord(lcExamCheats[i].cWord);
                //	틀린거 ++
                iMissedCount++;
            }

            //	마지막 문제가 아니면
            if (i != lcExamCheats.Count - 1)
            {
                // Every sheet but the last is followed by a comma, so three sheets scored right,
                // wrong, right give "O,X,O".
                if (lcExamCheats[i].IsCorrect())
                    sb.Append("O").Append(",");
                else
                    sb.Append("X").Append(",");
            }
            else
            {
                if (lcExamCheats[i].IsCorrect())
                    sb.Append("O");
                else
                    sb.Append("X");
            }
        }

        // The O/X string is saved only for Normal, ShortTerm and LongTerm runs, with the database
        // opened just for this call and closed after it.
        if (ProcessModel.I.ProcessType == ProcessTypes.Normal
            || ProcessModel.I.ProcessType == ProcessTypes.ShortTerm
            || ProcessModel.I.ProcessType == ProcessTypes.LongTerm)
        {
            AppController.db.OpenDB(AppController.dbName);
            AppController.SaveTestResult(sb.ToString());
            AppController.db.CloseDB();
        }

        Debug.Log(iMissedCount);
        Debug.Log(lcExamCheats.Count);
    }

    /// <summary>
    /// Files the run's results into the word stores and per-subject rows. It reads ProcessModel's
    /// missed list, so it runs after SetupMissedWordsList. The passes are: file missed words, file
    /// completed words that were not missed, then save per subject the long-term words and the
    /// missed words.
    /// </summary>
    public void SetCompletedWords()
    {
        List<Word> completeList = ProcessModel.I.lcCompleteWords;
        List<Word> missedList = ProcessModel.I.lcMissedWords;
        bool isLongTerm = (ProcessModel.I.ProcessType == ProcessTypes.LongTerm);
        bool isSentenceExam = this.ExamTypeSentence;

        int longTermWordNum = 0;
        int TotalCorrectionWordNum = 0;

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        List<string> longTermWords = new List<string>();

        sb.Length = 0;


        for (int i = 0; i < missedList.Count; i++)
        {

            Word miss = missedList[i];
            // Outside the Writing act, a missed Standard word goes to PDMissedWords and leaves the
            // long-term store, and Irregular and Phrasal words go to PDSpecialMissWords; other
            // categories are not filed.
            if (AppController.GetAct() != "Writing")
            {
                if (miss.emCategory == Categories.Standard)
                {
                    PDMissedWords.AddWord(miss);
                    PDLongTermWords.RemoveWord(miss); // 틀린 단어는 longterm단어 단어장에서 삭제
                }

                else if (miss.emCategory == Categories.Irregular || miss.emCategory == Categories.Phrasal)
                    PDSpecialMissWords.AddWord(miss);
            }
        }



        for (int i = 0; i < completeList.Count; i++)
        {
            Word correction = completeList[i];
                // Only words answered right in this run are filed; Contains checks them against
                // ProcessModel's missed list.
                if (!missedList.Contains(correction))
                {


                    // complete단어 업데이트
                    if (AppController.GetAct() != "Writing")
                    {

                    PDCompletedWords.AddWord(correction);

                    TotalCorrectionWordNum ++;
                    // LongTermWords업데이트
                    bool isWrongWord = false;
                        // This check runs before the LongTerm/RandomExam step below, so a word
                        // still in PDMissedWords is kept out of the long-term store here. In those
                        // two process types it is then removed from the missed store and added
                        // anyway; in the other types it stays missed.
                        for (int j = 0; j < PDMissedWords.Count(); j++)
                        {
                            if (correction == PDMissedWords.Get(j))
                            {
                                isWrongWord = true;
                            }
                        }
                        if (!isWrongWord)
                        {
                            Debug.Log("word.szWord : " + correction.szWord);
                            Debug.Log("word.szSubject : " + correction.szSubject);
                            PDLongTermWords.AddWord(correction);
                            longTermWords.Add(correction.szWord);
                            longTermWordNum++;
                        }

                        if (isLongTerm || ProcessModel.I.ProcessType == ProcessTypes.RandomExam)
                        {
                            Debug.Log("word : " + correction.szWord);
                            PDMissedWords.RemoveWord(correction);
                            Debug.Log("word.szSubject" + correction.szSubject);
                            PDLongTermWords.AddWord(correction);
                            longTermWords.Add(correction.szWord);
                        }
                    }
                    else if (AppController.GetAct() == "Writing" && isSentenceExam)
                    {
                        // In the Writing act, correct words are recorded only for a sentence exam.
                        PDSentenceExamWords.AddWord(correction);
                    }
            }
            }


        // Comma-joined list of the long-term words, used only for the log.
        for (int i = 0; i < longTermWords.Count; i++)
        {
            if (i == 0)
            {
                sb.Append(longTermWords[i]);
            }
            else
            {
                sb.Append(",").Append(longTermWords[i]);
            }
         

        }
        
        
        
        Debug.Log(sb.ToString());


        System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
        List<string> correctionWordSubject = new List<string>();
        sb2.Length = 0;
        // Collects each distinct subject among the completed words, in first-seen order.
        for (int i = 0; i < completeList.Count; i++)
        {

            Debug.Log("completeList[i].szSubject : " + completeList[i].szSubject);

            if (!correctionWordSubject.Contains(completeList[i].szSubject))
            {
                correctionWordSubject.Add(completeList[i].szSubject);
            }
        }

        List<string> longTermWordFromSubject = new List<string>();

        // The database stays open across both subject passes and is closed at the end.
        AppController.db.OpenDB(AppController.dbName);

        for (int i = 0; i < correctionWordSubject.Count; i++)
        {
            sb2.Length = 0;
            Debug.Log("CorrectWordSubject : " + correctionWordSubject[i]);
            longTermWordFromSubject = PDLongTermWords.GetWordFromSubject(correctionWordSubject[i]);
            for (int j = 0; j < longTermWordFromSubject.Count; j++)
            {
                Debug.Log("PDLONG : " + longTermWordFromSubject[j]);
            }
            // A subject with no long-term words is still saved, with count 0 and an empty list.
            if (longTermWordFromSubject.Count > 0)
            {
                sb2.Append(longTermWordFromSubject[0]);

                for (int j = 1; j < longTermWordFromSubject.Count; j++)
                {
                    sb2.Append(",").Append(longTermWordFromSubject[j]);


                }
            }
            else
            {
                sb2.Append(string.Empty);
            }

            
            Debug.Log(sb2.ToString());

            AppController.SaveCorrectWordFromSubject(longTermWordFromSubject.Count, sb2.ToString(), correctionWordSubject[i]);
        }



        List<string> missWordSubject = new List<string>();
        // Each missed word adds its subject if it is new, then every subject seen so far is saved
        // again; missed subjects X, X, Y therefore save X three times and Y once.
        for(int i = 0; i < ProcessModel.I.lcMissedWords.Count; i++)
        {
            if (!missWordSubject.Contains(ProcessModel.I.lcMissedWords[i].szSubject))
            {
                missWordSubject.Add(ProcessModel.I.lcMissedWords[i].szSubject);
            }

            List<string> missedWordFromSubject = new List<string>();
            List<string> longTermWordFromSubject2 = new List<string>();
            for(int j = 0; j < missWordSubject.Count; j++)
            {
                sb2.Length = 0;
                missedWordFromSubject = PDMissedWords.GetWordFromSubject(missWordSubject[j]);
                longTermWordFromSubject2 = PDLongTermWords.GetWordFromSubject(missWordSubject[j]);
                // Subjects with no words in PDMissedWords are not saved. Words also in the
                // long-term store are dropped, walking from the end of the list, and the rest are
                // comma-joined.
                if(missedWordFromSubject.Count > 0)
                {
                    for(int k = missedWordFromSubject.Count - 1; k >= 0; k--)
                    {
                        if (longTermWordFromSubject2.Contains(missedWordFromSubject[k]))
                        {
                            missedWordFromSubject.Remove(missedWordFromSubject[k]);
                        }
                    }
                    for(int k = 0; k < missedWordFromSubject.Count; k++)
                    {
                        if (k == 0)
                        {
                            sb2.Append(missedWordFromSubject[k]);
                        }
                        else
                        {
                            sb2.Append(',').Append(missedWordFromSubject[k]);
                        }
                        Debug.Log(missWordSubject[j]);
                        Debug.Log(sb2);
                    }
                    
                    // Reached even when every word was dropped, which saves an empty list for the
                    // subject.
                    AppController.SaveMissedWordFromSubject(sb2.ToString(), missWordSubject[j]);
                }
            }
            

        }

        AppController.db.CloseDB();
    }
    
    //	현재 문제 정보
    public static ExamCheatSheet GetCurExamInfo()
    {
        // Reads through the view singleton. This is valid only while iCurPageInx is a sheet index,
        // so not before the first advance (-1) or after the last one (equal to the count).
        ExamContainerModel model = ExamContainerView.I.cModel;
        return model.lcExamCheats[model.iCurPageInx];
    }

    /// <summary>
    /// Called from the view's Awake, before LinkParameters.
    /// </summary>
    public void LinkGroup(ExamContainerView view, ExamContainerController controller)
    {
        cView = view;
        cController = controller;
    }
}
