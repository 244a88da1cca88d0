/*
 * Owns the recycler that supplies SearchCell rows to SearchView. New cells are created as children
 * of the view's grid from its cell prefab. A cell counts as active while its object is active in
 * the hierarchy.
 */
using Belvovo;
using UnityEngine;

namespace Stores.Connect
{
    public class SearchModel
    {
        public UnityRecycler<SearchGroup.SearchCell> cCellRecycler;

        public SearchModel()
        {
            cCellRecycler = new UnityRecycler<SearchGroup.SearchCell>();
            cCellRecycler.SetInitializer(Recycler_Initializer);
            cCellRecycler.SetActiveValidator(Recycler_IsActive);
        }

        /// <summary>
        /// Reads SearchView.I, so the model must be created after SearchView.Awake has set I, as it
        /// is.
        /// </summary>
        private SearchGroup.SearchCell Recycler_Initializer()
        {
            return NGUITools.AddChild(SearchView.I.ugHolder.gameObject, SearchView.I.pfSearchCell).As<SearchGroup.SearchCell>();
        }

        private bool Recycler_IsActive(SearchGroup.SearchCell cell)
        {
            return cell.obj.activeInHierarchy;
        }
    }
}
