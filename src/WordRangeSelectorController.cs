/*
 * Handles the buttons of the screen that picks which words to study: missed words, bookmarked
 * words or subjects by grade. Each button opens the next view with a fresh parameter map holding
 * only its mode, and the top bar back button returns to main.
 */
using UnityEngine;
using Belvovo;

[RequireComponent(typeof(WordRangeSelectorView))]
public class WordRangeSelectorController : MonoBehaviour
{
    [HideInInspector]
    public WordRangeSelectorView cView;
    public WordRangeSelectorModel cModel;

    //TopMenu의 Back 버튼 클릭 시
    public void OnTopMenuBack()
    {
        AppController.TransitionToMain();
    }

    public void OnMissedWords()
    {
        ObjectMap parameters = new ObjectMap();
        // WordsListController.OnBackButton sends its list cases 1 and 2 back to this range
        // selector view.
        parameters.SetValue("words_list_modes", (int)WordsListModes.Missed);
        AppController.TransitionView(cView, ViewTypes.WordsListView, false, parameters);
    }

    public void OnFavWords()
    {
        ObjectMap parameters = new ObjectMap();
        parameters.SetValue("words_list_modes", (int)WordsListModes.Bookmarked);
        AppController.TransitionView(cView, ViewTypes.WordsListView, false, parameters);
    }

    public void OnSubjects()
    {
        ObjectMap parameters = new ObjectMap();
        parameters.SetValue("grade_selector_modes", (int)GradeSelectorModes.Home);
        AppController.TransitionView(cView, ViewTypes.GradeSelectorView, false, parameters);
    }

    public void LinkGroup(WordRangeSelectorView view, WordRangeSelectorModel model)
    {
        this.cView = view;
        this.cModel = model;
    }
}
