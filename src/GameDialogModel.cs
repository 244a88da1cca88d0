using UnityEngine;

/// GameDialogModel
/// 
/// The Model class for the GameDialog MVC.
public class GameDialogModel
{
    public GameDialogView               cView;                      /// The view associated with this MVC.
    public GameDialogController         cController;                /// The controller associated with this MVC.
    public Belvovo.ObjectMap              cPrevParameters;            /// The last view's parameters, stored for back button support.

    /// <summary>
    /// Read from the opening parameters with default 0; throws NullReferenceException if none were
    /// linked.
    /// </summary>
    public int ViewMode
    {
        get
        {
            return cPrevParameters.GetValue<int>("game_dialog_modes", 0);
        }
    }

    /// <param name="parameters">The last view's parameters, stored for back button support.</param>
    public void LinkParameters(Belvovo.ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    /// <summary>
    /// Links together this group.
    /// </summary>
    /// <param name="view">The view of this MVC group.</param>
    /// <param name="controller">The controller of this MVC group.</param>
    public void LinkGroup(GameDialogView view, GameDialogController controller)
    {
        cView = view;
        cController = controller;
    }
}
