using UnityEngine;
using System.Collections;
using Belvovo;

namespace CardGameGroup
{
    /// <summary>
    /// Card-matching mini game: cards come in pairs of the same type, are shuffled, shown for 2.5
    /// seconds, then flipped, and must all be matched within 20 seconds.
    /// </summary>
    public class CardGameMain : MonoBehaviour
    {
        /// <summary>
        /// Timer label shows whole seconds rounded up; uslTimer holds the remaining fraction, and
        /// OnCardSelected reads it to tell whether time is left.
        /// </summary>
        public UILabel ulTimer;
        public UISlider uslTimer;

        //	카드 배열
        public CardGameCell[] acCard;

        //	마지막 클릭된 카드
        CardGameCell cLastCard;


        //	타입 별로 갯수만큼 모두 클릭돼면 true
        public bool IsComplete
        {
            get
            {
                // True only when every card is complete; an empty card array counts as complete.
                for (int i = 0; i < acCard.Length; i++)
                    if (!acCard[i].bIsComplete)
                        return false;
                return true;
            }
        }

        //	창이 실행될 때
        void Awake()
        {
            //	모든 카드(CardGameCell) 프리팹 리스트 초기화 작업
            for (int i = 0; i < acCard.Length; i++)
            {
                // Team colour index cycles 0-3 and shifts by one every four cards, so card 0 gets
                // 0, card 4 gets 1, card 5 gets 2; the subtraction folds 4-6 back into 0-3.
                int teamNum = i % 4 + i / 4;
                if (teamNum >= 4)
                    teamNum -= 4;

                //	teamNum에 따라 팀컬러 셋팅
                acCard[i].Initialize(this, teamNum);
                //	결과 : 팀컬러에 네컬러가 반복됨

                //	index에 따라 달라지게 됨
                acCard[i].SetCardType(CardTypes.Get(i / 2));
            }

            //	모든 카드 무작위로 재배치
            for (int i = 0; i < acCard.Length; i++)
            {
                //	현재 카드의 캐릭터 종류
                string szStoreType = acCard[i].szCardType;

                //	무작위 인덱스(INT)
                int iRandom = acCard.GetRandomIndex();

                //	현재 카드에 2번재 카드(랜덤 인덱스 카드)의 캐릭터를 대입
                acCard[i].SetCardType(acCard[iRandom].szCardType);
                
                //	2번째 카드에 현재 카드의 캐릭터 종류를 대입
                acCard[iRandom].SetCardType(szStoreType);
            }
        }

        //	창이 꺼질 때
        void OnDestroy()
        {
            //	코루틴 정지
            StopCoroutine("_StartAni");
            // Coroutines are stopped by name, so these strings must match the method names started
            // with StartCoroutine.
            StopCoroutine("GameTimer");
            StopCoroutine("_OnGameComplete");
        }

        //	시작 애니메이션 실행
        public void StartAni()
        {
            //	코루틴으로
            StartCoroutine("_StartAni");
        }

        //	시작 애니메이션 코루틴
        IEnumerator _StartAni()
        {
            //	인풋차단
            Blocker.Show();

            //	2.5초 기다림
            yield return new WaitForSeconds(2.5f);

            //	모든 카드 한번에 뒤집기
            for (int i = 0; i < acCard.Length; i++)
                acCard[i].Flip();

            //	제한 시간 20초 시작
            StartCoroutine("GameTimer");

            //	인풋차단 풀음
            Blocker.Close();
        }

        //	제한 시간
        //	TIMER 코루틴
        IEnumerator GameTimer()
        {
            //	20초 맞춤
            float time = 20f;

            // Counts down 20 seconds by frame time; at zero an unfinished board ends the game, a
            // finished one just stops the timer.
            while (time > 0f)
            {
                //	경과 시간만큼 차감
                time -= Time.deltaTime;
                //	남은 시간 표시
                ulTimer.text = string.Format("[{0}]{1}[-][616161]s[-]", Themes.Current.color.ToHexString(), time <= 0f ? 0 : (int)time + 1);
                //	슬라이더로 남은 시간 비율 표시
                uslTimer.value = time / 20f;

                //	시간이 0이 되면
                if (time <= 0f)
                {
                    //	IsComplete이 참이면
                    if (IsComplete)
                        //	IENUMERATOR를 그냥 끊음
                        yield break;
                    //	거짓이면
                    else
                        //	완성 셋팅하고 팝업 띄움
                        OnGameComplete();
                }

                // One tick per frame; the loop leaves once time drops to zero or below.
                yield return null;
            }
        }

        //	카드 클릭시
        public void OnCardSelected(CardGameCell cell)
        {
            //	마지막 카드가 비어있으면
            if (cLastCard == null)
            {
                //	마지막 카드에 메게변수의 선택된 카드 할당
                cLastCard = cell;
            }
            else
            {
                //	마지막 카드가 메게변수X 선택된 카드와 같지 않으면
                if (cLastCard != cell)
                {
                    //	만약에 마지막 카드의 타입이 같으면
                    if (cLastCard.szCardType.Equals(cell.szCardType))
                    {
                        //	마지막 카드 완료 처리
                        cLastCard.SetComplete();
                        //	선택된 카드 완료 처리
                        cell.SetComplete();

                        //	만약에 모든 카드가 완료되고 시간이 남아있으면
                        if (IsComplete && uslTimer.value > 0f)
                            OnGameComplete();
                    }
                    else
                    {
                        //	카드를 뒤집고 다시 백그라운드로(뒤집힌채)로 돌아감. 선택 취소돼서
                        cLastCard.Flip();
                        // A mismatch flips both cards face down again; the same card clicked twice
                        // is only released, never flipped back.
                        cell.Flip();
                    }
                }
                //	카드 선택 해제
                ReleaseCard();
            }
        }

        //	카드 선택 해제
        public void ReleaseCard()
        {
            // Clears the pending first pick so the next click starts a new pair.
            cLastCard = null;
        }

        //	게임 종료 처리
        public void OnGameComplete()
        {
            //	IENUMERATOR를 그냥 끊음
            StopCoroutine("_StartAni");
            //	IENUMERATOR를 그냥 끊음
            StopCoroutine("GameTimer");

            //	GameDialogView 팝업 띄움
            StartCoroutine("_OnGameComplete");
        }

        //	GameDialogView 팝업 띄움
        IEnumerator _OnGameComplete()
        {
            //	1초 기다림
            yield return new WaitForSeconds(1f);
            
            //	GameDialogView 팝업 띄움
            AppController.OverlayView(ViewTypes.GameDialogView, new Belvovo.ObjectMap().SetValue("game_dialog_modes", 1));
        }
    }
}
