/*
 * Shows the question-count screen. Awake registers I, creates the model, links it with the
 * controller and gives the top menu a back button that calls OnPrevMenu. LateAwake stores the
 * parameters before SetupView fills the count field, because MaxWordCount reads them.
 * ApplyThemeColor swaps the bottom buttons' sprites for the theme's.
 */
using System;
using Belvovo;
using static Themes;
using UnityEngine;

namespace Stores.Connect
{   
    public class QCountSelectorView : BaseView
    {
        [Space(35)]
        public static QCountSelectorView I;
        public QCountSelectorModel cModel;
        [HideInInspector]
        public QCountSelectorController cController;
        private const string cszResourcePath = "P_QCountSelectorView";

        public UIInput uiCount;
        public UIButton ubPrev, ubNext;

        public override void Awake() 
        {
            I = this;
            base.Awake();

            // Set Model
            cModel = new QCountSelectorModel();

            // Set Controller
            cController = GetComponent<QCountSelectorController>();
            cModel.LinkGroup(this, cController);
            cController.LinkGroup(this, cModel);

            #region Top Menu
            // Top Menu
            TopMenuController.SetInterfaceTypes(TopMenuLeft.BackButton, TopMenuRight.None, TopMenuTitle.TextTitle);

            // Title
            TopMenuController.SetTextTitle("자기 주도 테스트");

            // Back Button
            TopMenuController.SetBackButtonCallback(cController.OnPrevMenu);
            #endregion
        }

        public override void LateAwake(ObjectMap parameters) 
        {
            base.LateAwake(parameters);
            
            cModel.LinkParameters(parameters);

            SetupView();
        }

        public override void OnDestroy() 
        { 
            
        }

        // Return View Type
        public override ViewTypes GetViewType() { return ViewTypes.QCountSelectorView; }

        public override void ApplyThemeColor(BaseTheme theme)
        {
            base.ApplyThemeColor(theme);

            ubPrev.normalSprite = theme.bottomPrevButton;
            ubNext.normalSprite = theme.bottomNextButton;
        }

        public void SetupView() 
        {
            // The field starts at the maximum. The prefix written here is the 15 characters that
            // the controller and model strip before parsing.
            uiCount.value = "선택된 테스트 단어 수 : " + cModel.MaxWordCount.ToString();
        }

        // - Public Methods -
        public static BaseView Initializer(ObjectMap parameters)
        {
            var view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<QCountSelectorView>();
            view.CallLateAwake(parameters);
            return view;
        }
        public static ObjectMap Destroyer() 
        { 
            return null; 
        }
    }
}
