/*
 * One search result row. Initialize shows a word's text and keeps the word, and SelectWord hides
 * MainView and opens StudyTypeDView for that word, marked as coming from search.
 */
using UnityEngine;

namespace Stores.Connect.SearchGroup
{
    public class SearchCell : MonoBehaviour
    {
        public GameObject obj;

        public UILabel ulWord;

        public Word cWord;

        private void Awake()
        {
            // obj is cached here because SearchModel's active check reads obj.activeInHierarchy.
            obj = gameObject;
        }

        public void Initialize(Word word)
        {
            cWord = word;

            ulWord.text = word.szWord;
        }

        public void SelectWord()
        {
            AppController.TransitionHide(MainView.I, false);
            AppController.TransitionView(
                SearchView.I, ViewTypes.StudyTypeDView, false, new Belvovo.ObjectMap().SetValue("study_types_word", cWord).SetValue("study_type_d_is_from_search", true));
        }
    }
}
