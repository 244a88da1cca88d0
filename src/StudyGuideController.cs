/*
 * Drives a paged help screen with five panels in cView.guides. Guide1 to Guide5 each show one
 * panel, hide the rest, set the shared page counter to 0 and show that panel's first image and
 * dot. GuideNext and GuidePrev then move the counter within the active panel and redraw its image,
 * scroll position and dots. Panel k, for k from 1 to 4, uses ut_guide[k-1], guide_dots[k-1] and
 * scrollbar[k]; panel 0 has no pages and no arrows.
 */
using UnityEngine;
using SimpleJSON;

[RequireComponent(typeof(StudyGuideView))]
public class StudyGuideController : MonoBehaviour
{
    [HideInInspector]
    public StudyGuideView cView;
    #region Inspector Vars
    public StudyGuideModel cModel;

    #region Guide변수     

    /// <summary>
    /// Page index within the active panel, shared by all panels; each GuideN call sets it back to
    /// 0.
    /// </summary>
    int count;

    #endregion
    #endregion

    #region Guide
    /// <summary>
    /// Opening state: only panel 0 is shown and both arrows are hidden; cView must already be set
    /// when Awake runs.
    /// </summary>
    void Awake()
    {
        cView.guides[0].SetActive(true);
        cView.guides[1].SetActive(false);
        cView.guides[2].SetActive(false);
        cView.guides[3].SetActive(false);
        cView.guides[4].SetActive(false);
        cView.btn_prev.SetActive(false);
        cView.btn_next.SetActive(false);
    }
    /// <summary>
    /// Returns to the opening state and also rewinds scrollbar[0].
    /// </summary>
    public void Guide1()
    {
        cView.guides[0].SetActive(true);
        cView.guides[1].SetActive(false);
        cView.guides[2].SetActive(false);
        cView.guides[3].SetActive(false);
        cView.guides[4].SetActive(false);
        cView.btn_prev.SetActive(false);
        cView.btn_next.SetActive(false);
        cView.scrollbar[0].value = 0f;
        count = 0;
    }
    /// <summary>
    /// Panel 1 starts on guide2Img[0] with the next arrow shown and the previous arrow hidden.
    /// </summary>
    public void Guide2()
    {
        cView.guides[0].SetActive(false);
        cView.guides[1].SetActive(true);
        cView.guides[2].SetActive(false);
        cView.guides[3].SetActive(false);
        cView.guides[4].SetActive(false);
        cView.btn_prev.SetActive(false);
        cView.btn_next.SetActive(true);        
        cView.ut_guide[0].sprite2D = cView.guide2Img[0];
        count = 0;
        // Lights the first dot: child 0 gets dot_on and every other child gets dot_off.
        for (int i = 0; i < cView.guide_dots[0].childCount; i++)
        {
            if (i == 0)
            {
                cView.guide_dots[0].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
            }
            else
            {
                cView.guide_dots[0].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
            }
        }

    }
    /// <summary>
    /// Panel 2 resets the same way, and also rewinds scrollbar[2] and shows guide3Img[0].
    /// </summary>
    public void Guide3()
    {
        cView.guides[0].SetActive(false);
        cView.guides[1].SetActive(false);
        cView.guides[2].SetActive(true);
        cView.guides[3].SetActive(false);
        cView.guides[4].SetActive(false);
        cView.btn_prev.SetActive(false);
        cView.btn_next.SetActive(true);
        cView.scrollbar[2].value = 0f;
        count = 0;
        cView.ut_guide[1].sprite2D = cView.guide3Img[0];
        for (int i = 0; i < cView.guide_dots[1].childCount; i++)
        {
            if (i == 0)
            {
                cView.guide_dots[1].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
            }
            else
            {
                cView.guide_dots[1].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
            }
        }
    }

    /// <summary>
    /// Panel 3 resets with scrollbar[3], guide4Img[0] and the third dot row.
    /// </summary>
    public void Guide4()
    {
        cView.guides[0].SetActive(false);
        cView.guides[1].SetActive(false);
        cView.guides[2].SetActive(false);
        cView.guides[3].SetActive(true);
        cView.guides[4].SetActive(false);
        cView.btn_prev.SetActive(false);
        cView.btn_next.SetActive(true);
        cView.scrollbar[3].value = 0f;
        cView.ut_guide[2].sprite2D = cView.guide4Img[0];
        count = 0;
        for (int i = 0; i < cView.guide_dots[2].childCount; i++)
        {
            if (i == 0)
            {
                cView.guide_dots[2].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
            }
            else
            {
                cView.guide_dots[2].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
            }

        }
    }

    /// <summary>
    /// Panel 4 resets with scrollbar[4], guide5Img[0] and the fourth dot row.
    /// </summary>
    public void Guide5()
    {

        cView.guides[0].SetActive(false);
        cView.guides[1].SetActive(false);
        cView.guides[2].SetActive(false);
        cView.guides[3].SetActive(false);
        cView.guides[4].SetActive(true);
        cView.btn_prev.SetActive(false);
        cView.btn_next.SetActive(true);
        cView.scrollbar[4].value = 0f;
        cView.ut_guide[3].sprite2D = cView.guide5Img[0];
        count = 0;
        for (int i = 0; i < cView.guide_dots[3].childCount; i++)
        {
            if (i == 0)
            {
                cView.guide_dots[3].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
            }
            else
            {
                cView.guide_dots[3].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
            }
        }
    }

    /// <summary>
    /// Checks panels 1 to 4 in order and acts on the first active one; with panel 0 active, only
    /// the previous arrow changes.
    /// </summary>
    public void GuideNext()
    {

        cView.btn_prev.SetActive(true);
        // Panel 1 has two pages, count 0 and 1; reaching the last page hides the next arrow.
        if (cView.guides[1].activeSelf)
        {
            // count stops at 1, so further taps on the last page redraw the same page.
            if (count < 1)
            {
                count++;
                cView.btn_next.SetActive(true);
            }
            if (count == 1)
            { 
                cView.btn_next.SetActive(false);
            }   
            // guide2Img needs an entry for every page, here at least two.
            cView.ut_guide[0].sprite2D = cView.guide2Img[count];           
            cView.scrollbar[1].value = 0f;
            // The dot whose child index equals count gets dot_on and all others get dot_off.
            for (int i = 0; i < cView.guide_dots[0].childCount; i++)
            {
                if (i == count)
                {
                    cView.guide_dots[0].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
                }
                else
                {
                    cView.guide_dots[0].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
                }
            }

        }
        else if (cView.guides[2].activeSelf)
        {
            // Panel 2 has eight pages, 0 to 7. Example: at 6, next moves to 7, hides the next
            // arrow, shows guide3Img[7] and lights dot 7.
            if (count < 7)
            {
                count++;
                cView.btn_next.SetActive(true);
            }
            if (count == 7)
            {
                cView.btn_next.SetActive(false);
            }
            cView.ut_guide[1].sprite2D = cView.guide3Img[count];
            cView.scrollbar[2].value = 0f;
            for (int i = 0; i < cView.guide_dots[1].childCount; i++)
            {
                if (i == count)
                {
                    cView.guide_dots[1].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
                }
                else
                {
                    cView.guide_dots[1].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
                }
            }

        }
        else if (cView.guides[3].activeSelf)
        {
            // Panel 3 has five pages, 0 to 4, and guide4Img needs that many entries.
            if (count < 4)
            {
                count++;
                cView.btn_next.SetActive(true);
            }
            if (count == 4)
            {
                cView.btn_next.SetActive(false);
            }
            cView.ut_guide[2].sprite2D = cView.guide4Img[count];
            cView.scrollbar[3].value = 0f;
            for (int i = 0; i < cView.guide_dots[2].childCount; i++)
            {
                if (i == count)
                {
                    cView.guide_dots[2].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
                }
                else
                {
                    cView.guide_dots[2].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
                }
            }

        }
        else if (cView.guides[4].activeSelf)
        {
            // Panel 4 has three pages, 0 to 2, and guide5Img needs that many entries.
            if (count < 2)
            {
                count++;
                cView.btn_next.SetActive(true);
            }
            if (count == 2)
            {
                cView.btn_next.SetActive(false);
            }
            cView.ut_guide[3].sprite2D = cView.guide5Img[count];
            cView.scrollbar[4].value = 0f;
            for (int i = 0; i < cView.guide_dots[3].childCount; i++)
            {
                if (i == count)
                {
                    cView.guide_dots[3].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
                }
                else
                {
                    cView.guide_dots[3].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
                }
            }
        }
    }
    /// <summary>
    /// Goes back one page within the active panel without changing panels; count never goes below
    /// 0.
    /// </summary>
    public void GuidePrev()
    {
        if (count > 0)
        {
            count--;
        }
        // The previous arrow is hidden on the first page, and the next arrow is always shown
        // because an earlier page always has one after it.
        if (count == 0)
        {
            cView.btn_prev.SetActive(false);
        }
        else
        {
            cView.btn_prev.SetActive(true);
        }
        cView.btn_next.SetActive(true);
        // Uses the same panel order and the same image, scrollbar and dot mapping as GuideNext.
        if (cView.guides[1].activeSelf)
        {
            cView.ut_guide[0].sprite2D = cView.guide2Img[count];          
            cView.scrollbar[1].value = 0f;
            for (int i = 0; i < cView.guide_dots[0].childCount; i++)
            {
                if (i == count)
                {
                    cView.guide_dots[0].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
                }
                else
                {
                    cView.guide_dots[0].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
                }
            }

        }
        else if (cView.guides[2].activeSelf)
        {
            cView.ut_guide[1].sprite2D = cView.guide3Img[count];
            cView.scrollbar[2].value = 0f;
            for (int i = 0; i < cView.guide_dots[1].childCount; i++)
            {
                if (i == count)
                {
                    cView.guide_dots[1].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
                }
                else
                {
                    cView.guide_dots[1].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
                }
            }

        }
        else if (cView.guides[3].activeSelf)
        {
            cView.ut_guide[2].sprite2D = cView.guide4Img[count];
            cView.scrollbar[3].value = 0f;
            for (int i = 0; i < cView.guide_dots[2].childCount; i++)
            {
                if (i == count)
                {
                    cView.guide_dots[2].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
                }
                else
                {
                    cView.guide_dots[2].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
                }
            }

        }
        else if (cView.guides[4].activeSelf)
        {
            cView.ut_guide[3].sprite2D = cView.guide5Img[count];
            cView.scrollbar[4].value = 0f;
            for (int i = 0; i < cView.guide_dots[3].childCount; i++)
            {
                if (i == count)
                {
                    cView.guide_dots[3].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_on;
                }
                else
                {
                    cView.guide_dots[3].GetChild(i).GetComponent<UI2DSprite>().sprite2D = cView.dot_off;
                }
            }
        }
        if (count == 0) {
            cView.btn_prev.SetActive(false);
        }
    }
    #endregion


    #region Methods: Object Setup/Destroy
    /* ---------------------
	 * Unity object lifecycle
	 * --------------------- */

    #endregion
    public void LinkGroup(StudyGuideView view, StudyGuideModel model)
    {
        // Stores the view and model; every guide method reaches its panels, images and dots
        // through cView.
        cView = view;
        cModel = model;
    }
}
