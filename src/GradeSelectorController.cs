/*
 * Drives the grade selection screen: grade buttons toggle flags in the model, and the next step
 * passes those flags, with the stored parameters, to the subject selector. The mode read from the
 * parameters decides both the back target and which learning mode the subject selector receives.
 * In every mode but Home, a grade press moves on at once without the next button.
 */
using UnityEngine;

/// GradeSelectorController
/// 
/// The controller for the GradeSelectorView.
[RequireComponent(typeof(GradeSelectorView))]
public class GradeSelectorController : MonoBehaviour
{
    [HideInInspector] public GradeSelectorView          cView;                      /// The view of this MVC.
    public GradeSelectorModel                           cModel;                     /// The model of this MVC.

    /// <summary>
    /// Link this MVC groups together.
    /// </summary>
    public void LinkGroup(GradeSelectorView view, GradeSelectorModel model)
    {
        cView = view;
        cModel = model;
    }

    /// <summary>
    /// Any mode outside the three cases leaves viewType at None; the selections go back with the
    /// parameters.
    /// </summary>
    public void OnTopMenuBack()
    {
        ViewTypes viewType = ViewTypes.None;
        switch (cModel.ViewMode)
        {
            case (int)GradeSelectorModes.RandomExam: viewType = ViewTypes.MainView; break;
            case (int)GradeSelectorModes.WritingPractice: viewType = ViewTypes.MainView; break;
            case (int)GradeSelectorModes.Home: viewType = ViewTypes.WordRangeSelectorView; break;
        }

        AppController.TransitionView(cView, viewType, true, cModel.GetParameters());
    }

    /// <summary>
    /// Toggles grade 0 in the model, which also refreshes the highlights, then loads content for
    /// the same index; the next two handlers follow this pattern.
    /// </summary>
    public void OnGradeA()
    {
        cModel.SetSelection(0);
        AppController.LoadContent(0);

        if (cModel.SupportMultiGrade == false)
        {
            OnNextButton();
        }
    }

    public void OnGradeB()
    {
        cModel.SetSelection(1);
        AppController.LoadContent(1);

        if (cModel.SupportMultiGrade == false)
        {
            OnNextButton();
        }
    }

    public void OnGradeC()
    {
        cModel.SetSelection(2);
        AppController.LoadContent(2);

        if (cModel.SupportMultiGrade == false)
        {
            OnNextButton();
        }
    }

    /// <summary>
    /// Unlike the first three grades, this one toggles its flag without loading any content.
    /// </summary>
    public void OnGradeD()
    {
        cModel.SetSelection(3);

        if (cModel.SupportMultiGrade == false)
        {
            OnNextButton();
        }
    }

    public void OnNextButton()
    {
        // Stops if no grade is flagged: with false, false, true, false the loop breaks at a=2, but
        // with all four false it reaches a=3 and returns.
        int a;
        for (a = 0; a < cModel.abSelection.Length; a++)
        {
            if (cModel.abSelection[a] == true)
            {
                break;
            }
            else if (a == cModel.abSelection.Length - 1)
            {
                return;
            }
        }

        ViewTypes           viewType = ViewTypes.None;
        // GetParameters returns the stored map itself with the selections added, so the value
        // written below also lands in that stored map.
        Belvovo.ObjectMap     parameters = cModel.GetParameters();

        switch (cModel.ViewMode)
        {
            case (int)GradeSelectorModes.RandomExam: viewType = ViewTypes.SubjectSelectorView; parameters.SetValue("subject_selector_last_view", (int)LearningViewModes.Test); break;
            case (int)GradeSelectorModes.WritingPractice: viewType = ViewTypes.SubjectSelectorView; parameters.SetValue("subject_selector_last_view", (int)LearningViewModes.Writing); break;
            case (int)GradeSelectorModes.Home: viewType = ViewTypes.SubjectSelectorView; parameters.SetValue("subject_selector_last_view", (int)LearningViewModes.Spelling); break;
        }

        if (viewType == ViewTypes.None)
        {
            Debug.LogWarning("GradeSelectorController.OnNextButton - No view was selected!");
            return;
        }

        AppController.TransitionView(cView, viewType, false, parameters);
    }
}
