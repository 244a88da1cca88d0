/*
 * Reacts to the search bar. A non-empty query rebuilds the result cells and an empty one removes
 * them. Closing restores the main top menu and clears the search text.
 */
using UnityEngine;

namespace Stores.Connect
{
    [RequireComponent(typeof(SearchView))]
    public class SearchController : MonoBehaviour
    {
        public void OnSearchWord(string query)
        {
            if (string.IsNullOrEmpty(query)) SearchView.I.RemoveAllCells();
            else SearchView.I.SetupCells(query);
        }

        // Back Button Clicked
        public void OnCloseSearch()
        {
            TopMenuController.SetInterfaceTypes(TopMenuLeft.MenuButton, TopMenuRight.SearchButton, TopMenuTitle.MainTitle);

            // Clearing the text matters because SearchView.Awake reruns any query left in this
            // field.
            TopMenuView.I.uiTitle_Search.value = string.Empty;

            AppController.OverlayHide(SearchView.I);
        }
    }
}
