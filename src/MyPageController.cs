/*
 * Routes each my-page button to the shared sub screen by writing MyPageSubView.viewmode first:
 * OnStudyReport writes 0, OnCoupon 1, OnLevelTest 2 and OnEditPrivacy 3.
 */
using UnityEngine;

[RequireComponent(typeof(MyPageView))]
public class MyPageController : MonoBehaviour {
    [HideInInspector]
    public MyPageView cView;

    public MyPageModel cModel;

    public void OnStudyReport() {
        // The mode must be set before the transition, because the sub view reads it during its
        // Awake.
        MyPageSubView.viewmode = 0;
        AppController.TransitionView(MyPageView.I, ViewTypes.MyPageSubView);
    }
    public void OnCoupon() {
        MyPageSubView.viewmode = 1;
        AppController.TransitionView(MyPageView.I, ViewTypes.MyPageSubView);
    }

    public void OnLevelTest() {
        MyPageSubView.viewmode = 2;
        AppController.TransitionView(MyPageView.I, ViewTypes.MyPageSubView);
    }
    public void OnEditPrivacy() {
        MyPageSubView.viewmode = 3;
        AppController.TransitionView(MyPageView.I, ViewTypes.MyPageSubView);
    }

    private void ShowView(ViewTypes viewType, Belvovo.ObjectMap parameters = null) {
        AppController.TransitionView(viewType, false, parameters);
    }

    public void LinkGroup(MyPageView view, MyPageModel model) {
        cView = view;
        cModel = model;
    }

}
