/*
 * Shows word search results. Awake registers I, creates the model, gets the controller and
 * switches the top menu to the search bar with a back callback. It then reruns the query left in
 * the search field. SetupCells disables all recycled cells and adds one SearchCell per word whose
 * text contains the query, ignoring case. Finally it lays out the grid and scroll view.
 */
using UnityEngine;
using Belvovo;
using static Themes;

namespace Stores.Connect
{
    public class SearchView : BaseView
    {
        [Space(35)]
        public static SearchView I;

        public SearchModel cModel;
        [HideInInspector]
        public SearchController cController;
        private const string cszResourcePath = "P_SearchView";

        public GameObject pfSearchCell;

        public UIScrollView usvHolder;
        public UIGrid ugHolder;

        public override void Awake()
        {
            I = this;
            base.Awake();

            // Set Model
            cModel = new SearchModel();

            // Set Controller
            cController = GetComponent<SearchController>();

            TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeBackButton, TopMenuRight.SearchButton, TopMenuTitle.SearchBar);

            TopMenuController.SetBackButtonCallback(cController.OnCloseSearch);

            // 다시 검색뷰로 재진입
            string prevQuery = TopMenuView.I.uiTitle_Search.value;
            // Re-entering the view shows the earlier results without new input.
            if (!string.IsNullOrEmpty(prevQuery)) cController.OnSearchWord(prevQuery);
        }

        public override void OnDestroy()
        {

        }

        // Return View Type
        public override ViewTypes GetViewType() { return ViewTypes.SearchView; }

        public override void ApplyThemeColor(BaseTheme theme)
        {
            base.ApplyThemeColor(theme);
        }

        public void RemoveAllCells()
        {
            cModel.cCellRecycler.CallDisablerAll();
        }

        public void SetupCells(string query)
        {
            RemoveAllCells();
            usvHolder.ResetPosition();

            string lecCode = PlayerPrefs.GetString("lec_code");
            // When the stored "lec_code" contains "VOC01", every word in PackManager.Words is
            // searched. Otherwise only the first 50 are searched, which needs at least 50 words in
            // the list.
            if (lecCode.Contains("VOC01"))
            {
                for (int i = 0; i < PackManager.Words.Count; i++)
                {
                    Word word = PackManager.Words[i];

                    if (word.szWord.ContainsIgnoreCase(query))
                    {
                        var cell = cModel.cCellRecycler.GetObject();
                        cell.Initialize(word);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 50; i++)
                {
                    Word word = PackManager.Words[i];

                    if (word.szWord.ContainsIgnoreCase(query))
                    {
                        var cell = cModel.cCellRecycler.GetObject();
                        cell.Initialize(word);
                    }
                }
            }

            // Repositioning lays out the added cells, and the second ResetPosition moves the
            // scroll view back to the start of the new content.
            ugHolder.Reposition();
            usvHolder.ResetPosition();
        }

        public static BaseView Initializer(ObjectMap parameters)
        {
            var view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<SearchView>();
            view.CallLateAwake(parameters);
            return view;
        }

        public static ObjectMap Destroyer()
        {
            return null;
        }
    }
}
