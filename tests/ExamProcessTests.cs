/*
 * Runs the two multi-page exam flows in the player: a random test over chosen subjects and the
 * writing practice. ChooseSubjects leads from the main view through grade A to the subject
 * selector. Learner.TakeExam then answers every page from the answer key, wrongly on the pages it
 * is given. The tests check the score and the missed-item view, and the random test restarts to
 * check that the missed word was stored.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace VocaTests
{
    /// <summary>The random test and the writing practice, with the missed-word views.</summary>
    public class ExamProcessTests
    {
        const string Root = "UI Root/_Root/";

        /// <summary>
        /// Taps mainButton, picks grade A and waits for the first subject cell before selecting the
        /// listed cells, so the taps never reach an empty list.
        /// </summary>
        static void ChooseSubjects(PlayerSession app, string mainButton, params int[] cells)
        {
            app.WaitFor("P_MainView");
            app.Run("send " + Root + "P_MainView " + mainButton);
            app.WaitFor("P_GradeSelectorView/GradeA");
            app.Run("send " + Root + "P_GradeSelectorView OnGradeA");
            app.WaitFor("P_SubjectSelectorCell#0/ulSubject");
            foreach (int cell in cells) app.Run("send " + Root + "P_SubjectSelectorView/ugHolder/P_SubjectSelectorCell#" + cell + " OnSelectSubject");
            app.Run("send " + Root + "P_SubjectSelectorView OnNextButton");
        }

        [Fact]
        public void ARandomTestAsksTheChosenNumberOfWordsAndKeepsTheMissedOne()
        {
            using (PlayerSession app = new PlayerSession())
            {
                ChooseSubjects(app, "OnRandomExam", 0, 1);
                // The count field starts at 10. Submitting 50 is refused and the field returns to
                // 10, while 3 is accepted through the next-menu button.
                Assert.Contains("uiCount  input:\"선택된 테스트 단어 수 : 10\"", app.WaitFor("uiCount  input:\"선택된 테스트 단어 수 : 10\""));
                app.Run("set " + Root + "P_QCountSelectorView/uiCount 선택된 테스트 단어 수 : 50");
                app.Run("send " + Root + "P_QCountSelectorView OnCountSubmit");
                Assert.Contains("uiCount  input:\"선택된 테스트 단어 수 : 10\"", app.Screen());
                app.Run("set " + Root + "P_QCountSelectorView/uiCount 선택된 테스트 단어 수 : 3");
                app.Run("send " + Root + "P_QCountSelectorView OnNextMenu");
                Assert.Contains("ulTitle_Text  \"자기 주도 테스트\"", app.WaitFor("ulTitle_Text  \"자기 주도 테스트\""));
                app.Run("send " + Root + "P_StartView OnNextButton");
                Assert.Contains("/ 12[-]", app.WaitFor("P_ExamTypeAView/Scroll View/ubSelectionC/ulSelectionC  \""));

                // Only page 1 is answered wrongly, which gives the score of 91 and exactly one
                // missed-word cell.
                string result = new Learner(app).TakeExam(1);
                Assert.Contains("aobjViewTypes8/aulScoreLabel8  \"91\"", result);
                app.Run("send " + Root + "P_ExamResultView OnViewMissedWords");
                string missed = app.WaitFor("P_MissedWordView/ugHolder/P_MissedWordCell/ulText");
                // The missed word's text is kept so its index can be looked up in the sample
                // content after the restart.
                string word = Learner.Shown(missed, "P_MissedWordCell/ulWord");
                Assert.Single(Regex.Matches(missed, "P_MissedWordCell/ulWord"));
                app.Run("send " + Root + "P_MissedWordView OnCloseButton");
                app.WaitFor(s => !s.Contains("P_MissedWordView"), 10f);
                app.Run("send " + Root + "P_ExamResultView OnConfirm");
                app.WaitFor("P_MainView/ulGradeA");

                app.Restart();
                app.WaitFor("P_MainView");
                int inx = Learner.WordIndex(word);
                // The lookahead keeps the index from matching the start of a longer number.
                Assert.Matches("\"inx\":" + inx + "(?!\\d)", app.Pref("missedWordsList"));
            }
        }

        [Fact]
        public void WritingPracticeAsksTheSentencesAndShowsTheMissedOne()
        {
            using (PlayerSession app = new PlayerSession())
            {
                ChooseSubjects(app, "OnWritingPractice", 0);
                Assert.Contains("ulTitle_Text  \"문장 연습\"", app.WaitFor("ulTitle_Text  \"문장 연습\""));
                app.Run("send " + Root + "P_StartView OnNextButton");
                // The screen shows 5 pages; getting only page 2 wrong gives 4 of 5, the 80
                // asserted below.
                Assert.Contains("/ 5[-]", app.WaitFor("P_ExamSentenceView/ulTranslation"));

                string result = new Learner(app).TakeExam(2);
                Assert.Contains("aobjViewTypes0/aulScoreLabel0  \"80\"", result);
                app.Run("send " + Root + "P_ExamResultView OnViewMissedSentences");
                string missed = app.WaitFor("P_MissedSentenceView/ugHolder/P_MissedWordCell/ulText");
                // The missed-sentence view lists the sentence from the wrong page together with
                // its translation.
                Assert.Contains("ulWord  \"My mother cooks dinner.\"", missed);
                Assert.Contains("ulText  \"나의 어머니는 저녁을 요리하신다.\"", missed);
                app.Run("send " + Root + "P_MissedSentenceView OnCloseButton");
                app.WaitFor(s => !s.Contains("P_MissedSentenceView"), 10f);
                app.Run("send " + Root + "P_ExamResultView OnConfirm");
                app.WaitFor("P_MainView/ulGradeA");
            }
        }
    }
}
