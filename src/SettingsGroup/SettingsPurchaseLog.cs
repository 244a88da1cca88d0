/*
 * Panel reporting the user's purchase record. When opened it scans PDLogin.study_sdate for the
 * earliest date and shows it, or else shows a no-purchase message with a buy button. RefreshView
 * sets the isPurchase flag that CouponPurchase later reads, so the panel must have been opened
 * before that button handler runs; otherwise the flag keeps its false default or its last value.
 * CouponPurchase opens the login pop-up only when there is no purchase, and picks the pop-up mode
 * from the login state.
 */
using UnityEngine;
using System;
using Belvovo;

namespace SettingsGroup
{
    public class SettingsPurchaseLog : MonoBehaviour
    {
        public GameObject objView;
        public UILabel ulMessage;
        public UILabel ulButtonText;
        /// <summary>
        /// Set by RefreshView; true when at least one start date exists.
        /// </summary>
        bool isPurchase = false;

        public void Initialize()
        {
            ToggleView(false);
        }

        public void ToggleView(bool on)
        {
            if (on) RefreshView();

            objView.SetActive(on);
        }

        public void RefreshView()
        {
            // Dates are expected as year-month-day strings separated by '-'; int.Parse or the
            // index access throws on any entry with fewer than three parts or non-numeric parts.
            if (PDLogin.study_sdate.Count > 0)
            {
                isPurchase = true;
                string tmp = PDLogin.study_sdate[0];
                string tmp1 = string.Empty;
                string[] tmps = tmp.Split('-');
                string[] tmp1s;

                int year = int.Parse(tmps[0]);
                int month = int.Parse(tmps[1]);
                int day = int.Parse(tmps[2]);
                int tyear;
                int tmonth;
                int tday;

                // Keeps the earliest date by comparing year, then month, then day, so a later
                // entry with a smaller year wins whatever its month, and an entry equal at every
                // level leaves the current date in place.
                for(int i=1; i<PDLogin.study_sdate.Count; i++)
                {
                    Debug.Log(PDLogin.study_sdate[i]);

                    tmp1 = PDLogin.study_sdate[i];
                    tmp1s = tmp1.Split('-');
                    tyear = int.Parse(tmp1s[0]);
                    tmonth = int.Parse(tmp1s[1]);
                    tday = int.Parse(tmp1s[2]);

                    if(year > tyear)
                    {
                        year = tyear;
                        month = tmonth;
                        day = tday;
                    }
                    else if(year == tyear)
                    {
                        if(month > tmonth)
                        {
                            year = tyear;
                            month = tmonth;
                            day = tday;
                        }
                        else if(month == tmonth)
                        {
                            if(day > tday)
                            {
                                year = tyear;
                                month = tmonth;
                                day = tday;
                            }
                        }
                    }
                }

                ulMessage.text = string.Format("{0}년 {1}월 {2}일에 구입하셨습니다.", year, month, day);
                ulButtonText.text = "확인";
            }
            else
            {
                // No start dates: the false flag makes CouponPurchase open the purchase flow
                // instead of only closing.
                isPurchase = false;
                ulMessage.text = "구매내역이 없습니다.\n구입 버튼 선택하여 구입해주세요.";
                ulButtonText.text = "구입하기";
            }


            DateTime purchasedDate = PDSubscription.PurchasedDate;
        }

        public void OnPurchaseRecord_Confirm()
        {
            ToggleView(false);
        }

        public void CouponPurchase()
        {
            // With a purchase on record, the button only closes the panel.
            if (!isPurchase)
            {
                if (PDLogin.isLogin)
                {
                    // Logged-in users get pop-up mode 3 and other users mode 0; the parameters are
                    // the same in both branches.
                    LoginPopUpView.viewmode = 3;

                    ObjectMap parameters = new ObjectMap();
                    parameters.SetValue("game_dialog_modes", 0);

                    AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
                }
                else
                {
                    LoginPopUpView.viewmode = 0;

                    ObjectMap parameters = new ObjectMap();
                    parameters.SetValue("game_dialog_modes", 0);

                    AppController.OverlayView(ViewTypes.LoginPopUpView, parameters);
                }
            }

            ToggleView(false);
        }
    }
}
