/*
 * Fills the badge collection screen: for each of three grades it sets every word, weekly-review
 * and long-term-review badge slot to an on or off sprite, shows a trophy when a grade is fully
 * earned, and writes per-grade scores, the total score and study time into the view. Start first
 * caches the slot sprites from the view's child transforms and the three grades from PackManager,
 * then LoadBadge picks a data source. With a network and the data-link setting on, the BadgeInfo
 * coroutine asks the server and passes the returned O/X strings to SetBadge_Online; otherwise, or
 * when the reply has fewer than three entries, SetBadge_Offline reads completion from PDSubjects
 * and PDTerms. The counter fields are shared by both paths and reset before each grade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Networking;
using Belvovo;

[RequireComponent (typeof(BadgeCollectionView))]
public class BadgeCollectionController : MonoBehaviour
{

    /// <summary>
    /// Assigned by LinkGroup, which BadgeCollectionView.Awake calls; Awake and Start here
    /// dereference it, so it must be set before they run.
    /// </summary>
    [HideInInspector] public BadgeCollectionView cView;
    public BadgeCollectionModel cModel;

    /// <summary>
    /// Slot arrays per grade (A, B, C) and badge kind; the sizes add up to 40 + 8 + 7 = 55 for A
    /// and B and 20 + 4 + 3 = 27 for C, the same numbers the full-completion checks use. Start
    /// overwrites each element from the view's children.
    /// </summary>
    public UI2DSprite[] wordASprite = new UI2DSprite[40];
    public UI2DSprite[] wordBSprite = new UI2DSprite[40];
    public UI2DSprite[] wordCSprite = new UI2DSprite[20];
    public UI2DSprite[] weeklyASprite = new UI2DSprite[8];
    public UI2DSprite[] weeklyBSprite = new UI2DSprite[8];
    public UI2DSprite[] weeklyCSprite = new UI2DSprite[4];
    public UI2DSprite[] LongASprite = new UI2DSprite[7];
    public UI2DSprite[] LongBSprite = new UI2DSprite[7];
    public UI2DSprite[] LongCSprite = new UI2DSprite[3];

    /// <summary>
    /// Trophy image per grade, index 0 to 2 for A to C; Start does not fill these, so they must be
    /// wired in the Inspector.
    /// </summary>
    public UI2DSprite[] trophy = new UI2DSprite[3];
    /// <summary>
    /// Scratch state shared by both SetBadge methods: count is the completed badges of the grade
    /// being processed, wordcount, weeklycount and longcount are the next free slot of each kind,
    /// and totalcount sums the scaled scores of all grades.
    /// </summary>
    int count=0;
    int weeklycount = 0;
    int longcount = 0;
    int totalcount=0;
    int wordcount=0;
    /// <summary>
    /// One O/X string per grade from the last server reply that parsed; it is left as it was when a
    /// reply does not parse.
    /// </summary>
    string[] badgeInfo;
    /// <summary>
    /// Grades 0, 1 and 2 of PackManager.Grades, taken in Start; SetBadge_Offline reads their
    /// subject and term lists.
    /// </summary>
    Grade a;
    Grade b;
    Grade c;



    void Start()
    {
        // Slot i takes the i-th child of the matching view container, so the child order in the
        // prefab decides which badge each slot shows, and each container needs at least as many
        // children as its loop count.
        for (int i = 0; i < 40; i++)
        {
            wordASprite[i] = cView.wordA.GetChild(i).GetComponent<UI2DSprite>();
            wordBSprite[i] = cView.wordB.GetChild(i).GetComponent<UI2DSprite>();
        }
        for (int i = 0; i < 20; i++)
        {
            wordCSprite[i] = cView.wordC.GetChild(i).GetComponent<UI2DSprite>();
        }
        for (int i = 0; i < 8; i++)
        {
            weeklyASprite[i] = cView.weeklyA.GetChild(i).GetComponent<UI2DSprite>();
            weeklyBSprite[i] = cView.weeklyB.GetChild(i).GetComponent<UI2DSprite>();
        }
        for(int i=0;i<7;i++)
        {
            LongASprite[i] = cView.longA.GetChild(i).GetComponent<UI2DSprite>();
            LongBSprite[i] = cView.longB.GetChild(i).GetComponent<UI2DSprite>();
        }
        for (int i = 0; i < 4; i++)
        {
            weeklyCSprite[i] = cView.weeklyC.GetChild(i).GetComponent<UI2DSprite>();
        }
        for (int i = 0; i < 3; i++)
        {
            LongCSprite[i] = cView.longC.GetChild(i).GetComponent<UI2DSprite>();
        }



        // Requires PackManager.Grades to hold at least three entries.
        a = PackManager.Grades[0];
        b = PackManager.Grades[1];
        c = PackManager.Grades[2];

        // Grade A's panel is shown first; LoadBadge then fills all three grades, either at once or
        // after the server request completes.
        GradeA();
        LoadBadge();
    }

    /// <summary>
    /// Starts with only grade A's panel visible and all three scrollbars at 0.
    /// </summary>
    void Awake()
    {
        cView.grade[0].SetActive(true);
        cView.grade[1].SetActive(false);
        cView.grade[2].SetActive(false);

        cView.scrollbar[0].value = 0;
        cView.scrollbar[1].value = 0;
        cView.scrollbar[2].value = 0;
    }

    /// <summary>
    /// Decodes each grade's string by character position: positions 5, 11, 18, 25, 32, 39, 46 and
    /// 53 are weekly reviews, 12, 19, 26, 33, 40, 47 and 54 are long-term reviews, and every other
    /// position is a word badge. 'O' sets the next slot of that kind on and counts it, 'X' sets it
    /// off, and any other character is skipped without advancing a slot. A 55-character A string
    /// thus yields 8 weekly, 7 long-term and 40 word slots.
    /// </summary>
    void SetBadge_Online(string[] badeInfo)
    {
        print(badgeInfo[0]);
        print(badgeInfo[1]);
        print(badgeInfo[2]);

        count = 0;
        wordcount = 0;
        totalcount = 0;
        weeklycount = 0;
        longcount = 0;
        for (int i=0;i<badeInfo[0].Length;i++)
        {
            print(i);
            if (badgeInfo[0][i] == 'O')
            {
                if(i==5 || i==11 || i==18 || i==25 ||i==32 || i==39 || i==46 ||i==53)
                {
                    weeklyASprite[weeklycount].sprite2D = cView.weeklyBadgeOn;
                    weeklycount++;
                }
                else if(i==12 || i==19 ||i==26 || i==33 ||i==40 || i==47 ||i==54)
                {
                    LongASprite[longcount].sprite2D = cView.longBadgeOn;
                    longcount++;
                }
                else
                {
                    wordASprite[wordcount].sprite2D = cView.badgeOn;
                    wordcount++;
                }
                count++;
            }
            else if(badgeInfo[0][i]=='X')
            {
                if (i == 5 || i == 11 || i == 18 || i == 25 || i == 32 || i == 39 || i == 46 || i == 53)
                {
                    weeklyASprite[weeklycount].sprite2D = cView.weeklyBadgeOff;
                    weeklycount++;
                }
                else if (i == 12 || i == 19 || i == 26 || i == 33 || i == 40 || i == 47 || i == 54)
                {
                    LongASprite[longcount].sprite2D = cView.longBadgeOff;
                    longcount++;
                }
                else
                {
                    wordASprite[wordcount].sprite2D = cView.badgeOff;
                    wordcount++;
                }

            }
           
        }
        // All 55 badges of grade A lights its trophy; the score is ten points per earned badge, so
        // 55 gives 550 and 30 gives 300.
        if(count==55)
        {
            trophy[0].sprite2D = cView.trophyA;
        }
        else
        {
            trophy[0].sprite2D = cView.trophyOff;
        }
        count = count * 10;
        totalcount += count;
        print("count : " + count);
        cView.scoreA.text = count.ToString();


        // Per-grade counters restart for grade B while totalcount keeps grade A's score.
        count = 0;
        wordcount = 0;
        weeklycount = 0;
        longcount = 0;
        for (int i=0;i<badeInfo[1].Length;i++)
        {
            if (badgeInfo[1][i] == 'O')
            {
                if (i == 5 || i == 11 || i == 18 || i == 25 || i == 32 || i == 39 || i == 46 || i == 53)
                {
                    weeklyBSprite[weeklycount].sprite2D = cView.weeklyBadgeOn;
                    weeklycount++;
                }
                else if (i == 12 || i == 19 || i == 26 || i == 33 || i == 40 || i == 47 || i == 54)
                {
                    LongBSprite[longcount].sprite2D = cView.longBadgeOn;
                    longcount++;
                }
                else
                {
                    wordBSprite[wordcount].sprite2D = cView.badgeOn;
                    wordcount++;
                }
                count++;
            }
            else if (badgeInfo[1][i] == 'X')
            {
                if (i == 5 || i == 11 || i == 18 || i == 25 || i == 32 || i == 39 || i == 46 || i == 53)
                {
                    weeklyBSprite[weeklycount].sprite2D = cView.weeklyBadgeOff;
                    weeklycount++;
                }
                else if (i == 12 || i == 19 || i == 26 || i == 33 || i == 40 || i == 47 || i == 54)
                {
                    LongBSprite[longcount].sprite2D = cView.longBadgeOff;
                    longcount++;
                }
                else
                {
                    wordBSprite[wordcount].sprite2D = cView.badgeOff;
                    wordcount++;
                }
            }
            
        }
        if (count == 55)
        {
            trophy[1].sprite2D = cView.trophyB;
        }
        else
        {
            trophy[1].sprite2D = cView.trophyOff;
        }
        count = count * 10;
        totalcount += count;
        print("count : "+count);
        cView.scoreB.text = count.ToString();


        wordcount = 0;
        count = 0;
        weeklycount = 0;
        longcount = 0;
        // Grade C is shorter: a 27-character string has weekly reviews at 5, 11, 18 and 25 and
        // long-term reviews at 12, 19 and 26, leaving 20 word positions.
        for (int i=0;i<badeInfo[2].Length;i++)
        {
            if (badgeInfo[2][i] == 'O')
            {
                if (i == 5 || i == 11 || i == 18 || i == 25 || i == 32 || i == 39 || i == 46 || i == 53)
                {
                    weeklyCSprite[weeklycount].sprite2D = cView.weeklyBadgeOn;
                    weeklycount++;
                }
                else if (i == 12 || i == 19 || i == 26 || i == 33 || i == 40 || i == 47 || i == 54)
                {
                    LongCSprite[longcount].sprite2D = cView.longBadgeOn;
                    longcount++;
                }
                else
                {
                    wordCSprite[wordcount].sprite2D = cView.badgeOn;
                    wordcount++;
                }
                count++;
            }
            else if (badgeInfo[2][i] == 'X')
            {
                if (i == 5 || i == 11 || i == 18 || i == 25 || i == 32 || i == 39 || i == 46 || i == 53)
                {
                    weeklyCSprite[weeklycount].sprite2D = cView.weeklyBadgeOff;
                    weeklycount++;
                }
                else if (i == 12 || i == 19 || i == 26 || i == 33 || i == 40 || i == 47 || i == 54)
                {
                    LongCSprite[longcount].sprite2D = cView.longBadgeOff;
                    longcount++;
                }
                else
                {
                    wordCSprite[wordcount].sprite2D = cView.badgeOff;
                    wordcount++;
                }
            }


        }
        // 27 is grade C's full count (20 word + 4 weekly + 3 long-term).
        if (count == 27)
        {
            trophy[2].sprite2D = cView.trophyC;
        }
        else
        {
            trophy[2].sprite2D = cView.trophyOff;
        }
        count = count * 10;
        print("count : " + count);
        totalcount += count;
        cView.scoreC.text = count.ToString();

        // Written once all three grades are added; for example 550 + 550 + 270 shows 1370.
        cView.totalScore.text = totalcount.ToString();

        // Study time is refreshed on the online path as well as the offline one.
        TotalTime();
    }

    /// <summary>
    /// Local counterpart of SetBadge_Online: subject j fills word slot j, and only terms titled
    /// exactly "Weekly Review" or "Long-Term Review" fill the next weekly or long-term slot, other
    /// terms being ignored. Completed subjects and reviews all add to count, with the same trophy
    /// thresholds (55, 55, 27) and ten points per badge.
    /// </summary>
    void SetBadge_Offline()
    {
        // wordcount needs no reset here because word slots are indexed by subject position.
        count = 0;


        totalcount = 0;

        weeklycount = 0;
        longcount = 0;
        // A grade's subject count must not exceed its word slot array, 40 for A and B and 20 for
        // C.
        for (int j = 0; j < a.lcSubjects.Count; j++)
        {
            if (PDSubjects.IsSubjectComplete(a.lcSubjects[j]))
            {
                wordASprite[j].sprite2D = cView.badgeOn;
                count++;
            }
            else
            {
                wordASprite[j].sprite2D = cView.badgeOff;
            }
        }
        for (int i = 0; i < a.lcTerms.Count; i++)
        {
            if (a.lcTerms[i].TermTitle == "Weekly Review")
            {
                if (PDTerms.IsTermComplete(a.lcTerms[i]))
                {
                    weeklyASprite[weeklycount].sprite2D = cView.weeklyBadgeOn;
                    count++;
                }
                else
                {
                    weeklyASprite[weeklycount].sprite2D = cView.weeklyBadgeOff;
                }
                weeklycount++;
            }
            else if(a.lcTerms[i].TermTitle=="Long-Term Review")
            {
                if(PDTerms.IsTermComplete(a.lcTerms[i]))
                {
                    LongASprite[longcount].sprite2D = cView.longBadgeOn;
                    count++;
                }
                else
                {
                    LongASprite[longcount].sprite2D = cView.longBadgeOff;
                }
                longcount++;
            }
            
        }
        if (count == 55)
        {
            trophy[0].sprite2D = cView.trophyA;
        }
        else
        {
            trophy[0].sprite2D = cView.trophyOff;
        }
        count = count * 10;
        totalcount += count;
        cView.scoreA.text = count.ToString();


        count = 0;
        weeklycount = 0;
        longcount = 0;

        for (int j = 0; j < b.lcSubjects.Count; j++)
        {
            if (PDSubjects.IsSubjectComplete(b.lcSubjects[j]))
            {
                wordBSprite[j].sprite2D = cView.badgeOn;
                count++;
            }
            else
            {
                wordBSprite[j].sprite2D = cView.badgeOff;
            }
        }
        for (int i = 0; i < b.lcTerms.Count; i++)
        {
            if (b.lcTerms[i].TermTitle == "Weekly Review")
            {
                if (PDTerms.IsTermComplete(b.lcTerms[i]))
                {
                    weeklyBSprite[weeklycount].sprite2D = cView.weeklyBadgeOn;
                    count++;
                }
                else
                {
                    weeklyBSprite[weeklycount].sprite2D = cView.weeklyBadgeOff;
                }
                weeklycount++;
            }
            else if (b.lcTerms[i].TermTitle == "Long-Term Review")
            {
                if (PDTerms.IsTermComplete(b.lcTerms[i]))
                {
                    LongBSprite[longcount].sprite2D = cView.longBadgeOn;
                    count++;
                }
                else
                {
                    LongBSprite[longcount].sprite2D = cView.longBadgeOff;
                }
                longcount++;
            }
            
        }
        if (count == 55)
        {
            trophy[1].sprite2D = cView.trophyB;
        }
        else
        {
            trophy[1].sprite2D = cView.trophyOff;
        }
        count = count * 10;
        totalcount += count;
        cView.scoreB.text = count.ToString();


        count = 0;
        weeklycount = 0;
        longcount = 0;
        for (int j = 0; j < c.lcSubjects.Count; j++)
        {
            if (PDSubjects.IsSubjectComplete(c.lcSubjects[j]))
            {
                wordCSprite[j].sprite2D = cView.badgeOn;
                count++;
            }
            else
            {
                wordCSprite[j].sprite2D = cView.badgeOff;
            }
        }
        for (int i = 0; i < c.lcTerms.Count; i++)
        {
            Debug.Log("Grade c " + i + " : " + c.lcTerms[i].TermTitle);
            Debug.Log("Grade c " + i + "  complete? : " +PDTerms.IsTermComplete(c.lcTerms[i]));
            if (c.lcTerms[i].TermTitle == "Weekly Review")
            {
                if (PDTerms.IsTermComplete(c.lcTerms[i]))
                {
                    weeklyCSprite[weeklycount].sprite2D = cView.weeklyBadgeOn;

                    count++;
                }
                else
                {
                    weeklyCSprite[weeklycount].sprite2D = cView.weeklyBadgeOff;
                }
                weeklycount++;
            }
            else if (c.lcTerms[i].TermTitle == "Long-Term Review")
            {
                if (PDTerms.IsTermComplete(c.lcTerms[i]))
                {
                    LongCSprite[longcount].sprite2D = cView.longBadgeOn;
                    count++;
                }
                else
                {
                    LongCSprite[longcount].sprite2D = cView.longBadgeOff;
                }
                longcount++;
            }
            
        }
        if (count == 27)
        {
            trophy[2].sprite2D = cView.trophyC;
        }
        else
        {
            trophy[2].sprite2D = cView.trophyOff;
        }

        count = count * 10;
        totalcount += count;
        // Here the total label is written after grade C is added, before grade C's own label.
        cView.totalScore.text = totalcount.ToString();
        cView.scoreC.text = count.ToString();

        TotalTime();
    }

    /// <summary>
    /// Opens the database, reads the stored study time into the view's label and closes the
    /// database again.
    /// </summary>
    public void TotalTime()
    {
        AppController.db.OpenDB("VOCA_TEST.db");
        cView.totalTime.text = AppController.LoadStudyTime();
        AppController.db.CloseDB();
    }

    /// <summary>
    /// Tab handlers: each shows one grade's panel, hides the other two and resets only the shown
    /// panel's scrollbar to 0.
    /// </summary>
    public void GradeA()
    {
        cView.grade[0].SetActive(true);
        cView.grade[1].SetActive(false);
        cView.grade[2].SetActive(false);

        cView.scrollbar[0].value = 0;
    }
    public void GradeB()
    {
        cView.grade[0].SetActive(false);
        cView.grade[1].SetActive(true);
        cView.grade[2].SetActive(false);

        cView.scrollbar[1].value = 0;
    }
    public void GradeC()
    {
        cView.grade[0].SetActive(false);
        cView.grade[1].SetActive(false);
        cView.grade[2].SetActive(true);

        cView.scrollbar[2].value = 0;
    }

    /// <summary>
    /// Forwards to AppController.TransitionView with false as the second argument and the optional
    /// parameters.
    /// </summary>
    void ShowView(ViewTypes viewType, ObjectMap parameters = null)
    {
        AppController.TransitionView(viewType, false, parameters);
    }



    /// <summary>
    /// Joins PDLogin.al_idx with commas and no trailing comma (3, 7 and 9 become "3,7,9"), posts it
    /// with the device, login and session ids, and on success copies each badge_list[i].badge_info
    /// into badgeInfo. On a network error only the error is logged and neither SetBadge method
    /// runs, so the slots keep whatever sprites they already had.
    /// </summary>
    IEnumerator BadgeInfo()
    {
        print("BadegeStart");

        string alIdxs = string.Empty;
        for (int i = 0; i < PDLogin.al_idx.Count; i++)
        {
            if (i == PDLogin.al_idx.Count - 1)
            {
                alIdxs += PDLogin.al_idx[i];
            }
            else
            {
                alIdxs += PDLogin.al_idx[i] + ",";
            }
        }

        print(alIdxs);

        WWWForm form = new WWWForm();
        form.AddField("proc_flag", "BADGE_CALL");
        form.AddField("unit_id", SystemInfo.deviceUniqueIdentifier);
        form.AddField("pdt_id", "AP100002");
        form.AddField("user_id", PDLogin.id);
        form.AddField("sess_id", PDLogin.sess_id);
        form.AddField("al_idxs", alIdxs);

        UnityWebRequest request = UnityWebRequest.Post(PDLogin.BASE_URL + "appDataCommService.php", form);
        // Waits for the request to finish before its result is read.
        yield return request.Send();

        if (request.isError)
        {
            Debug.Log(request.error);
        }
        else
        {
            Debug.Log(request.downloadHandler.text);
            JSONNode valuejson = JSON.Parse(request.downloadHandler.text);

            // If parsing fails, badgeInfo keeps its previous value, which can be null.
            if (valuejson != null)
            {
                Debug.Log(valuejson["badge_list"]);
                // One entry per badge_list element in reply order; SetBadge_Online treats entry 0
                // as grade A, 1 as B and 2 as C.
                badgeInfo = new string[valuejson["badge_list"].Count];

                for (int i = 0; i < valuejson["badge_list"].Count; i++)
                {

                    badgeInfo[i] = valuejson["badge_list"][i]["badge_info"].Value.ToString();
                }
            }
            // SetBadge_Online reads grades 0 to 2; a reply without all three shows the local progress.
            if (badgeInfo != null && badgeInfo.Length >= 3)
            {
                SetBadge_Online(badgeInfo);
            }
            else
            {
                SetBadge_Offline();
            }
        }
        // Reached on both the error and the success path once the reply is handled.
        request.Dispose();
    }

    /// <summary>
    /// The online request runs only when internetReachability is not NotReachable and
    /// PlayerData.SettingsDataLink is true; every other case fills the badges from local progress
    /// at once.
    /// </summary>
    public void LoadBadge()
    {
        if (Application.internetReachability.ToString() != "NotReachable")
        {
            if (PlayerData.SettingsDataLink)
            {
                // Started by name, so it can also be stopped by name.
                StartCoroutine("BadgeInfo");
            }
            else
            {
                SetBadge_Offline();
            }
        }
        else
        {
            SetBadge_Offline();
        }
    }


    #region EntryPoints

    /// <summary>
    /// This function links the Singleton classes together,
    /// and performs any other setup work that should be done before Awake().
    /// </summary>
    public void LinkGroup(BadgeCollectionView view, BadgeCollectionModel model)
    {
        cView = view;
        cModel = model;
    }

    #endregion
}
