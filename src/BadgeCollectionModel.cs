using UnityEngine;
using Belvovo;

public class BadgeCollectionModel
{

    public BadgeCollectionView cView;
    public BadgeCollectionController cController;

    public ObjectMap cPrevParameters;



    #region EntryPoints

    /// <summary>
    /// Keeps the parameters passed to the view for later use by this screen.
    /// </summary>
    public void LinkParameters(ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    /// <summary>
    /// This function links the Singleton classes together,
    /// and performs any other setup work that should be done before Awake().
    /// </summary>
    public void LinkGroup(BadgeCollectionView view, BadgeCollectionController controller)
    {
        cView = view;
        cController = controller;
    }

    #endregion

}
