using UnityEngine;

/// FAQModel
/// 
/// The Model class for the FAQ MVC.
public class FAQModel
{
    public FAQView						cView;			/// The view associated with this MVC.
    public FAQController				cController;	/// The controller associated with this MVC.
    /// <summary>
    /// Kept as given; may be null when the view opens without parameters.
    /// </summary>
    public Belvovo.ObjectMap				cPrevParameters;/// The last view's parameters, stored for back button support.

    public FAQModel() { }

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
    public void LinkGroup(FAQView view, FAQController controller)
    {
        cView = view;
        cController = controller;
    }
}
