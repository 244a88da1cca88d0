using UnityEngine;

[RequireComponent (typeof(CardGameView))]
public class CardGameController : MonoBehaviour
{

    [HideInInspector] public CardGameView cView;
    public CardGameModel cModel;



    /// <summary>
    /// Called by the counter after its hide animation finishes; this is the moment the game itself
    /// starts.
    /// </summary>
    public void OnCounterFinished()
    {
        cView.cMain.StartAni();
    }

    #region EntryPoints

    /// <summary>
    /// This function links the Singleton classes together,
    /// and performs any other setup work that should be done before Awake().
    /// </summary>
    public void LinkGroup(CardGameView view, CardGameModel model)
    {
        cView = view;
        cModel = model;
    }

    #endregion

}
