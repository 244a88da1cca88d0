using UnityEngine;
using Belvovo;

public class WordsListView : BaseView
{
    [Space(35)]
    public static WordsListView I;
    public WordsListModel cModel;
    [HideInInspector] public WordsListController cController = null;

    const string cszResourcePath = "P_WordsListView";

    public UIPopupList uplGradeSelection;
    public UIDraggablePanel2 udpHolder;

    public GameObject bottomView1;
    public GameObject bottomView2;
    public UILabel selectAll1;
    public UILabel selectAll2;

    public override void Awake()
    {
        // Cells and the model reach this view through I, and the last view to wake replaces it.
        I = this;
        base.Awake();

        cModel = new WordsListModel();

        cController = GetComponent<WordsListController>();

        uplGradeSelection.transform.localPosition = new Vector3(0f, 430f);
    }

    public override void LateAwake(ObjectMap parameters)
    {
        cModel.LinkParameters(parameters);
        cModel.SetupTopMenu();

        switch (cModel.ViewMode)
        {
            // Modes 0 and 2 show the first bottom bar and mode 1 shows the second; other modes
            // leave both as the prefab had them.
            case 0: bottomView1.SetActive(true); bottomView2.SetActive(false); break;
            case 1: bottomView1.SetActive(false); bottomView2.SetActive(true); break;
            case 2: bottomView1.SetActive(true); bottomView2.SetActive(false); break;
        }
        CreateCells();
    }

    public override void OnDestroy()
    {

    }

    public override ViewTypes GetViewType() { return ViewTypes.WordsListView; }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

     /**
     *	화면에 표시될 용도의 셀들을 생성한다.
     */
    public void CreateCells()
    {
        var cells = cModel.lcWords;

        udpHolder.RemoveAll();
        udpHolder.ResetPosition();

        // The panel is given the item count and calls CellCallback to fill each list item with the
        // model entry at its index.
        udpHolder.Init(cells.Count, CellCallback);

        udpHolder.ResetPosition();
    }

    void CellCallback(UIListItem item, int index)
    {
        if (item == null)
            return;

        // An index outside the current list leaves the item as it was.
        if (index < 0 || index >= cModel.lcWords.Count)
            return;

        item.Target.GetComponent<WordsListGroup.WordsListCell>().Initialize(cModel.lcWords[index]);
    }

    public static BaseView Initializer(ObjectMap parameters)
    {
        // Loads the prefab under the shared root object, then passes the parameters on through
        // CallLateAwake.
        WordsListView view = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<WordsListView>();
        view.CallLateAwake(parameters);
        return view;
    }

    public static ObjectMap Destroyer()
    {
        // Returns no parameters when this screen is torn down.
        return null;
    }
}
