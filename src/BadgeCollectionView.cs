/*
 * View half of the badge collection screen: it holds the badge and trophy sprites, grade panels,
 * slot containers, score and time labels and scrollbars that BadgeCollectionController fills.
 * Awake creates the model, takes the controller from the same object and links all three, then
 * sets up the top menu; Initializer loads the prefab and hands it the entry parameters.
 */
using UnityEngine;
using Belvovo;

public class BadgeCollectionView : BaseView {


    [Space(35f)]

    public static BadgeCollectionView I;
    public BadgeCollectionModel cModel;
    [HideInInspector] public BadgeCollectionController cController;

    private const string cszResourcePath = "P_BadgeCollectionView";

    public Sprite badgeOn;
    public Sprite badgeOff;
    public Sprite weeklyBadgeOn;
    public Sprite weeklyBadgeOff;
    public Sprite longBadgeOn;
    public Sprite longBadgeOff;

    public Sprite trophyA;
    public Sprite trophyB;
    public Sprite trophyC;

    public Sprite trophyOff;

    public GameObject[] grade = new GameObject[3];
    public Transform wordA;
    public Transform wordB;
    public Transform wordC;

    public Transform weeklyA;
    public Transform weeklyB;
    public Transform weeklyC;

    public Transform longA;
    public Transform longB;
    public Transform longC;

    public UILabel scoreA;
    public UILabel scoreB;

    public UILabel scoreC;

    public UILabel totalScore;

    public UILabel totalTime;

    public UIScrollBar[] scrollbar = new UIScrollBar[3];


    /// <summary>
    /// Linking happens here, which gives the controller its cView; the back button calls
    /// AppController.TransitionToMain.
    /// </summary>
    public override void Awake()
    {
        I = this;
        base.Awake();

        cModel = new BadgeCollectionModel();
        cController = GetComponent<BadgeCollectionController>();

        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);
        TopMenuController.SetInterfaceTypes(TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("배지모으기");
        TopMenuController.SetBackButtonCallback(AppController.TransitionToMain);
    }

    /// <summary>
    /// Stores the entry parameters in the model; SetupView has no body.
    /// </summary>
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
        return ViewTypes.BadgeCollectionView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    void SetupView()
    {
    }

    public static BaseView Initializer(ObjectMap parameters)
    {
        // Loads the P_BadgeCollectionView prefab under Root.Object and runs CallLateAwake with the
        // parameters before returning the view.
        BadgeCollectionView ucv = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<BadgeCollectionView>();
        ucv.CallLateAwake(parameters);
        return ucv;
    }

    public static ObjectMap Destroyer()
    {
        return null;
    }
}
