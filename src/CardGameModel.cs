using UnityEngine;
using Belvovo;

public class CardGameModel
{

    public CardGameView cView;
    public CardGameController cController;

    public ObjectMap cPrevParameters;



    #region EntryPoints

    public void LinkParameters(ObjectMap parameters)
    {
        cPrevParameters = parameters;
    }

    /// <summary>
    /// This function links the Singleton classes together,
    /// and performs any other setup work that should be done before Awake().
    /// </summary>
    public void LinkGroup(CardGameView view, CardGameController controller)
    {
        cView = view;
        cController = controller;
    }

    #endregion

}
