/*
 * Builds the notice popup. Awake links the model and controller, then takes the title and url from
 * the NoticeListView on "P_NoticeListView". It reduces the screen size to its smallest
 * whole-number ratio and starts the web view with offsets chosen by the width term of that ratio.
 * resizeX and resizeY turn design values into pixel distances from the screen centre. Initializer
 * loads the prefab and runs LateAwake, which stores the parameters in the model.
 */
using UnityEngine;
using System;
using Belvovo;
using static Themes;

namespace Stores.Connect
{
    public class NoticePopUpView : BaseView
    {
        [Space(35)]
        public static NoticePopUpView I;
        
        public NoticePopUpModel cModel;
        [HideInInspector]
        public NoticePopUpController cController;
        private const string cszResourcePath = "P_NoticePopUp";

        
        public GameObject webView;

        public UILabel title;

        public override void Awake()
        {
            I = this;
            base.Awake();

            // Set Model
            cModel = new NoticePopUpModel();

            // Set Controller
            cController = GetComponent<NoticePopUpController>();
            cModel.LinkGroup(this, cController);
            cController.LinkGroup(this, cModel);

            NoticeListView noticeList = GameObject.Find("P_NoticeListView").GetComponent<NoticeListView>();
            Debug.Log("Title");
            title.text = noticeList.noticeTag;

            // tempA takes the shorter side and tempB the longer one, as input to the divisor loop
            // below.
            int tempA, tempB, tempC;
            // 세로모드 (width 가 height 보다 작음)
            if (Screen.width < Screen.height)
            {
                tempA = Screen.width;
                tempB = Screen.height;
            }
            //width 가 가로모드
            else
            {
                tempA = Screen.height;
                tempB = Screen.width;
            }

            // Euclid's algorithm: after the loop tempA holds the greatest common divisor of width
            // and height. For 1080x1920 the remainders run 1080, 840, 240, 120, 0, which leaves
            // 120.
            do
            {
                tempC = tempA % tempB;
                tempA = tempB;
                tempB = tempC;
            } while (tempC != 0);

            tempC = tempA;

            int result1, result2;
            // Dividing by the divisor gives the reduced ratio, so 1080x1920 becomes 9 and 16, and
            // 1440x1920 becomes 3 and 4.
            result1 = Screen.width / tempC;
            result2 = Screen.height / tempC;
            Debug.Log(result1);
            Debug.Log(result2);
            webView.GetComponent<WebViewController>().url = noticeList.url;

            // Only the width term is switched on, and a width term other than 3, 9, 5 or 18 starts
            // no web view here. For example, 1440x2960 reduces to 18:37 and takes the 18 case.
            switch (result1) 
            {
                //3:4
                case 3:
                    webView.GetComponent<WebViewController>().StartWebView(resizeY(162), resizeY(162), resizeX(200), resizeX(200));
                    break;

                case 9:
                    webView.GetComponent<WebViewController>().StartWebView(resizeY(145), resizeY(145), resizeX(180), resizeX(180));
                    break;

                //5:9
                case 5:
                    Debug.Log("Test");
                    webView.GetComponent<WebViewController>().StartWebView(resizeY(160), resizeY(160), resizeX(200), resizeX(200));
                    break;

                case 18:
                    webView.GetComponent<WebViewController>().StartWebView(resizeY(120), resizeY(120), resizeX(160), resizeX(160));
                    break;
            }
        }

        /// <summary>
        /// Scales m by Screen.height/800 and returns the absolute distance of that result from half
        /// the screen width. On a 900x1600 screen, resizeX(200) is |450 - 400| = 50.
        /// </summary>
        public int resizeX(float m)
        {
            var height = Screen.height / 800f;
            return (int)Mathf.Abs((Screen.width / 2) - (m * height));
        }
        /// <summary>
        /// Works like resizeX but measures from half the screen height. On a 900x1600 screen,
        /// resizeY(162) is |800 - 324| = 476.
        /// </summary>
        public int resizeY(float m)
        {
            var height = Screen.height / 800f;
            return (int)Mathf.Abs((Screen.height / 2) - (m * height));
        }

        /// <summary>
        /// Reached through CallLateAwake in Initializer, after Awake has created the model that
        /// receives the parameters.
        /// </summary>
        public override void LateAwake(ObjectMap parameters) 
        {
            base.LateAwake(parameters);

            cModel.LinkParameters(parameters); 
        }

        public override void OnDestroy() 
        { 
            
        }

        // Return View Type
        public override ViewTypes GetViewType() { return ViewTypes.NoticePopUpView; }

        public override void ApplyThemeColor(BaseTheme theme)
        {
            base.ApplyThemeColor(theme);

        }

        // - Public Methods -
        public static BaseView Initializer(ObjectMap parameters)
        {
            var view = ResourceLoader.LoadUI(Root.Object, cszResourcePath).GetComponent<NoticePopUpView>();
            view.CallLateAwake(parameters);
            return view;
        }
        public static ObjectMap Destroyer() 
        { 
            return null; 
        }
    }
}
