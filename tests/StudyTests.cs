/*
 * Runs whole study flows through Learner: open a grade, pick a cell, study to the game dialog,
 * play or skip the card game, take the exam and confirm the result. Each flow then checks the
 * screen, the stored progress row, the preferences after Restart and, when a user id is set, what
 * the server returns. Preferences seeded through the PlayerSession constructor mark subjects
 * complete so that reviews open, and one test shortens GradeD before a Restart. Carriage returns
 * are stripped from the screen dumps because several expected lines end in a newline, which shows
 * that nothing follows the path.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace VocaTests
{
    /// <summary>Studying a subject, its retry, the review tests and the progress they leave.</summary>
    public class StudyTests
    {
        /// <summary>
        /// Each InlineData row gives the grade and lines the list must contain; in A, cells 5 and
        /// 12 are reviews, and cell 6 shows no number and a lock line not followed by off.
        /// </summary>
        [Theory]
        [InlineData('A', "ulTitle_Text  \"3, 4학년\"", "Cell#0/ulNumber  \"01\"", "Cell#0/ulSubject  \"Family\"", "Cell#0/usNormalLock  off",
            "Cell#5/ulMemory  \"Weekly Review\"", "Cell#12/ulMemory  \"Long-Term Review\"", "Cell#6/ulNumber  off", "Cell#6/usNormalLock\n")]
        [InlineData('D', "ulTitle_Text  \"불규칙 변화 동사 / 구동사\"", "Cell#0/ulSubject  \"A-B-C Verbs 1\"", "Cell#4/ulMemory  \"Irregular Verb Test\"",
            "Cell#5/ulSubject  \"At Home\"", "Cell#7/ulMemory  \"Phrasal Verb Test\"")]
        public void AGradeListsItsSubjectsAndReviewsWithTheFreeOnesOpen(char grade, params string[] shown)
        {
            using (PlayerSession app = new PlayerSession())
            {
                string screen = new Learner(app).OpenGrade(grade).Replace("\r", "");
                Assert.All(shown, line => Assert.Contains(line, screen));
            }
        }

        [Fact]
        public void AMissIsRetriedThenTheSubjectIsCompleteAndStaysSoAfterANewStart()
        {
            using (PlayerSession app = new PlayerSession())
            {
                Learner learner = new Learner(app);
                learner.OpenGrade('A');
                learner.SelectCell(4);
                // Cell 4 is Time, whose five words are studied in this order.
                Assert.Equal(new[] { "morning", "night", "today", "o'clock", "week" }, learner.StudyToGameDialog());
                learner.PlayCardGame();
                app.Run("send UI Root/_Root/P_GameDialogView OnConfirmButton");
                // TakeExam(1) must end with a score of 95, and morning is then retried as the
                // missed word.
                string result = learner.TakeExam(1);
                Assert.Contains("aobjViewTypes2/aulScoreLabel2  \"95\"", result);

                app.Run("send UI Root/_Root/P_ExamResultView OnConfirm");
                Assert.Contains("objTitle_Text/ulTitle_Text  \"틀린 단어 학습\"", app.WaitFor("ulTitle_Text  \"틀린 단어 학습\""));
                // The retry studies only morning, skips the card game and scores 100, which marks
                // cell 4 checked.
                Assert.Equal(new[] { "morning" }, learner.StudyToGameDialog());
                app.Run("send UI Root/_Root/P_GameDialogView OnSkipButton");
                Assert.Contains("aulScoreLabel3  \"100\"", learner.TakeExam());
                app.Run("send UI Root/_Root/P_ExamResultView OnConfirm");
                Assert.Contains("P_StudySubjectCell#4/usCheck\n", app.WaitFor("P_StudySubjectView/ugHolder").Replace("\r", ""));

                // Row 5 belongs to cell 4; attend_cnt 2 counts the first attempt and the retry,
                // and the correct list holds the four words other than morning.
                var row = app.Row(5);
                Assert.Equal("Y", row["is_passed"]);
                Assert.Equal("100", row["score"]);
                Assert.Equal("2", row["attend_cnt"]);
                Assert.Matches(@"^\d{4}-\d\d-\d\d$", row["pass_date"]);
                Assert.Equal("O,O,O,O", row["test_result"]);
                Assert.True(int.Parse(row["attend_time"]) > 0);
                Assert.Equal("night,today,o'clock,week", row["correct_word_list"]);
                Assert.Equal("morning", row["incorrect_word_list"]);

                app.Restart();
                // After Restart the preferences still hold: Time is complete, the missed list has
                // inx 36 (the lookahead rejects 360), five words are stored as completed, and
                // grade A shows 1 of 10.
                Assert.Equal("Time", app.Pref("completedSubjects"));
                Assert.Matches("\"inx\":36(?!\\d)", app.Pref("missedWordsList"));
                Assert.Equal(5, Regex.Matches(app.Pref("completedWordsList"), "\"inx\"").Count);
                Assert.Contains("ulGradeA  \"1 / 10\"", app.WaitFor("ulGradeA  \"1 / 10\""));
                Assert.Contains("P_StudySubjectCell#4/usCheck\n", new Learner(app).OpenGrade('A').Replace("\r", ""));
            }
        }

        [Theory]
        [InlineData(0, "go,eat,see,take,give")]
        [InlineData(5, "get up,wake up,put on,turn off")]
        public void AnIrregularOrPhrasalSubjectIsStudiedPlayedAndPassedAndItsRowUploaded(int cell, string words)
        {
            using (PlayerSession app = new PlayerSession(true, true, "user_id\tsample"))
            {
                Learner learner = new Learner(app);
                learner.OpenGrade('D');
                learner.SelectCell(cell);
                Assert.Equal(words.Split(','), learner.StudyToGameDialog());
                learner.PlayCardGame();
                app.Run("send UI Root/_Root/P_GameDialogView OnConfirmButton");
                Assert.Contains("aulScoreLabel3  \"100\"", learner.TakeExam());
                app.Run("send UI Root/_Root/P_ExamResultView OnConfirm");
                Assert.Contains("P_StudySubjectCell#" + cell + "/usCheck\n", app.WaitFor("P_StudySubjectView/ugHolder").Replace("\r", ""));
                // STUDY_CALL returns the uploaded rows; unit and ps_idx are cell + 1, so cell 5
                // gives 6, and [^}]* keeps is_passed inside the same entry.
                Assert.Matches("\"unit\":\"" + (cell + 1) + "\",\"ps_idx\":\"" + (cell + 1) + "\",[^}]*\"is_passed\":\"Y\"", app.Post("proc_flag", "STUDY_CALL", "user_id", "sample", "al_idx", "4"));
            }
        }

        [Fact]
        public void TheWeeklyReviewTestsTwentyWordsAndIsMarkedComplete()
        {
            // The five subjects of the first weekly review are marked complete, so cell 5 opens.
            using (PlayerSession app = new PlayerSession(true, true, PlayerSession.StoredLecture.Append("completedSubjects\tFamily^School^Food^Animals^Time").ToArray()))
            {
                Learner learner = new Learner(app);
                learner.OpenGrade('A');
                Assert.Contains("ulTitle_Text  \"Weekly Review\"", learner.SelectCell(5));
                app.Run("send UI Root/_Root/P_StartView OnNextButton");
                // The progress label shows question 1 of 40 for this twenty-word review.
                Assert.Contains("ulProgress  \"[FF971CFF]1[-][616161] / 40[-]\"", app.WaitFor("P_ExamTypeBView/Scroll View/ubSelectionC/ulSelectionC  \""));
                Assert.Contains("aulScoreLabel5  \"100\"", learner.TakeExam());
                app.Run("send UI Root/_Root/P_ExamResultView OnConfirm");
                Assert.Contains("P_StudySubjectCell#5/usCheck\n", app.WaitFor("P_StudySubjectView/ugHolder").Replace("\r", ""));

                // After Restart the completed term is still stored, with range_max 5.
                app.Restart();
                Assert.Contains("\"range_max\":5", app.Pref("completedTerms"));
            }
        }

        [Fact]
        public void AReviewOfFewerThanTwentyWordsAsksEachOfThem()
        {
            using (PlayerSession app = new PlayerSession(true, true, PlayerSession.StoredLecture.Append("completedSubjects\tA-B-C Verbs 1^A-B-C Verbs 2").ToArray()))
            {
                string verbs = Path.Combine(app.Data, "Data", "TextData", "GradeD.txt");
                // Keeps the header and ten verb rows, so the irregular review has fewer than
                // twenty words; Restart makes the app read the shortened file.
                File.WriteAllLines(verbs, File.ReadAllLines(verbs).Take(11));
                app.Restart();
                Learner learner = new Learner(app);
                learner.OpenGrade('D');
                Assert.Contains("ulTitle_Text  \"Irregular Verb Test\"", learner.SelectCell(4));
                app.Run("send UI Root/_Root/P_StartView OnNextButton");
                // Ten verbs give a progress total of 30, so every word is asked.
                Assert.Contains("/ 30[-]", app.WaitFor("P_ExamContainerView/ulProgress"));
            }
        }

        [Fact]
        public void WithoutALectureALockedSubjectOpensTheLogInPopUp()
        {
            using (PlayerSession app = new PlayerSession())
            {
                new Learner(app).OpenGrade('A');
                // Without a lecture, cell 6 is locked, so selecting it brings up the log-in pop-up
                // and never the start view.
                app.Run("send UI Root/_Root/P_StudySubjectView/ugHolder/P_StudySubjectCell#6 OnSelectedCell");
                string screen = app.WaitFor("P_LoginPopUpView/");
                Assert.DoesNotContain("P_StartView", screen);
            }
        }
    }
}
