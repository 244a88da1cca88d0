using UnityEngine;
using System.Collections.Generic;
using Belvovo;

/// <summary>
/// Letter spelling question: the word shown as slots, plus nine letter choices containing the
/// needed letters and random fillers.
/// </summary>
public class ExamCheatC : ExamCheatSheet {
    public SelectedLetter[] acSelectedLetters;
    public string[] aszLetters;

    public ExamCheatC(Word word, ExamC exam)
    {
        //	준비된 문제가 있으면
        if (exam != null)
            ParseFromExamC(exam);
        //	없으면 직접 생성
        else
        {
            cWord = word;
            SetupLetters();
            SetupQuestions();
        }
    }

    #region C Exam Logic
    const string cszFilteredChars = "- ',"; //	알파벳 제외 문자
    const string cszAlphabets = "abcdefghijklmnopqrstuvwxyz"; //	보기에 사용될 알파벳

    //	C유형 보기 글자 생성
    void SetupLetters()
    {
        // Nine choices; a word with more than nine distinct letters cannot fit them all, and
        // GetRemainingUniqueLetters reports the ones left out.
        aszLetters = new string[9]; //	보기 글자 9칸
        for (int i = 0; i < aszLetters.Length; i++) //	보기 글자 개수 만큼 반복
            aszLetters[i] = string.Empty; //	빈 문자열로 초기화

        //	단어에 포함된 글자들을 무작위 순서로 섞음
        List<string> available = GetAllUniqueLetters(cWord.szWord);
        // Shuffled first so that, when there are too many letters, the ones left out are random.
        available.Randomize();
        
        int addCount = 0;   //	추가 갯수
        //	단어의 글자들을 보기에 추가
        for(int i = 0; i < available.Count; i++)
        {
            if (AddLetter(available[i]))
                //	추가 갯수 +1
                addCount++;
        }

        //	보기가 다 찰 때까지 무작위 알파벳 추가
        while (addCount < aszLetters.Length)
        {
            // Filler letters are added until all nine slots hold distinct letters; duplicates are
            // rejected by AddLetter.
            string rand = cszAlphabets.Substring(Random.Range(0, cszAlphabets.Length), 1);
            if (AddLetter(rand))
                addCount++;
        }
        
        //	보기 순서 섞기
        aszLetters.Randomize();
    }

    //	문제 칸 설정
    void SetupQuestions()
    {
        //	미리 채워줄 글자 수 (단어 길이 - 8 - 기호 수)
        int failCount = Mathf.Clamp(cWord.szWord.Length - 8 - InvalidCharCount(cWord.szWord), 0, 1000);

        //	단어 길이만큼 칸 생성
        acSelectedLetters = new SelectedLetter[cWord.szWord.Length];
        //	두 번째 글자부터 칸 채우기
        for (int i = 1; i < acSelectedLetters.Length; i++)
        {
            //	기호이면
            if (IsInvalidChar(cWord.szWord[i]))
                //	수정 불가 칸으로 기호를 보여줌
                acSelectedLetters[i] = new SelectedLetter(false, char.ToString(cWord.szWord[i]));
            else
                //	빈 칸으로 추가하기
                acSelectedLetters[i] = new SelectedLetter(true, string.Empty);
        }
        //	첫 글자는 미리 보여줌
        acSelectedLetters[0] = new SelectedLetter(false, char.ToString(cWord.szWord[0]).ToLower());

        //	보기에 들어가지 못한 글자 리스트 불러오기
        List<string> remains = GetRemainingUniqueLetters();

        //	보기에 없는 글자가 있으면
        if (remains.Count > 0)
        {
            //	단어 길이만큼 반복
            for (int i = 0; i < cWord.szWord.Length; i++)
            {
                //	현재 글자를 문자열로
                string letter = char.ToString(cWord.szWord[i]);
                //	보기에 없는 글자이면
                if (remains.Contains(letter))
                {
                    //	수정 불가 칸으로 변경
                    acSelectedLetters[i].bIsEditable = false;
                    //	해당 글자를 미리 채워줌
                    acSelectedLetters[i].szLetter = letter;
                    //	미리 채워줄 갯수만큼 차감
                    failCount--;
                }
            }
        }

        //	미리 채워줄 글자가 남아있으면
        if (failCount > 0)
        {
            // Remaining prefills land on random editable slots; if fewer editable slots remain
            // than failCount, this loop never ends.
            for (int i = 0; i < failCount; i++)
            {
                //	무작위 칸 선택
                int random = acSelectedLetters.GetRandomIndex();
                //	수정 가능한 칸이 나올 때까지 반복
                while (acSelectedLetters[random].bIsEditable == false)
                    random = acSelectedLetters.GetRandomIndex();

                //	수정 불가 칸으로 변경
                acSelectedLetters[random].bIsEditable = false;
                //	원래 단어의 글자를 채워줌
                acSelectedLetters[random].szLetter = char.ToString(cWord.szWord[random]).ToLower();
            }
        }
    }

    #region Utility Methods
    //	보기에 글자를 추가하고 추가되었으면 true
    bool AddLetter(string letter)
    {
        // Choices are lowercase, so the same letter in either case counts once.
        letter = letter.ToLower();

        //	이미 보기에 있는 글자이면
        if (aszLetters.Contains(letter))
            //	함수를 종료시킴
            return false;

        //	빈 칸을 찾아서
        for (int i = 0; i < aszLetters.Length; i++)
        {
            //	해당 칸이 비어있으면
            if (string.IsNullOrEmpty(aszLetters[i]))
            {
                //	해당 칸에 글자를 채워줌
                aszLetters[i] = letter;
                //	반복문 종료
                return true;
            }
        }
        //	빈 칸이 없으면 경고
        Debug.LogWarning("ExamCheatC.AddLetter - Somehow failed??");
        // Reached only when all nine slots are full.
        return false;
    }

    //	단어에서 기호를 제외한 중복 없는 글자 리스트
    List<string> GetAllUniqueLetters(string word)
    {
        List<string> letters = new List<string>();
        for(int i = 0; i < word.Length; i++)
        {
            //	char를 하나의 문자열로
            string letter = char.ToString(word[i]);

            //	기호이면 건너뜀
            if (IsInvalidChar(letter))
                continue;

            //	리스트에 안들어 있으면
            if (!letters.Contains(letter))
                //	리스트에 넣어줌
                letters.Add(letter);
        }
        return letters;
    }

    //	단어의 글자 중 보기에 들어가지 못한 글자 리스트
    List<string> GetRemainingUniqueLetters()
    {
        //	단어의 글자 리스트 불러오기
        List<string> letters = GetAllUniqueLetters(cWord.szWord);
        
        //	뒤에서부터 확인
        for (int i = letters.Count - 1; i >= 0; i--)
            //	보기에 들어가 있으면
            if (aszLetters.Contains(letters[i]))
                //	리스트에서 제거
                letters.RemoveAt(i);
        //	정리 끝낸 배열을 반환
        return letters;
    }

    //	제외 문자인지 판단하는 함수
    bool IsInvalidChar(char ch)
    {
        return IsInvalidChar(char.ToString(ch));
    }

    //	제외 문자인지 판단하는 함수
    bool IsInvalidChar(string str)
    {
        // A string argument is matched as a substring of the filter set, so an empty string also
        // counts as a symbol.
        return cszFilteredChars.Contains(str);
    }

    /// <summary>
    /// str 내에 cszFilteredChars에 정의된 문자들의 개수를 조사합니다.
    /// </summary>
    int InvalidCharCount(string str)
    {
        int count = 0;
        for(int i = 0; i < str.Length; i++)
            if (IsInvalidChar(str[i]))
                count++;
        return count;
    }

    //	준비된 문제 데이터로 문제 구성
    void ParseFromExamC(ExamC exam)
    {
        cWord = exam.cWord;

        //	문제 길이만큼 칸 정의
        acSelectedLetters = new SelectedLetter[exam.szQuestion.Length];
        
        //	보기 글자 9칸
        aszLetters = new string[9];
        
        //	빈 문자열로 초기화
        for (int i = 0; i < aszLetters.Length; i++)
            aszLetters[i] = string.Empty;

        //	추가된 보기 글자 수
        int answerCount = 0;
        //	문제지 길이만큼 반복
        for(int i = 0; i < exam.szQuestion.Length; i++)
        {
            //	문제지의 해당 글자가 기호 또는 문자이면
            char ch = exam.szQuestion[i];
            // In prepared questions, shown letters and symbols are fixed slots; any other
            // character is a blank whose answer letter at the same index becomes a choice.
            if (IsInvalidChar(ch) || char.IsLetter(ch))
            {
                //	수정 불가 칸으로 넣어줌
                acSelectedLetters[i] = new SelectedLetter(false, char.ToString(ch));
            }
            //	빈 칸이면
            else
            {
                //	빈 칸으로 넣어줌
                acSelectedLetters[i] = new SelectedLetter(true, string.Empty);
                //	정답 글자를 보기에 추가
                if (i < exam.szAnswer.Length && AddLetter(char.ToString(exam.szAnswer[i])))
                    //	추가 갯수 + 1
                    answerCount++;
            }
        }

        //	보기가 다 차지 않았으면
        if (answerCount < aszLetters.Length)
        {
            //	다 찰 때까지
            while (answerCount < aszLetters.Length)
            {
                //	무작위 알파벳
                string rand = char.ToString(Belvovo.Extensions.GetRandomChar(cszAlphabets));
                //	보기에 추가
                if (AddLetter(rand))
                    //	추가 갯수 + 1
                    answerCount++;
            }
        }
        //	랜덤으로 선택지 정렬하기
        aszLetters.Randomize();
    }
    #endregion
    #endregion

    public override bool IsCorrect()
    {
        // Compares slot by slot ignoring case; assumes the slot count is not longer than the word.
        for (int i = 0; i < acSelectedLetters.Length; i++)
        {
            string origin = char.ToString(cWord.szWord[i]);
            string selected = acSelectedLetters[i].szLetter;

            if (!origin.EqualsIgnoreCase(selected))
                return false;
        }
        return true;
    }
}

/// <summary>
/// One letter slot: fixed slots show a given letter, editable ones take the player's pick.
/// </summary>
public class SelectedLetter
{
    public bool bIsEditable;
    public string szLetter;

    public SelectedLetter(bool isEditable, string letter)
    {
        bIsEditable = isEditable;
        szLetter = letter;
    }
}
