/*
 * One row of the subject list. InitializeNormal sets it up as a plain subject cell and
 * InitializeMemory as a review cell for a term; the same prefab serves both, and each initializer
 * hides the other's objects. IsLocked uses the login's lecture codes, the term's availability or
 * the cell index to decide whether the row shows a lock and what a tap does. A tap on an unlocked
 * row toggles its selection, hands the row to StudySubjectView.I's controller, records the start
 * time and sets AppController.testNum. A tap on a locked row opens the login popup or lists the
 * subjects still to finish.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace StudySubjectGroup
{
    public class StudySubjectCell : MonoBehaviour
    {
        /// <summary>
        /// Only InitializeNormal sets iInx. It holds the number passed in, which already includes
        /// the grade's start number.
        /// </summary>
        int iInx;

        /// Base Objects
        public GameObject objNormal;
        public UILabel ulNumber;
        public UILabel ulSubject;
        public UILabel ulSubject_KOR;
        public UISprite usCheck;

        public bool bIsSelected = false;
        public Subject cSubject;
        /// <summary>
        /// Recomputed on every read. Review cells (cTerm set): with any lecture code, the cell is
        /// open only when one code is "VOC01" and the term is available; with no codes, only a term
        /// with iMinInx 0 and iMaxInx 5 is open. Plain cells are locked when no "VOC01" code exists
        /// and iInx is 5 or more, so with the view's default start numbers only the first five
        /// grade A subjects are free.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                bool isLec = false;
                if (cTerm != null)
                {
                    if (PDLogin.lec_code.Count > 0)
                    {


                        for (int i = 0; i < PDLogin.lec_code.Count; i++)
                        {
                            if (PDLogin.lec_code[i] == "VOC01")
                            {
                                isLec = true;

                            }
                        }
                        if (isLec)
                        {
                            Debug.Log("isLec : true");
                            return !cTerm.IsAvailable;
                        }
                        else
                        {
                            Debug.Log("isLec : false");
                            return true;
                        }
                    }
                    if (cTerm.iMinInx == 0 && cTerm.iMaxInx == 5)
                    {
                        Debug.Log("offline lock false");
                        return false;
                    }
                    else
                    {
                        Debug.Log("offline lock true");
                        return true;
                    }
                }
                else
                {
                    if (PDLogin.lec_code.Count > 0)
                    {


                        for (int i = 0; i < PDLogin.lec_code.Count; i++)
                        {
                            if (PDLogin.lec_code[i] == "VOC01")
                            {
                                isLec = true;

                            }
                        }
                    }
                    return !isLec && iInx >= 5; // 활성화 되지 않은 셀
                }
            }
        }

        [Space(15f)]
        public UISprite usNormalLock;

        /// Advanced Objects
        [Space(15f)]
        public GameObject objMemory;
        public UILabel ulMemory;
        public UISprite usIcon;
		public Term cTerm;

		dbAccess db;

        /// <summary>
        /// The controller treats any value above 0 as a review and maps 1 to ShortTerm.
        /// </summary>
        [HideInInspector]
        public int iType; // 0 :일반 , 1 : 단기, 2 : 장기


        void Awake()
        {
            // The check mark starts hidden; the initializers turn it on only for completed,
            // unlocked rows.
            usCheck.enabled = false;
            bIsSelected = false;
        }




        public void InitializeNormal(int index, Subject subject)
        {
            iInx = index;
            cSubject = subject;

            iType = 0;
            objMemory.SetActive(false);
            ulNumber.color = Themes.Current.color;
            // The displayed number is index+1 in two digits: index 0 shows 01 and index 41 shows
            // 42.
            ulNumber.text = (index+1).ToString("00");
            switch (PlayerData.SettingsLanguage)
            {
                case 0:
                    if (subject.szSubject == "Space")
                    {
                        ulSubject.text = subject.szSubject;
                        ulSubject_KOR.text = subject.szKoreanSubject;
                    }
                    else
                    {
                        ulSubject.text = subject.szSubject;
                        ulSubject_KOR.text = subject.szKoreanSubject;
                    }
                    // Language 0 stacks the Korean subject name under the English one, at y +21
                    // and -21. When there is no Korean name, the English label moves to y 0 and
                    // the Korean label is hidden.
                    if (subject.szKoreanSubject == null)
                    {
                        ulSubject.transform.localPosition = new Vector2(-250, 0);
                        ulSubject_KOR.gameObject.SetActive(false);
                    }
                    else
                    {
                        ulSubject.transform.localPosition = new Vector2(-250, 21);
                        ulSubject_KOR.transform.localPosition = new Vector2(-250, -21);
						ulSubject_KOR.gameObject.SetActive(true);
                    }
                   
                    break;
                // Language 1 sets only the English name and leaves the Korean label as the prefab
                // has it.
                case 1:
                    if (subject.szSubject == "Space")
                    {
                        ulSubject.text = subject.szSubject;
                    }
                    else
                    {
                        ulSubject.text = subject.szSubject;
                    }
                    break;
            }


            // A locked row hides its number and check mark and shows the lock sprite instead.
            if (IsLocked)
            {
                usCheck.enabled = false;
            }
            else
            {
        		usCheck.enabled = PDSubjects.IsSubjectComplete (cSubject);
            }
            Debug.Log("subject : "+cSubject.szSubject +" enabled : " + PDSubjects.IsSubjectComplete(cSubject));
            ulNumber.enabled = !IsLocked;
            usNormalLock.enabled = IsLocked;

        }
        public void InitializeMemory (Term term)
        {
            
            // Any term that is not short-term becomes type 2.
            iType = term.bIsShortTerm? 1 : 2;
            cTerm = term;
            objNormal.SetActive (false);
            ulMemory.text = term.TermTitle;
            usIcon.spriteName = term.TermIcon;
            // A locked cell and an unavailable term both show the lock icon. MakePixelPerfect then
            // resizes the sprite to the icon's own pixel size.
            if (IsLocked)
            {
                Debug.Log(1);
                usIcon.spriteName = "main_lock_icon";
                usIcon.MakePixelPerfect();
            }

            else if(!term.IsAvailable)
            {
                Debug.Log(2);
                usIcon.spriteName = "main_lock_icon";
                usIcon.MakePixelPerfect();    
            }
            // Completion is checked only for unlocked terms. The log line reads lcSubjects[0], so
            // the term must hold at least one subject.
            if (!IsLocked)
            {
                usCheck.enabled = PDTerms.IsTermComplete(cTerm);
                Debug.Log("term : " + cTerm.lcSubjects[0].szSubject + " enabled : " + PDTerms.IsTermComplete(cTerm));
            }

            else
            {
                usCheck.enabled = false;
            }


        }

        public void OnSelectedCell()
        {
            // Review cells: a locked cell shows the missing-subjects message and stops. An
            // unlocked cell goes on only when the user is logged in with a "VOC01" code. Logged in
            // without that code, it opens the login popup with viewmode 3; not logged in, it opens
            // the popup with viewmode 0.
            if (cTerm != null)
            {
                Debug.Log("IsLocked : " + IsLocked);
                if (!IsLocked)
                {
                    if (PDLogin.isLogin)
                    {
                        
                        bool isLec = false;
                        for (int i = 0; i < PDLogin.lec_code.Count; i++)
                        {
                            if (PDLogin.lec_code[i] == "VOC01")
                            {
                                isLec = true;

                            }
                        }
                        if (isLec)
                        {

                            if (!cTerm.IsAvailable)
                            {
                                Debug.Log("isLec : true");
                                ShowTermUnavilableMessage();
                                return;
                            }
                        }
                        else
                        {

                            Debug.Log("isLec : false");
                            LoginPopUpView.viewmode = 3;
                            //전역 팝업창 넣기
                            Belvovo.ObjectMap map_param1 = new Belvovo.ObjectMap();
                            //중학 기본 모드가 앱 실행시에 문제 때문에 0 으로 셋팅 함.
                            map_param1.SetValue("game_dialog_modes", 0);
                            AppController.OverlayView(ViewTypes.LoginPopUpView, map_param1);

                            return;
                        }
                    } 
                    else
                    {
                        LoginPopUpView.viewmode = 0;
                        //전역 팝업창 넣기
                        Belvovo.ObjectMap map_param1 = new Belvovo.ObjectMap();
                        //중학 기본 모드가 앱 실행시에 문제 때문에 0 으로 셋팅 함.
                        map_param1.SetValue("game_dialog_modes", 0);
                        AppController.OverlayView(ViewTypes.LoginPopUpView, map_param1);

                        return;
                    }
                }
                else
                {
                    Debug.Log("TEst");
                    ShowTermUnavilableMessage();
                    return;
                }
                
            }
            else
            {
                // Plain cells: a locked cell opens the login popup, with viewmode 3 if logged in
                // and 0 if not. An unlocked cell falls through to selection.
                Debug.Log("IsLocked : " + IsLocked);
                if (IsLocked)
                {
                    if (PDLogin.isLogin)
                    {
                        LoginPopUpView.viewmode = 3;
                    }
                    else
                    {
                        LoginPopUpView.viewmode = 0;
                    }
                    //전역 팝업창 넣기
                    Belvovo.ObjectMap map_param1 = new Belvovo.ObjectMap();
                    //중학 기본 모드가 앱 실행시에 문제 때문에 0 으로 셋팅 함.
                    map_param1.SetValue("game_dialog_modes", 0);
                    AppController.OverlayView(ViewTypes.LoginPopUpView, map_param1);

                    return;

                }
            }

			// Selection toggles on each tap, and the controller at once builds the run parameters
			// and switches to ProcessView.
			bIsSelected = !bIsSelected;
			StudySubjectView.I.cController.OnSelectedCell (this);


            //학습 시간
            AppController.startTime = Convert.ToDateTime(System.DateTime.Now);

            Debug.Log(AppController.startTime);
            Debug.Log(this.transform.GetSiblingIndex());

            // testNum is the sibling index plus a per-grade offset of 1, 56, 111 or 138, the same
            // offsets ReadStudyData uses for record numbers. For example, the third child in
            // GradeB gives 2 + 56 = 58. Review cells are also children of the grid, so they shift
            // the count.
            if (Themes.Current == Themes.GradeA)
            {
                AppController.testNum = this.transform.GetSiblingIndex() + 1;
            }
            else if (Themes.Current == Themes.GradeB)
            {
                AppController.testNum = this.transform.GetSiblingIndex() + 56;
            }
            else if (Themes.Current == Themes.GradeC)
            {
                AppController.testNum = this.transform.GetSiblingIndex() + 111;
            }
            else if (Themes.Current == Themes.GradeD)
            {
                AppController.testNum = this.transform.GetSiblingIndex() + 138;
            }
            else
            {
                AppController.testNum = 0;
            }
        }
        void ShowTermUnavilableMessage()
        {
            // Lists the term's incomplete subjects one per line under a fixed heading. In language
            // 0, Standard terms add each subject's Korean name beneath the English one as NGUI
            // superscript.
            List<Subject> lockedSubjects = cTerm.IncompleteSubjects;
            Debug.Log(cTerm.emCategory);
            string szMessage = "진행을 위해선 다음 주제들을 먼저\n학습 완료해야 합니다.\n";
            string sztitle = string.Empty;
            // Category is tested before iType, so an Irregular term of type 1 is titled Irregular
            // Verb Test. A term that matches no case gets an empty title.
            if (cTerm.emCategory.ToString().Equals("Phrasal"))
            {
                sztitle = "Phrasal Verb Test";
            }
            else if (cTerm.emCategory.ToString().Equals("Irregular"))
            {
                sztitle = "Irregular Verb Test";
            }
            else if(iType == 1)
            {
                sztitle = "Weekly Review";
            }
            else if(iType == 2)
            {
                sztitle = "Long-Term Review";
            }
            for (int i = 0; i < lockedSubjects.Count; i++)
            {
                if (i != 0)
                {
                    szMessage += '\n';
                }
                switch (PlayerData.SettingsLanguage)
                {
                    case 0:
                        if (cTerm.emCategory.ToString().Equals("Standard"))
                        {
                            szMessage += lockedSubjects[i].szSubject + "\n" + "[sup]" + lockedSubjects[i].szKoreanSubject + "[/sup]";
                        }
                        else
                        {
                            szMessage += lockedSubjects[i].szSubject;
                        }
                        break;
                    case 1:
                        szMessage += lockedSubjects[i].szSubject;
                        break;
                }
                    
            }

            MessageBoxOK.Show3(szMessage, sztitle, MessageBoxOK.Types.Ok);
        }
        void ShowNeedSubscriptionMessage()
        {
            // OnSubscriptionPurchase is handed to the box as its callback and starts the purchase.
            MessageBox.Show(
                "해당 기능은 구독 후에 이용하실 수 있습니다. 지금 바로 구매 하시겠습니까?",
                MessageBox.Types.OkCancel,
                2f,
                OnSubscriptionPurchase
            );
        }


        void OnSubscriptionPurchase()
        {
            PDSubscription.Purchase(OnPurchaseResult);
        }


        /// <summary>
        /// On success the whole list is rebuilt through SetupCells, so lock states and check marks
        /// are recomputed.
        /// </summary>
        void OnPurchaseResult(bool isSuccess)
        {
            if (isSuccess)
            {
                StudySubjectView.I.SetupCells();
            }
        }
    }
}
