/*
 * Drives a running PlayerSession through the side menu, notices, FAQ, more apps, badge collection,
 * my page and study guide by sending named UI messages and key presses. Each step then checks the
 * text dump of the screen that WaitFor, Screen and Run return. Learner supplies the multi-step
 * navigation, and Rows reads the same data files ReplacementServer serves, so expected lists
 * follow the rows the app loaded. Every test owns its session inside a using block, seeding stored
 * preferences through the constructor or Restart, or posting to the server first, before it opens
 * a screen.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using VocaServer;
using Xunit;

namespace VocaTests
{
    /// <summary>The side and top menus, notices, FAQ, more apps, and behind the licence the badges, my page and study guide.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Path prefix of every view; messages are sent as "send &lt;path&gt; &lt;method&gt;
        /// [argument]", so a view is addressed as this prefix plus its name.
        /// </summary>
        const string Root = "UI Root/_Root/";
        const string Badges = Root + "P_BadgeCollectionView";

        /// <summary>
        /// Reads a file from the folder ReplacementServer finds and joins each row's cells with
        /// tabs so callers can split by index again; for notices.txt, field 3 of a row is the text
        /// its cell's label must show.
        /// </summary>
        static string[] Rows(string file) { return ReplacementServer.ReadRows(Path.Combine(ReplacementServer.FindDataFolder(), file)).Select(r => string.Join("\t", r)).ToArray(); }

        /// <summary>Waits for the text with no transition running, as input is blocked during one.</summary>
        static string Settled(PlayerSession app, string text) { return app.WaitFor(s => s.Contains(text) && !s.Contains("Blocker"), 20f, text); }

        /// <summary>
        /// FAQ and more apps are reached only through P_NoticeView, so most tests start here; the
        /// wait ends once the notices title is on screen.
        /// </summary>
        static string OpenNotices(PlayerSession app)
        {
            new Learner(app).SideMenu("OnNotices");
            return app.WaitFor("ulTitle_Text  \"알림\"");
        }

        /// <summary>
        /// Without a log-in the badge collection stays closed: the side menu brings up the log-in
        /// pop-up instead, and once both are closed the notices still open.
        /// </summary>
        [Fact]
        public void TheSideMenuShowsTheLastVisitAndOpensNoticesButALockedItemAsksForALogIn()
        {
            using (PlayerSession app = new PlayerSession())
            {
                new Learner(app).SideMenu("OnBadgeCollection");
                string screen = app.WaitFor("P_LoginPopUpView");
                // The last visit shows as two-digit fields split by dots, then hour and minute and
                // an AM or PM marker in brackets.
                Assert.Matches(@"ulLastTime  ""\d\d\.\d\d\.\d\d \d\d:\d\d \((AM|PM)\)""", screen);
                // The count sits inside colour markup, so the match includes the opening tag
                // before the value 1.
                Assert.Contains("ulCount  \"[FF971C]1[-]", screen);
                Assert.DoesNotContain("P_BadgeCollectionView", screen);

                // The pop-up is closed before the side menu, and the wait uses Settled, because
                // input sent during the closing transition would be dropped; afterwards no child
                // of the side menu remains on the main screen.
                app.Run("send " + Root + "P_LoginPopUpView OnCloseButton");
                app.Run("send " + Root + "P_SideMenuView OnClose");
                Assert.DoesNotContain("P_SideMenuView/", Settled(app, "P_MainView"));
                OpenNotices(app);
                Assert.Contains("P_NoticeView", app.Screen());
            }
        }

        [Fact]
        public void HomeSavesTheStudysFavouritesAndEscapeGoesBackThenQuitsFromTheMainScreen()
        {
            using (PlayerSession app = new PlayerSession())
            {
                // Cell 1 of grade A is studied until its word view shows teacher; the 40 second
                // wait allows for the study view's load.
                new Learner(app).OpenGrade('A');
                new Learner(app).SelectCell(1);
                app.Run("send " + Root + "P_StartView OnNextButton");
                app.WaitFor("P_StudyTypeDView/upWordMode/ulWord  \"teacher\"", 40f);
                app.Run("send " + Root + "P_StudyTypeDView OnWordFav");
                app.Run("send " + Root + "P_TopMenuView OnHomeButton");
                app.WaitFor("P_MainView/ulGradeA");
                // Marking the word a favourite and going home must store it at once; the row
                // number is one above the cell index, so cell 1 reads row 2, as cell 4 reads row 5
                // in StudyTests.
                Assert.Equal("teacher", app.Row(2)["vocabulary_word_list"]);

                OpenNotices(app);
                app.Run("send " + Root + "P_NoticeView OnFAQ");
                // Escape walks back one screen at a time, FAQ to notices to main, and each step
                // waits with Settled so the next key is not swallowed by a transition.
                Settled(app, "ulTitle_Text  \"FAQ\"");
                app.Do("key Escape");
                Settled(app, "ulTitle_Text  \"알림\"");
                app.Do("key Escape");
                Settled(app, "P_MainView");
                // On the main screen the first Escape only shows the quit toast; the second ends
                // the process, which is polled for up to ten seconds.
                app.Do("key Escape");
                Assert.Contains("FastMessage  \"뒤로가기 버튼을 한번 더 눌러 종료합니다.\"", app.Screen());
                app.Do("key Escape");
                Assert.True(System.Threading.SpinWait.SpinUntil(() => app.Exited, 10000), "the second Escape quits");
            }
        }

        [Fact]
        public void TheNoticeListHoldsTheBoardsNoticesAndEventsAndEachOpensItsPage()
        {
            using (PlayerSession app = new PlayerSession())
            {
                OpenNotices(app);
                app.Run("send " + Root + "P_NoticeView OnNoticeList");
                // The expected labels are field 3 of each notices.txt row in file order; waiting
                // for the last cell's label, index Length - 1 (4 for five rows), makes sure the
                // grid is full before the labels are compared in order.
                string[] rows = Rows("notices.txt");
                string screen = app.WaitFor("P_NoticeCell#" + (rows.Length - 1) + "/LB");
                Assert.Equal(rows.Select(r => r.Split('\t')[3]), Regex.Matches(screen, @"P_NoticeCell#\d+/LB  ""(.*)""").Cast<Match>().Select(m => m.Groups[1].Value));

                // The last row drives the pop-up: fields 0 and 1 fill bbs_id and data_idx in the
                // page URL, field 3 is the page text, field 5 must also appear, and field 2 is the
                // pop-up title.
                string[] evt = rows.Last().Split('\t');
                app.Run("send " + Root + "P_NoticeListView/ulgrid/P_NoticeCell#" + (rows.Length - 1) + " SetWebViewUrl");
                screen = app.WaitFor("P_NoticePopUp/webView");
                Assert.Contains("bbs_view.php?bbs_id=" + evt[0] + "&lang=KO&data_idx=" + evt[1] + "  page:\"" + evt[3], screen);
                Assert.Contains(evt[5], screen);
                Assert.Contains("P_NoticePopUp/title  \"" + evt[2] + "\"", screen);
                app.Run("send " + Root + "P_NoticePopUp OnCloseButton");
                // Closing must remove the pop-up entirely and leave the list showing.
                Assert.DoesNotContain("P_NoticePopUp", Settled(app, "P_NoticeListView"));
            }
        }

        [Fact]
        public void AnFAQEntryOpensAndClosesAgain()
        {
            using (PlayerSession app = new PlayerSession())
            {
                OpenNotices(app);
                app.Run("send " + Root + "P_NoticeView OnFAQ");
                // Waiting for title 2 means the table is built, and at that point no contents row
                // is shown.
                Assert.DoesNotContain("_FAQContents", app.WaitFor("P_FAQView/table/_FAQTitle2"));
                string contents = Root + "P_FAQView/table/_FAQContents1";
                // OnFAQ takes the contents path as its argument and toggles it: the first send
                // shows contents 1 alone, the second hides it again, leaving no contents row.
                app.Run("send " + Root + "P_FAQView OnFAQ " + contents);
                string screen = app.Screen();
                Assert.Contains("_FAQContents1", screen);
                Assert.DoesNotContain("_FAQContents0", screen);
                app.Run("send " + Root + "P_FAQView OnFAQ " + contents);
                Assert.DoesNotContain("_FAQContents", app.Screen());
            }
        }

        [Fact]
        public void MoreAppsListsTheServersAppsAndACellsPopUpOpensItsLink()
        {
            using (PlayerSession app = new PlayerSession())
            {
                OpenNotices(app);
                app.Run("send " + Root + "P_NoticeView OnMoreApps");
                // Rows are split once here; field 0 is the name each cell's label shows in order,
                // and waiting for the last cell's 16x16 thumbnail means the images have loaded as
                // well as the labels.
                string[][] rows = Rows("moreapps.txt").Select(r => r.Split('\t')).ToArray();
                string screen = app.WaitFor("P_MoreAppCell#" + (rows.Length - 1) + "/thumbnail  texture:16x16");
                Assert.Equal(rows.Select(r => r[0]), Regex.Matches(screen, @"P_MoreAppCell#\d+/LB  ""(.*)""").Cast<Match>().Select(m => m.Groups[1].Value));

                // Cell 1 opens the pop-up with its image; clicking the pop-up logs
                // Application.OpenURL with field 3 of row 1, the same row as the cell.
                app.Run("send " + Root + "P_MoreAppsView/ulgrid/P_MoreAppCell#1 OnClick");
                app.WaitFor("P_MoreAppsView/popup/imgtexture  texture:16x16");
                app.Run("send " + Root + "P_MoreAppsView/popup OnPopUpClick");
                Assert.Contains("Application.OpenURL " + rows[1][3], app.Log);
                app.Run("send " + Root + "P_MoreAppsView/popup OnClose");
                Assert.DoesNotContain("popup", app.Screen());
            }
        }

        [Fact]
        public void ACompletedSubjectEarnsItsBadgeWithTenPointsAndTheStudyTime()
        {
            // The two flags are serverUp and packsInPlace, as StartTests names them; StoredLecture
            // adds stored preference rows written as key, tab, value.
            using (PlayerSession app = new PlayerSession(true, true, PlayerSession.StoredLecture))
            {
                Learner learner = new Learner(app);
                learner.OpenGrade('A');
                learner.SelectCell(0);
                // The subject is taken end to end (study, card game, exam, result) so a completion
                // is recorded before the badges are opened.
                learner.StudyToGameDialog();
                learner.PlayCardGame();
                app.Run("send " + Root + "P_GameDialogView OnConfirmButton");
                learner.TakeExam();
                app.Run("send " + Root + "P_ExamResultView OnConfirm");
                app.WaitFor("P_StudySubjectView/ugHolder");
                app.Run("send " + Root + "P_TopMenuView OnHomeButton");

                learner.SideMenu("OnBadgeCollection");
                // One completed subject lights word badge 0 and leaves badge 1 off, giving 10
                // points to grade A and the total; the total time cannot be all zeros because
                // study time was recorded.
                string screen = app.WaitFor("totalScore  \"10\"");
                Assert.Contains("wordA/wordASprite0  sprite:badgeOn", screen);
                Assert.Contains("wordA/wordASprite1  sprite:badgeOff", screen);
                Assert.Contains("scoreA  \"10\"", screen);
                Assert.DoesNotContain("totalTime  \"00:00:00\"", screen);
            }
        }

        /// <summary>
        /// Builds one cmi_list entry in JSON; unit and ps_idx both take the place in the course, so
        /// Passed(1, 6) gives prg_idx 1, unit 6, ps_idx 6 and is_passed Y.
        /// </summary>
        static string Passed(int prg, int ps) { return "{\"prg_idx\":\"" + prg + "\",\"unit\":\"" + ps + "\",\"ps_idx\":\"" + ps + "\",\"is_passed\":\"Y\"}"; }

        [Fact]
        public void OnlineTheServersRowsGiveTheBadgesByPlaceInTheCourse()
        {
            using (PlayerSession app = new PlayerSession(true, true, PlayerSession.StoredLecture))
            {
                // Grade A rows 1 (a subject), 6 (the first weekly review) and 13 (the long-term review); grade C row 2.
                app.Post("proc_flag", "STUDY_SAVE", "user_id", "sample", "cmi_list", "[" + Passed(1, 1) + "," + Passed(1, 6) + "," + Passed(1, 13) + "," + Passed(3, 2) + "]");
                // From the four posted rows, grade A earns word badge 0, weekly badge 0 and
                // long-term badge 0, 10 points each for 30, and grade C earns 10 more, so the
                // total is 40 and the trophy stays off.
                new Learner(app).SideMenu("OnBadgeCollection");
                string screen = app.WaitFor("totalScore  \"40\"");
                foreach (string on in new[] { "wordASprite0  sprite:badgeOn", "wordASprite1  sprite:badgeOff", "wordASprite5  sprite:badgeOff", "weeklyASprite0  sprite:weeklyBadgeOn",
                    "weeklyASprite1  sprite:weeklyBadgeOff", "LongASprite0  sprite:longBadgeOn", "scoreA  \"30\"", "scoreC  \"10\"", "trophy0  sprite:trophyOff" })
                    Assert.Contains(on, screen);

                // Switching to grade C hides the grade0 panel; C's row 2 lights sprite 1, because
                // rows count from 1 while sprites count from 0.
                app.Run("send " + Badges + " GradeC");
                screen = app.Screen();
                Assert.DoesNotContain("grade0/", screen);
                Assert.Contains("wordCSprite0  sprite:badgeOff", screen);
                Assert.Contains("wordCSprite1  sprite:badgeOn", screen);

                // An account the server no longer holds gets no badge list: the local progress shows.
                app.Restart("user_id\tformer", "completedSubjects\tFamily");
                // Family is the first grade A subject, so the local progress lights sprite 0 and
                // gives 10 points, the same as the total.
                new Learner(app).SideMenu("OnBadgeCollection");
                screen = app.WaitFor("totalScore  \"10\"");
                Assert.Contains("wordASprite0  sprite:badgeOn", screen);
                Assert.Contains("scoreA  \"10\"", screen);
            }
        }

        [Fact]
        public void OfflineTheCompletedSubjectsAndReviewsGiveTheBadges()
        {
            // settingsUsedatalink is set to 0 for this offline case; the completed term is grade
            // index 0 over the range 0 to 5, the first weekly review.
            string[] progress = { "settingsUsedatalink\t0", "completedSubjects\tFamily^Food^Environment", "completedTerms\t[{\"grade_inx\":0,\"range_min\":0,\"range_max\":5}]" };
            using (PlayerSession app = new PlayerSession(true, true, PlayerSession.StoredLecture.Concat(progress).ToArray()))
            {
                new Learner(app).SideMenu("OnBadgeCollection");
                // Family and Food light word sprites 0 and 2, School at 1 stays off, and the term
                // lights weekly 0, so A has 30 points; Environment gives C its 10 for a total of
                // 40, while the long-term badge stays off.
                string screen = app.WaitFor("totalScore  \"40\"");
                foreach (string on in new[] { "wordASprite0  sprite:badgeOn", "wordASprite1  sprite:badgeOff", "wordASprite2  sprite:badgeOn", "weeklyASprite0  sprite:weeklyBadgeOn",
                    "weeklyASprite1  sprite:weeklyBadgeOff", "LongASprite0  sprite:longBadgeOff", "scoreA  \"30\"", "scoreC  \"10\"" })
                    Assert.Contains(on, screen);
                // The offline path must write no BadegeStart line to the log.
                Assert.DoesNotContain("BadegeStart", app.Log);
            }
        }

        [Fact]
        public void MyPagesButtonsOpenTheirPagesWithTheSession()
        {
            using (PlayerSession app = new PlayerSession(true, true, PlayerSession.StoredLecture))
            {
                // Logs in straight through the server and takes sess_id out of the JSON reply;
                // Restart then stores it, so the app's pages use that session.
                string session = Regex.Match(app.Post("proc_flag", "LOGIN", "user_id", "sample", "passwd", "sample1234"), "\"sess_id\":\"(\\w+)\"").Groups[1].Value;
                app.Restart("sess_id\t" + session);
                new Learner(app).SideMenu("OnMyPage");
                app.WaitFor("ulTitle_Text  \"마이페이지\"");
                // Each entry holds the method to send, the page the web view URL must name, and
                // the title text that the page echoes twice before the session and member details.
                foreach (var page in new[] { new[] { "OnStudyReport", "study_status.php", "학습 현황" }, new[] { "OnCoupon", "coupon.php", "쿠폰 관리" },
                    new[] { "OnLevelTest", "leveltest/levelTest.php", "레벨 테스트" }, new[] { "OnEditPrivacy", "myinfo.php", "내 정보" } })
                {
                    app.Run("send " + Root + "P_MyPageView " + page[0]);
                    string screen = app.WaitFor("P_MyPageSubView/webView");
                    Assert.Contains("/app/" + page[1] + "?PHPSESSID=" + session + "&", screen);
                    Assert.Contains("page:\"" + page[2] + " " + page[2] + " 세션: " + session + " 회원: 홍길동 (sample)", screen);
                    // Back returns to my page, and Settled waits out the transition before the
                    // next button is sent.
                    app.Run("send " + Root + "P_TopMenuView OnBackButton");
                    Settled(app, "P_MyPageView");
                }
            }
        }

        [Fact]
        public void TheStudyGuideMovesThroughItsPagesAndBackGoesToTheMainScreen()
        {
            const string Guide = Root + "P_StudyGuideView";
            using (PlayerSession app = new PlayerSession(true, true, PlayerSession.StoredLecture))
            {
                new Learner(app).SideMenu("OnStudyGuide");
                app.WaitFor("P_StudyGuideView/guides0");
                // Guide3 opens guides2 (guides count from 0); Next, Next, Prev must end on the
                // page whose dot 1 is lit, showing guide3Img1, with the previous button still
                // present.
                app.Run("send " + Guide + " Guide3");
                app.Run("send " + Guide + " GuideNext");
                app.Run("send " + Guide + " GuideNext");
                app.Run("send " + Guide + " GuidePrev");
                string screen = app.Screen();
                Assert.Contains("guides2/ut_guide1  sprite:guide3Img1", screen);
                Assert.Contains("guide_dots1/dot1  sprite:dot_on", screen);
                Assert.Contains("guide_dots1/dot2  sprite:dot_off", screen);
                Assert.Contains("P_StudyGuideView/btn_prev", screen);

                // In guide 2, one Next already reaches its last page, so the next button is gone
                // and guides2 is no longer shown.
                app.Run("send " + Guide + " Guide2");
                app.Run("send " + Guide + " GuideNext");
                screen = app.Screen();
                Assert.DoesNotContain("guides2", screen);
                Assert.Contains("guides1/ut_guide0  sprite:guide2Img1", screen);
                Assert.DoesNotContain("btn_next", screen);
                // Back from the guide leads to the main screen rather than to the side menu.
                app.Run("send " + Root + "P_TopMenuView OnBackButton");
                app.WaitFor("P_MainView/ulGradeA");
            }
        }
    }
}
