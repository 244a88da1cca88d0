/*
 * Subject list screen for one grade. Awake publishes the instance, links the model and controller
 * and sets a top menu with a home button; LateAwake stores the parameters and builds the list.
 * SetupCells clears the grid and the model's subjects, then fills both for the grade chosen by the
 * model's TargetMode, mixing plain subject cells with review cells. ReadStudyData, started by
 * StartLoadDB, pulls study records for four grades from the server into the local database and
 * then rebuilds the view.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belvovo;
using Mono.Data.SqliteClient;
using SimpleJSON;
using UnityEngine.Networking;


#endregion

//참고: 
//static 변수: 어디서든지 참조 가능

public class StudySubjectView : BaseView
{

    [Space(35f)]
    public static StudySubjectView I;

    public StudySubjectModel cModel;
    [HideInInspector]
    public StudySubjectController cController;
    const string cszResourcePath = "P_StudySubjectView";

	/// Prefabs
	public GameObject pfCell;
	public UIGrid ugHolder;
	public UIScrollView usvHolder;

    /// <summary>
    /// The start number becomes each plain cell's index, which sets its displayed number and its
    /// lock check; grade D cells start at 0.
    /// </summary>
    public int gradeA_StartNum = 0;
    public int gradeB_StartNum = 40;
    public int gradeC_StartNum = 80;

    /// <summary>
    /// Shown while ReadStudyData downloads.
    /// </summary>
    public GameObject dark;


    public override void Awake()
    {
        I = this;

        base.Awake();


        cModel = new StudySubjectModel();
        cController = GetComponent<StudySubjectController>();
        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);


        TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetHomeButton(true);
        TopMenuView.I.ApplyThemeColor(Themes.Current);
    }


    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);

        cModel.LinkParameters(parameters);
        SetupView();
    }


    public override void OnDestroy()
    {
    }


    public override ViewTypes GetViewType()
    {
        return ViewTypes.StudySubjectView;
    }


    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    #region 사용자 지정 함수


    public void SetupView()
    {
        SetupCells();



        // After the cells are added, the grid is repositioned and the scroll view reset so the
        // list starts at its first row.
        ugHolder.Reposition();
        usvHolder.ResetPosition();

    }

    public void SetupCells()
    {
        // Old cells and subjects are cleared first so that calling this again, for example after a
        // purchase, does not duplicate them.
        RemoveCells();
        cModel.lcSubjects.Clear();

		// Grades 0 to 2 of PackManager.Grades use the standard layout with their start numbers,
		// and grade 3 uses the special layout. Any other mode leaves the list empty.
		switch (cModel.TargetMode) {
		case ViewTargets.StudyGradeA:
			TopMenuController.SetTextTitle("3, 4학년");   
			SetupStandardCells (PackManager.Grades [0], gradeA_StartNum);
			break;
		case ViewTargets.StudyGradeB:
			TopMenuController.SetTextTitle("5, 6학년");
			SetupStandardCells (PackManager.Grades [1], gradeB_StartNum);
			break;
		case ViewTargets.StudyGradeC:
			TopMenuController.SetTextTitle("예비 중학");
			SetupStandardCells (PackManager.Grades [2], gradeC_StartNum);
			break;
		case ViewTargets.StudyGradeD:
				TopMenuController.SetTextTitle("불규칙 변화 동사 / 구동사");
				SetupSpecialCells (PackManager.Grades [3]);
			break;
		}
    }

    public void RemoveCells()
    {
        NGUITools.DestroyChildren(ugHolder.transform);
        usvHolder.ResetPosition();
    }

    void SetupStandardCells (Grade grade, int startNum)
	{
		
		List<Subject> lcPDSubjects = grade.lcSubjects;
		int iSpecialCellCount = 0;

		for (int i = 0; i < lcPDSubjects.Count; i++) {
			cModel.lcSubjects.Add (lcPDSubjects [i]);

			// Review cells follow the 5th and 10th subject of every ten. iCellNum is (i+1)%10, so
			// i = 4, 9, 14 and 19 give 5, 0, 5 and 0.
			StudySubjectGroup.StudySubjectCell cell = CreateNormalCell (i+startNum, lcPDSubjects [i]);
			int iCellNum = (i + 1) % 10;

			// First review cell: FindTerm over the last five subjects, from i-4 to i+1. For
			// example, i = 4 gives 0 to 5 and i = 9 gives 5 to 10.
			if (iCellNum == 5 || ( iCellNum == 0 && i >= 5)) {
				cell = CreateMemoryCell (PackManager.FindTerm(lcPDSubjects [i].cOwner, i - 4, i + 1));
			}
			// Second review cell, from the 10th subject on. Its start, i-(9+5k) with k counting
			// earlier second cells, always works out to 0: i = 9 with k = 0 gives 0, and i = 14
			// with k = 1 gives 0. So it covers every subject from the first up to i+1.
			if ( (iCellNum == 0 && i >= 6) || (iCellNum == 5 && i >= 6) ) {
				cell = CreateMemoryCell (PackManager.FindTerm (lcPDSubjects [i].cOwner, i - (9 + iSpecialCellCount * 5), i + 1));
				iSpecialCellCount++;
			}
		}
	}
	void SetupSpecialCells (Grade grade)
    {
        
		List<Subject> lcPDSubjects = grade.lcSubjects;

		// The special layout needs at least four subjects. It adds the first four, then a review
		// cell for the term one index before GetLastIndex, then the remaining subjects, and
		// finally a cell for the last term.
		for (int i = 0; i < 4; i++) {
			Subject sub = lcPDSubjects [i];
			cModel.lcSubjects.Add (sub);
			CreateNormalCell (i, lcPDSubjects [i]);
		}

		CreateMemoryCell (PackManager.Terms[PackManager.Terms.GetLastIndex()-1]);

		for (int i = 4; i < lcPDSubjects.Count; i++) {
			Subject sub = lcPDSubjects [i];
			cModel.lcSubjects.Add (sub);

			CreateNormalCell (i, lcPDSubjects [i]);
		}

		CreateMemoryCell (PackManager.Terms.GetLast());



	}


	/// <summary>
	/// Both creators add the same prefab as a child of the grid and differ only in which
	/// initializer they call.
	/// </summary>
	StudySubjectGroup.StudySubjectCell CreateNormalCell (int inx, Subject subject)
	{

		StudySubjectGroup.StudySubjectCell cell = NGUITools.AddChild (
			                                         ugHolder.gameObject,
			                                         pfCell
		                                         ).GetComponent<StudySubjectGroup.StudySubjectCell> ();
		
		
		cell.InitializeNormal (inx, subject);

		
		return cell;
	}
	StudySubjectGroup.StudySubjectCell CreateMemoryCell (Term term)
    {
        StudySubjectGroup.StudySubjectCell cell = NGUITools.AddChild(
                                                    ugHolder.gameObject,
                                                    pfCell
                                                ).GetComponent<StudySubjectGroup.StudySubjectCell> ();


		cell.InitializeMemory (term);

        return cell;
    }

    #endregion


    /// <summary>
    /// Sends one POST per grade i from 0 to 3, each with the login id, session, device id and
    /// al_idx[i], so al_idx needs four entries. A network error is only logged, and the loop moves
    /// on to the next grade.
    /// </summary>
    IEnumerator ReadStudyData()
    {
        dark.SetActive(true);

        int no_count = 0;
        for (int i = 0; i < 4; i++)
        {
            WWWForm form = new WWWForm();
            form.AddField("proc_flag", "STUDY_CALL");
            form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
            form.AddField("user_id", PDLogin.id);
            form.AddField("pdt_id", "AP100002");
            form.AddField("sess_id", PDLogin.sess_id);
            form.AddField("al_idx", PDLogin.al_idx[i]);

            UnityWebRequest request = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);
            yield return request.Send();

            #region network error
            if (request.isError)
            {
                Debug.Log(request.error);
            }
            #endregion
            else
            {
                Debug.Log(request.downloadHandler.text);


                var json = SimpleJSON.JSON.Parse(request.downloadHandler.text);


                if (json != null)
                {

                    string[] query1 =
                    {
                        "prg_idx",
                        "unit",
                        "ps_idx",
                        "sec_no",
                        "attend_time",
                        "attend_cnt",
                        "attend_first_date",
                        "attend_last_date",
                        "is_passed",
                        "pass_date",
                        "score",
                        "test_result",
                        "incorrect_word_list",
                        "study_word_cnt",
                        "correct_word_cnt",
                        "correct_word_list",
                    };
                    string[] data1 = new string[16];

                    AppController.db.OpenDB(AppController.dbName);
                    // The 16 values are copied into data1 in the same order as the column names in
                    // query1, and the same data1 array is refilled for every record.
                    for (int j = 0; j < json["cmi_list"].Count; j++)
                    {
                        data1[0] = json["cmi_list"][j]["prg_idx"].Value;
                        data1[1] = json["cmi_list"][j]["unit"].Value;
                        data1[2] = json["cmi_list"][j]["ps_idx"].Value;
                        data1[3] = json["cmi_list"][j]["sec_no"].Value;
                        data1[4] = json["cmi_list"][j]["attend_time"].Value;
                        data1[5] = json["cmi_list"][j]["attend_cnt"].Value;
                        data1[6] = json["cmi_list"][j]["attend_first_date"].Value;
                        data1[7] = json["cmi_list"][j]["attend_last_date"].Value;
                        data1[8] = json["cmi_list"][j]["is_passed"].Value;
                        data1[9] = json["cmi_list"][j]["pass_date"].Value;
                        data1[10] = json["cmi_list"][j]["score"].Value;
                        data1[11] = json["cmi_list"][j]["test_result"].Value;
                        data1[12] = json["cmi_list"][j]["incorrect_word_list"].Value;
                        data1[13] = json["cmi_list"][j]["study_word_cnt"].Value;
                        data1[14] = json["cmi_list"][j]["correct_word_cnt"].Value;
                        data1[15] = json["cmi_list"][j]["correct_word_list"].Value;


                        // The record number is j plus the grade offset 1, 56, 111 or 138, the same
                        // offsets StudySubjectCell uses for testNum. For example, grade index 1
                        // with record j = 0 gives 56.
                        if (i == 0)
                        {
                            no_count = j + 1;
                        }
                        else if (i == 1)
                        {
                            no_count = j + 56;
                        }
                        else if (i == 2)
                        {
                            no_count = j + 111;
                        }
                        else if (i == 3)
                        {
                            no_count = j + 138;
                        }

                        AppController.LoadStudyData(query1, data1, no_count.ToString());
                    }
                    // LoadTermData runs once per parsed response, after all of that grade's
                    // records.
                    AppController.LoadTermData();

                }
            }
            request.Dispose();
        }

        // The overlay hides and the list is rebuilt with the new data only after all four requests
        // have finished.
        dark.SetActive(false);
        SetupView();
    }



    public void StartLoadDB()
    {
        StartCoroutine("ReadStudyData");        
    }


    public static BaseView Initializer(ObjectMap parameters)
    {
        // Loads the prefab under Root.Object and passes the parameters on through CallLateAwake.
        StudySubjectView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<StudySubjectView>();
        view.CallLateAwake(parameters);
        return view;
    }


    public static ObjectMap Destroyer()
    {
        return null;
    }
}
