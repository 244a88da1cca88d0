/*
 * Hosts a study session. Awake registers this instance as I, creates the ProcessModel and links it
 * with the ProcessController on the same object. It also clears the top menu's buttons, title and
 * back callback. Initializer loads the prefab and calls LateAwake, which hands the parameters to
 * the model and then starts the session.
 */
using System;
using Belvovo;
using Stores;
using static Themes;
using UnityEngine;

namespace Stores.Connect
{   
    public class ProcessView : BaseView
    {
        [Space(35)]
        public static ProcessView I;

        public ProcessModel cModel;
        [HideInInspector]
        public ProcessController cController;
        private const string cszResourcePath = "P_ProcessView";

        public override void Awake()
        {
            I = this;
            base.Awake();

            // Set Model
            cModel = new ProcessModel();

            // Set Controller
            cController = GetComponent<ProcessController>();
            cModel.LinkGroup(this, cController);
            cController.LinkGroup(this, cModel);

            #region Top Menu
            // Top Menu
            TopMenuController.SetInterfaceTypes(TopMenuLeft.None, TopMenuRight.None, TopMenuTitle.None);

            // Title
            TopMenuController.SetTextTitle(string.Empty);

            // Back Button
            TopMenuController.SetBackButtonCallback(null);            
            #endregion
        }

        public override void LateAwake(ObjectMap parameters) 
        {
            base.LateAwake(parameters);
            
            // The parameters must be linked before StartInitial, because ProcessType and
            // CurCategory read them.
            cModel.LinkParameters(parameters);

            ProcessController.StartInitial();
        }

        public override void OnDestroy() 
        { 
            
        }

        // Return View Type
        public override ViewTypes GetViewType() { return ViewTypes.ProcessView; }

        public override void ApplyThemeColor(BaseTheme theme)
        {
            base.ApplyThemeColor(theme);
        }

        // - Public Methods -
        public static BaseView Initializer(ObjectMap parameters)
        {
            var view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<ProcessView>();
            view.CallLateAwake(parameters);
            return view;
        }
        public static ObjectMap Destroyer() 
        { 
            return null; 
        }
    }
}
