/*
 * Plays the learner's part against a PlayerSession. It waits for views, sends the same commands a
 * tap would and reads labels back out of the screen dump. Exams are answered by AnswerKey, which
 * indexes the sample content files once, so any question on screen can be mapped to its answer
 * through its choice texts, its definition or its translation. TakeExam goes page by page and
 * waits for PageReady before answering, so its commands never reach a page that is still changing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using VocaServer;

namespace VocaTests
{
    /// <summary>
    /// What a learner does on the player's screen: studies, plays the card game and answers exams,
    /// reading the right answers from the server's word data as a person who knows the words would.
    /// </summary>
    public sealed class Learner
    {
        const string Root = "UI Root/_Root/";
        readonly PlayerSession app;
        /// <summary>
        /// Shared by every Learner, so the sample files are read only once.
        /// </summary>
        static readonly AnswerKey key = new AnswerKey();

        public Learner(PlayerSession app) { this.app = app; }

        /// <summary>The text a label (or other widget) on the screen shows, by the end of its path.</summary>
        public static string Shown(string screen, string pathEnd)
        {
            // A screen line puts two spaces between a widget path and its quoted text. Since "."
            // does not cross a newline, the greedy group runs to the last quote on that line. A
            // missing path yields the empty string, which callers treat as "not shown".
            Match m = Regex.Match(screen, Regex.Escape(pathEnd) + "  \"(.*)\"");
            return m.Success ? m.Groups[1].Value : string.Empty;
        }

        /// <summary>A standard word's index in the sample content, as the app stores it.</summary>
        public static int WordIndex(string word)
        {
            // Scans grades A to C for the first row with at least nine columns, a non-empty first
            // column and the word in column 8. It returns column 0 as a number, and First throws
            // if no row matches.
            return new[] { "GradeA.txt", "GradeB.txt", "GradeC.txt" }.SelectMany(TextRows)
                .Where(r => r.Length > 8 && r[0].Length > 0 && r[8] == word).Select(r => int.Parse(r[0])).First();
        }

        /// <summary>The rows of a sample content file, after its header line.</summary>
        static IEnumerable<string[]> TextRows(string file)
        {
            // The rows are read from the TextData folder that ReplacementServer locates, so the
            // answers come from the same files the server uses.
            return ReplacementServer.ReadRows(Path.Combine(ReplacementServer.FindDataFolder(), "TextData", file));
        }

        /// <summary>Opens the side menu from the main screen and taps one of its items.</summary>
        public void SideMenu(string item)
        {
            app.WaitFor("P_MainView");
            app.Run("send " + Root + "P_TopMenuView OnMenuButton");
            app.WaitFor("P_SideMenuView/Scroll View/ulCount");
            app.Run("send " + Root + "P_SideMenuView " + item);
        }

        public string OpenGrade(char grade)
        {
            app.WaitFor("P_MainView");
            app.Run("send " + Root + "P_MainView OnStudyGrade" + grade);
            return app.WaitFor("P_StudySubjectView/ugHolder");
        }

        public string SelectCell(int cell)
        {
            app.Run("send " + Root + "P_StudySubjectView/ugHolder/P_StudySubjectCell#" + cell + " OnSelectedCell");
            return app.WaitFor("P_StartView/aobjViewTypes");
        }

        /// <summary>Goes through the study views word by word up to the game dialog; returns the words seen.</summary>
        public List<string> StudyToGameDialog()
        {
            // Each pass waits up to 40 s for either the next word's progress label or the game
            // dialog. It takes the word label, or the irregular base form when that label is
            // empty. It then waits for the study view to leave before the next pass, so the same
            // word is not read twice.
            app.Run("send " + Root + "P_StartView OnNextButton");
            List<string> words = new List<string>();
            while (true)
            {
                string screen = app.WaitFor(s => s.Contains("P_StudyTypeDView/objProcessModeOnly/ulProgress  \"") || s.Contains("P_GameDialogView/"), 40f);
                if (screen.Contains("P_GameDialogView/")) return words;
                string word = Shown(screen, "upWordMode/ulWord");
                words.Add(word.Length > 0 ? word : Shown(screen, "objIrregularMode/ulIrregularBase"));
                app.Run("send " + Root + "P_StudyTypeDView OnNextbutton");
                app.WaitFor(s => !s.Contains("P_StudyTypeDView/") || s.Contains("P_GameDialogView/"), 10f);
            }
        }

        /// <summary>Plays the card game: remembers the cards while they show, then turns the pairs.</summary>
        public string PlayCardGame()
        {
            app.Run("send " + Root + "P_GameDialogView OnConfirmButton");
            string screen = app.WaitFor("acCard0/ubCard  button:game_card_img_0");
            // While the cards show their faces, card numbers are grouped by image name, so each
            // group holds the cards that share an image. Pressing them only starts once card 0's
            // image name matches the pattern below, within 20 s.
            var faces = Regex.Matches(screen, @"acCard(\d+)/ubCard  button:(\S+)").Cast<Match>()
                .GroupBy(m => m.Groups[2].Value, m => m.Groups[1].Value).ToList();
            app.WaitFor(s => Regex.IsMatch(s, @"acCard0/ubCard  button:game_card_img_(09|1\d)"), 20f);
            foreach (var pair in faces)
            {
                foreach (string card in pair) app.Run("send " + Root + "P_CardGameView/cMain/acCard" + card + " OnCardPressed");
            }
            return app.WaitFor("P_GameDialogView/objFromGame", 30f);
        }

        /// <summary>Answers every page of the exam, wrongly on the pages listed (from 1); returns the result screen.</summary>
        public string TakeExam(params int[] wrongPages)
        {
            for (int page = 1; ; page++)
            {
                // Each page waits up to 20 s for either the result view or a ready page; the label
                // names the page if the wait times out.
                string screen = app.WaitFor(s => s.Contains("P_ExamResultView/") || PageReady(s, page), 20f, "exam page " + page);
                if (screen.Contains("P_ExamResultView/")) return screen;
                foreach (string command in key.Answer(screen, wrongPages.Contains(page))) app.Run(command);
                app.Run("send " + Root + "P_ExamContainerView OnExamWordNext");
                app.Do("wait 0.4");
            }
        }

        /// <summary>No transition runs, the page's number is on the progress bar and its question is filled in.</summary>
        static bool PageReady(string screen, int page)
        {
            // A page is not ready while the Blocker is on screen, or while the progress label's
            // number after its bracketed tag is not this page. After that, the field that fills
            // last must be non-empty: the definition for type C, the translation for sentences,
            // and selection A otherwise.
            if (screen.Contains("UI Root/_Root/Blocker\n") || !Regex.IsMatch(screen, @"P_ExamContainerView/ulProgress  ""\[\w+\]" + page + @"\[-\]")) return false;
            string view = Regex.Match(screen, @"P_Exam(Type[A-E]|Sentence)View").Value;
            string filled = view == "P_ExamTypeCView" ? "P_ExamTypeCView/ulDefinition" : view == "P_ExamSentenceView" ? "P_ExamSentenceView/ulTranslation" : "ulSelectionA";
            return view.Length > 0 && Shown(screen, filled).Length > 0;
        }

        /// <summary>The right (or a wrong) answer to an exam page, from the word data.</summary>
        sealed class AnswerKey
        {
            /// <summary>
            /// choices maps the three choice texts joined by "|" to the 1-based answer; spellings
            /// holds (meaning, word) pairs; sentences maps a translation to its sentence.
            /// </summary>
            readonly Dictionary<string, int> choices = new Dictionary<string, int>();
            readonly List<Tuple<string, string>> spellings = new List<Tuple<string, string>>();
            readonly Dictionary<string, string> sentences = new Dictionary<string, string>();

            public AnswerKey()
            {
                foreach (string g in new[] { "A", "B", "C", "E" })
                {
                    // In exam A and B files the choices are columns 3 to 5 and the answer is
                    // column 6. In D files the choices are the three columns before the last,
                    // which holds the answer. A later file overwrites an earlier entry with the
                    // same choice texts.
                    foreach (string[] r in TextRows("Grade" + g + "ExamA.txt").Concat(TextRows("Grade" + g + "ExamB.txt"))) choices[string.Join("|", r.Skip(3).Take(3))] = int.Parse(r[6]);
                    foreach (string[] r in TextRows("Grade" + g + "ExamD.txt")) choices[string.Join("|", r.Skip(r.Length - 4).Take(3))] = int.Parse(r[r.Length - 1]);
                }
                foreach (string file in new[] { "GradeDExamE0.txt", "GradeDExamE1.txt", "GradeDExamE2.txt" })
                    foreach (string[] r in TextRows(file)) choices[string.Join("|", r.Skip(6).Take(3))] = int.Parse(r[9]);
                foreach (string g in new[] { "A", "B", "C" })
                {
                    // Rows with an empty first column are skipped. Column 10 with column 8 becomes
                    // a spelling pair, and column 14 with column 13 becomes a sentence entry.
                    foreach (string[] r in TextRows("Grade" + g + ".txt").Where(r => r[0].Length > 0))
                    {
                        spellings.Add(Tuple.Create(r[10], r[8]));
                        sentences[r[14]] = r[13];
                    }
                }
                foreach (string[] r in TextRows("GradeE.txt")) sentences[r[11]] = r[10];
                foreach (string[] r in TextRows("GradeEExamC.txt")) spellings.Add(Tuple.Create(r[3], r[4]));
            }

            public IEnumerable<string> Answer(string screen, bool wrong)
            {
                string view = Regex.Match(screen, @"P_Exam(Type[A-E]|Sentence)View").Value;
                if (view == "P_ExamTypeCView") return Spell(screen, wrong);
                if (view == "P_ExamSentenceView") return Build(screen, wrong);
                // For choice views the three shown texts find the answer; wrong shifts it by
                // answer % 3 + 1. For example, answer 2 sends OnSelectionB, or OnSelectionC when
                // wrong.
                int answer = choices[string.Join("|", new[] { "A", "B", "C" }.Select(c => Shown(screen, "ulSelection" + c)))];
                if (wrong) answer = answer % 3 + 1;
                return new[] { "send " + Root + view + " OnSelection" + "ABC"[answer - 1] };
            }

            IEnumerable<string> Spell(string screen, bool wrong)
            {
                // Only the first line of the definition is used, and literal \n sequences become
                // "@" before it is compared with the stored meanings.
                string meaning = Shown(screen, "P_ExamTypeCView/ulDefinition").Split(";\\n")[0].Replace("\\n", "@");
                var keys = Regex.Matches(screen, @"aubKeypads(\d)  button:keypad_btn_(\S)").Cast<Match>().ToDictionary(m => m.Groups[2].Value[0], m => m.Groups[1].Value);
                // Each rich-text slot counts as one character: an underlined given letter inside
                // colour tags, a blank underscore, or any other single character. The word is the
                // first spelling whose meaning, length and first letter match.
                var slots = Regex.Matches(Shown(screen, "P_ExamTypeCView/ulWord"), @"<#00000060><u><#000000>.</color></u></color>|<#00000060>_</color>|.").Cast<Match>().Select(m => m.Value).ToList();
                string word = spellings.First(w => w.Item1 == meaning && w.Item2.Length == slots.Count && char.ToLower(w.Item2[0]) == slots[0][0]).Item2;
                // Only blank slots need keypad presses, and each takes the word's letter at the
                // same position. When wrong, every letter is replaced by the first keypad letter
                // that differs from it.
                List<char> letters = Enumerable.Range(0, slots.Count).Where(i => slots[i] == "<#00000060>_</color>").Select(i => word[i]).ToList();
                if (wrong) letters = letters.Select(c => keys.Keys.First(k => k != c)).ToList();
                return letters.Select(c => "send " + Root + "P_ExamTypeCView/aubKeypads" + keys[c] + " OnClick");
            }

            IEnumerable<string> Build(string screen, bool wrong)
            {
                List<string> parts = sentences[Shown(screen, "P_ExamSentenceView/ulTranslation")].Split(' ').ToList();
                // More than nine parts are merged the way the app does it: the first (count - 9)
                // pairs are joined, so 11 words give "w1 w2", "w3 w4" and seven single words. When
                // wrong, the order is reversed.
                if (parts.Count > 9) parts = Enumerable.Range(0, parts.Count - 9).Select(i => parts[i * 2] + " " + parts[i * 2 + 1]).Concat(parts.Skip((parts.Count - 9) * 2)).ToList();
                if (wrong) parts.Reverse();
                var buttons = Regex.Matches(screen, @"aubSelections(\d)/aulSelections\d  ""([^""]*)""").Cast<Match>().Select(m => Tuple.Create(m.Groups[2].Value, m.Groups[1].Value)).ToList();
                foreach (string part in parts)
                {
                    // A used button is removed, so a repeated part taps a different button with
                    // the same text.
                    var button = buttons.First(b => b.Item1 == part);
                    buttons.Remove(button);
                    yield return "send " + Root + "P_ExamSentenceView/aubSelections" + button.Item2 + " OnClick";
                }
            }
        }
    }
}
