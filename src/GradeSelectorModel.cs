using UnityEngine;

/// GradeSelectorModel
/// 
/// The Model class for the GradeSelector MVC.
public class GradeSelectorModel
{
    public GradeSelectorView            cView;                      /// The view associated with this MVC.
    public GradeSelectorController      cController;                /// The controller associated with this MVC.
    public Belvovo.ObjectMap              cPrevParameters;            /// The last view's parameters, stored for back button support.

    /// <summary>
    /// One flag per grade A to D, toggled on each press.
    /// </summary>
    public bool[]                       abSelection;

    public GradeSelectorModel()
    {
        abSelection = new bool[4];
    }

    public bool SupportMultiGrade
    {
        get
        {
            // Mode 2 allows picking several grades and shows the Next button.
            return (ViewMode == (int)GradeSelectorModes.Home);
        }
    }

    public int ViewMode
    {
        get
        {
            return cPrevParameters.GetValue<int>("grade_selector_modes", 0);
        }
    }

    /// <param name="parameters">The last view's parameters, stored for back button support.</param>
    public void LinkParameters(Belvovo.ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    public Belvovo.ObjectMap GetParameters()
    {
        // Writes into the linked parameter map itself, so the selections also appear in
        // cPrevParameters.
        Belvovo.ObjectMap parameters = cPrevParameters;
        parameters.SetValue("grade_selector_selections", abSelection);
        return parameters;
    }

    public void SetSelection(int inx)
    {
        // Toggles, so pressing a grade twice clears it; inx must be 0 to 3.
        abSelection[inx] = !abSelection[inx];

        cView.SetSelectionHighlight(abSelection[0], abSelection[1], abSelection[2], abSelection[3]);
    }

    /// <summary>
    /// Link this MVC groups together.
    /// </summary>
    public void LinkGroup(GradeSelectorView view, GradeSelectorController controller)
    {
        cView = view;
        cController = controller;
    }
}
