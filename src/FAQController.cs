/*
 * Toggles expandable FAQ entries: each call shows or hides a contents object, turns the arrow on
 * the title just before it, and repositions the view's table, keeping one open flag per entry.
 */
using UnityEngine;

/// FAQController
/// 
/// The controller for the FAQView.
[RequireComponent(typeof(FAQView))]
public class FAQController : MonoBehaviour
{
    [HideInInspector] public FAQView        cView;                  /// The view of this MVC.
    public FAQModel                         cModel;                 /// The model of this MVC.

    private bool[] isFAQ = new bool[13];
    public void OnFAQ(GameObject obj)
    {
        // The title sits just before its contents, and entries come in title/contents pairs, so
        // contents at sibling index 3 gives title index 2 and entry 1; num/2 must stay below 13.
        int num = obj.transform.GetSiblingIndex() - 1;

        if (isFAQ[num / 2] == false)
        {
            obj.SetActive(true);
            obj.transform.parent.GetChild(num).GetChild(3).Rotate(0, 0, -90);
            cView.table.Reposition();
            isFAQ[num / 2] = true;
        }
        else if (isFAQ[num / 2] == true)
        {
            obj.SetActive(false);
            obj.transform.parent.GetChild(num).GetChild(3).Rotate(0, 0, 90);
            cView.table.Reposition();
            isFAQ[num / 2] = false;
        }
    }

    private void ShowView(ViewTypes viewType, Belvovo.ObjectMap parameters = null)
    {
        AppController.TransitionView(viewType, false, parameters);
    }

    /// <summary>
    /// Link this MVC groups together.
    /// </summary>
    public void LinkGroup(FAQView view, FAQModel model)
    {
        cView = view;
        cModel = model;
    }
}
