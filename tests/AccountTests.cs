/*
 * Drives the running player through PlayerSession to check account features end to end: persisted
 * settings, study reset, log-in with a refused coupon, log-out, the restore of server study rows
 * and a declined purchase. Each test opens its own session, issues "send" and "set" commands
 * against widget paths under the UI root, and then reads one of three things: the screen dump,
 * stored preferences through Pref, or the server's replies through Post. Several tests call
 * Restart so that a value is only accepted if it survives a new start. The session's string
 * arguments seed stored preferences as a name and a value separated by a tab, and the tests read
 * those same keys back through Pref.
 */
using System.Linq;
using Xunit;

namespace VocaTests
{
    /// <summary>Settings, log-in and coupon, study reset, the study-data upload and restore, and the purchase.</summary>
    public class AccountTests
    {
        const string Root = "UI Root/_Root/";
        const string Settings = Root + "P_SettingsView";
        /// <summary>
        /// One study record in the shape the server's STUDY_SAVE takes inside cmi_list. It
        /// describes a passed unit with 300 seconds of attendance, five words studied and correct,
        /// two correct words and one vocabulary word. Tests post it as a one-element JSON array so
        /// the server already holds a passed row before the app acts.
        /// </summary>
        const string Row = "{\"prg_idx\":\"1\",\"unit\":\"1\",\"ps_idx\":\"1\",\"sec_no\":\"0\",\"attend_time\":\"300\",\"attend_cnt\":\"1\",\"attend_first_date\":\"2026-12-01\","
            + "\"attend_last_date\":\"2026-12-01\",\"is_passed\":\"Y\",\"pass_date\":\"2026-12-01\",\"score\":\"100\",\"test_result\":\"O,O\",\"incorrect_word_list\":\"\","
            + "\"study_word_cnt\":\"5\",\"correct_word_cnt\":\"5\",\"correct_word_list\":\"father,mother\",\"vocabulary_word_list\":\"baby\"}";

        /// <summary>
        /// Opens settings from the side menu and waits for the login-info label. It returns that
        /// screen so callers can assert on the first rendering without another Screen call.
        /// </summary>
        static string OpenSettings(PlayerSession app)
        {
            new Learner(app).SideMenu("OnSettings");
            return app.WaitFor("P_SettingsView/ulLoginInfo");
        }

        [Fact]
        public void SettingsAreSavedAndShownAgainAfterANewStart()
        {
            using (PlayerSession app = new PlayerSession())
            {
                OpenSettings(app);
                // Two increases and one decrease leave the repeat count at 2, the value checked
                // here and again after the restart.
                app.Run("send " + Settings + " OnAudioRepeat");
                app.Run("send " + Settings + "/cAudioRepeat OnRepeatIncrease");
                app.Run("send " + Settings + "/cAudioRepeat OnRepeatIncrease");
                app.Run("send " + Settings + "/cAudioRepeat OnRepeatDecrease");
                Assert.Contains("objView/ulCount  \"2\"", app.Screen());
                app.Run("send " + Settings + "/cAudioRepeat OnRepeatClose");
                app.Run("send " + Settings + " OnAudioType");
                // Choosing both audio types and confirming is expected to come back after the
                // restart as audioPlayType 1 and as the "both" toggle switched on.
                app.Run("send " + Settings + "/cAudioType OnTypeBoth");
                app.Run("send " + Settings + "/cAudioType OnConfirm");
                app.Run("send " + Settings + " OnLanguageType");
                app.Run("send " + Settings + "/cLanguageType SetJapanese");
                app.Run("send " + Settings + " OnTermsOfUse");
                Assert.Contains("cTermsOfUse/objView/scrollBar", app.Screen());
                app.Run("send " + Settings + "/cTermsOfUse CloseBtn");
                app.Run("send " + Settings + " OnPurchaseLog");
                Assert.Contains("ulMessage  \"구매내역이 없습니다.", app.Screen());
                app.Run("send " + Settings + "/cPurchaseLog OnPurchaseRecord_Confirm");
                // The three toggles are set directly instead of tapped; their off state is checked
                // again after the restart.
                app.Run("set " + Settings + "/utgUseSfx false");
                app.Run("set " + Settings + "/utgUsePush false");
                app.Run("set " + Settings + "/utDataLink false");
                app.Run("send " + Root + "P_TopMenuView OnBackButton");
                // Restart runs only once the settings view has left the screen, so the values
                // below are read in a new run and not from the view that set them.
                app.WaitFor(s => !s.Contains("P_SettingsView"), 10f);

                app.Restart();
                // Pref returns strings: a repeat count of 2, play type 1 and language 2 are the
                // stored forms of the choices made above.
                Assert.Equal(new[] { "2", "1", "2" }, new[] { "audioRepeatCount", "audioPlayType", "languageType" }.Select(app.Pref));
                string screen = OpenSettings(app);
                Assert.Contains("cLanguageType/ulLanguage  \"Japanese\"", screen);
                Assert.Contains("utgUseSfx  toggle:off", screen);
                Assert.Contains("utgUsePush  toggle:off", screen);
                Assert.Contains("utDataLink  toggle:off", screen);
                app.Run("send " + Settings + " OnAudioType");
                // Reopening each popup checks that the controls, and not only the labels, are
                // rebuilt from the stored values.
                Assert.Contains("utgBoth  toggle:on", app.Screen());
                app.Run("send " + Settings + " OnAudioRepeat");
                Assert.Contains("objView/ulCount  \"2\"", app.Screen());
            }
        }

        [Fact]
        public void AStudyResetClearsTheRecordsHereAndOnTheServerButACancelChangesNothing()
        {
            // Starts with a stored id and password and with Family already completed, so the reset
            // has both local and server state to clear.
            using (PlayerSession app = new PlayerSession(true, true, "user_id\tsample", "user_pw\tsample1234", "completedSubjects\tFamily"))
            {
                // The passed row is seeded before the reset so the STUDY_CALL checks can tell a
                // cleared record from one that was never saved.
                app.Post("proc_flag", "STUDY_SAVE", "user_id", "sample", "cmi_list", "[" + Row + "]");
                OpenSettings(app);
                app.Run("send " + Settings + " OnStudyReset");
                // Cancelling must leave the server row as it was: STUDY_CALL for al_idx 1 still
                // returns is_passed Y.
                app.Run("send " + Settings + "/cStudyReset OnResetCancel");
                Assert.Contains("\"is_passed\":\"Y\"", app.Post("proc_flag", "STUDY_CALL", "user_id", "sample", "al_idx", "1"));

                app.Run("send " + Settings + " OnStudyReset");
                app.Run("send " + Settings + "/cStudyReset OnResetConfirm");
                // The completion message is awaited before querying the server, so the check
                // cannot run ahead of the reset.
                Assert.Contains("FastMessage  \"초기화가 완료되었습니다.\"", app.WaitFor("FastMessage"));
                Assert.DoesNotContain("\"is_passed\":\"Y\"", app.Post("proc_flag", "STUDY_CALL", "user_id", "sample", "al_idx", "1"));
                app.Restart();
                // After the restart the completed-subjects key reads as an empty string rather
                // than null.
                Assert.Equal("", app.Pref("completedSubjects"));
            }
        }

        [Fact]
        public void LoggingInWithoutALectureOffersTheCouponWhichTheServerRefuses()
        {
            using (PlayerSession app = new PlayerSession())
            {
                new Learner(app).OpenGrade('A');
                // Cell 6 of grade A is tapped with no lecture stored, so the app answers with the
                // login popup instead of the study view.
                app.Run("send " + Root + "P_StudySubjectView/ugHolder/P_StudySubjectCell#6 OnSelectedCell");
                app.WaitFor("P_LoginPopUpView/loginPopUp0/idLB");
                const string Popup = Root + "P_LoginPopUpView";
                // An empty form is refused first; a wrong password then brings its own message;
                // only the third attempt has valid credentials.
                app.Run("send " + Popup + " OnLoginButton");
                Assert.Contains("FastMessage  \"ID/PW를 입력해주세요.\"", app.WaitFor("FastMessage  \""));
                app.Run("set " + Popup + "/loginPopUp0/idLB sample");
                app.Run("set " + Popup + "/loginPopUp0/pwLB wrong");
                app.Run("send " + Popup + " OnLoginButton");
                Assert.Contains("FastMessage  \"ID/PW가 틀렸습니다.\"", app.WaitFor("ID/PW가 틀렸습니다."));
                app.Run("set " + Popup + "/loginPopUp0/pwLB sample1234");
                app.Run("send " + Popup + " OnLoginButton");
                // Valid credentials without a lecture switch the popup to its coupon page, and the
                // login page disappears from the screen.
                string coupon = app.WaitFor("loginPopUp1/couponNum");
                Assert.DoesNotContain("loginPopUp0", coupon);
                // At this stage the id is stored but the password is kept as an empty string.
                Assert.Equal("sample", app.Pref("user_id"));
                Assert.Equal("", app.Pref("user_pw"));

                // The server refuses this coupon, so after the popup closes cell 6 must still be
                // locked and no lec_code is stored.
                app.Run("set " + Popup + "/loginPopUp1/couponNum VOCA-2026-FREE");
                app.Run("send " + Popup + " OnCouponCheck");
                Assert.Contains("잘못된 쿠폰 번호입니다.", app.WaitFor("잘못된 쿠폰 번호입니다."));
                app.Run("send " + Popup + " OnCloseButton");
                string after = app.WaitFor(s => !s.Contains("P_LoginPopUpView"), 10f);
                Assert.DoesNotContain("P_StudySubjectCell#6/usNormalLock  off", after);
                Assert.Null(app.Pref("lec_code"));
            }
        }

        [Fact]
        public void LoggingOutFromSettingsForgetsTheStoredLogIn()
        {
            using (PlayerSession app = new PlayerSession())
            {
                OpenSettings(app);
                app.Run("send " + Settings + " OnLogoutOrLogin");
                app.WaitFor("P_LoginPopUpView/loginPopUp0/idLB");
                app.Run("set " + Root + "P_LoginPopUpView/loginPopUp0/idLB sample");
                app.Run("set " + Root + "P_LoginPopUpView/loginPopUp0/pwLB sample1234");
                app.Run("send " + Root + "P_LoginPopUpView OnLoginButton");
                // A successful log-in from settings turns the label into a greeting ending in
                // Logout. Pressing the same button again resets the label to Login and removes the
                // stored user id.
                Assert.Contains("ulLoginInfo  \"Hello! 홍길동 Logout\"", app.WaitFor("Hello! 홍길동 Logout"));

                app.Run("send " + Settings + " OnLogoutOrLogin");
                Assert.Contains("ulLoginInfo  \"Login\"", app.Screen());
                Assert.Null(app.Pref("user_id"));
            }
        }

        [Fact]
        public void TheStudyRowsTheServerHoldsAreRestoredBehindAStoredLecture()
        {
            // Seeded with a stored log-in and four lectures; the al_idx values and the study date
            // ranges are comma-separated in the same order as the lecture codes.
            using (PlayerSession app = new PlayerSession(true, true, "user_id\tsample", "user_pw\tsample1234", "lec_code\tVOC01,VOC02,VOC03,VOC04", "al_idx\t1,2,3,4",
                "study_sdate\t2025-01-01,2025-01-01,2025-01-01,2025-01-01", "study_edate\t2026-01-01,2026-01-01,2026-01-01,2026-01-01"))
            {
                app.Post("proc_flag", "STUDY_SAVE", "user_id", "sample", "cmi_list", "[" + Row + "]");
                // Before the restore, grade A shows 0 of 10 subjects done.
                Assert.Contains("ulGradeA  \"0 / 10\"", app.WaitFor("ulGradeA  \"0 / 10\""));
                new Learner(app).SideMenu("OnAudio");
                app.WaitFor("P_LoginPopUpView/");
                // The audio item brings up the login popup; the test then starts its ReadStudyData
                // coroutine directly to pull the server's rows.
                app.Run("send " + Root + "P_LoginPopUpView StartCoroutine ReadStudyData");

                // The restored passed row raises grade A to 1 of 10. Local row 1 takes the
                // server's attend time, pass flag, word lists and unit, while row 2, which the
                // server does not hold, keeps attend_time 0.
                Assert.Contains("ulGradeA  \"1 / 10\"", app.WaitFor("ulGradeA  \"1 / 10\""));
                var row = app.Row(1);
                Assert.Equal(new[] { "300", "Y", "father,mother", "baby", "1" }, new[] { row["attend_time"], row["is_passed"], row["correct_word_list"], row["vocabulary_word_list"], row["unit"] });
                Assert.Equal("0", app.Row(2)["attend_time"]);
                app.Restart();
                // After the restart, the restore shows up as Family in completedSubjects and as an
                // entry with inx 5 in favWordsList. The lookahead keeps 5 from matching 50 or 51.
                Assert.Equal("Family", app.Pref("completedSubjects"));
                Assert.Matches("\"inx\":5(?!\\d)", app.Pref("favWordsList"));

                // Restarting with one lecture and one al_idx repeats the restore against shorter
                // lists; the only check is that the log holds no ArgumentOutOfRangeException.
                app.Restart("lec_code\tVOC01", "al_idx\t1");
                new Learner(app).SideMenu("OnAudio");
                app.WaitFor("P_LoginPopUpView/");
                app.Run("send " + Root + "P_LoginPopUpView StartCoroutine ReadStudyData");
                app.Run("wait 3");
                Assert.DoesNotContain("ArgumentOutOfRangeException", app.Log);
            }
        }

        [Fact]
        public void ASubscriptionPurchaseGoesToTheStoreWhichDeclinesIt()
        {
            using (PlayerSession app = new PlayerSession())
            {
                new Learner(app).OpenGrade('A');
                // The subscription message is raised directly on cell 6. Its OK button sends the
                // purchase to the store, which answers PaymentDeclined in an OK box, and after the
                // restart no subscriptionPurchasedDate is stored.
                app.Run("send " + Root + "P_StudySubjectView/ugHolder/P_StudySubjectCell#6 ShowNeedSubscriptionMessage");
                app.WaitFor("구독 후에 이용하실 수 있습니다");
                app.Run("send " + Root + "P_MessageBox_OkCancel/B_Ok OnClick");
                Assert.Contains("Error code: PaymentDeclined", app.WaitFor("P_MessageBox_Ok/"));
                app.Restart();
                Assert.Null(app.Pref("subscriptionPurchasedDate"));
            }
        }
    }
}
