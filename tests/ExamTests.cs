/*
 * Checks, without the player screen, how PackManager builds exam objects from the sample content
 * and how the ExamCheat classes judge a choice. Each test loads the content into a fresh AppData,
 * finds words by their text and compares the selection at iAnswer with the expected answer.
 * iAnswer counts from 1, hence the minus one when indexing aszSelections.
 */
using System.Linq;
using Xunit;

namespace VocaTests
{
    /// <summary>The exam questions the app builds from the sample content, and how they are judged.</summary>
    public class ExamTests
    {
        [Fact]
        public void EachExamFileIsReadIntoItsWordsQuestion()
        {
            using (AppData data = new AppData())
            {
                data.LoadSampleContent();
                Word father = PackManager.FindStandardWord2("father");
                Word getUp = PackManager.PhrasalWords.First(w => w.szWord == "get up");
                Word go = PackManager.IrregularWords.First(w => w.szWord == "go");

                // For type A the right selection is the English word itself; for type B it is the
                // word's meaning.
                ExamA a = PackManager.FindExamA(father);
                Assert.Equal("father", a.aszSelections[a.iAnswer - 1]);
                ExamB b = PackManager.FindExamB(father);
                Assert.Equal("아버지", b.aszSelections[b.iAnswer - 1]);
                ExamD d = PackManager.FindExamD(father);
                // For a standard word, D's answer is the word and the standard replace line is
                // used. For a phrasal verb, the answer joins the verb's parts with ", " and the
                // phrasal line is used.
                Assert.Equal(new[] { "father", "True", ExamD.cszStandardLine }, new[] { d.aszSelections[d.iAnswer - 1], d.isStandard.ToString(), d.szReplaceLine });
                ExamD phrasal = PackManager.FindExamD(getUp);
                Assert.Equal(new[] { "get, up", "get, up", "False", ExamD.cszPhrasalLine }, new[] { phrasal.szAnswer, phrasal.aszSelections[phrasal.iAnswer - 1], phrasal.isStandard.ToString(), phrasal.szReplaceLine });
                // Type C keeps the first letter of each part and shows one underscore for every
                // hidden letter.
                Assert.Equal("g__ u_", PackManager.FindExamC(getUp).szQuestion);
                // The first argument of FindExamE sets the split: 0, 1 and 2 give 1, 2 and 3 words
                // per split. With split 1, the answer for go pairs its two past forms.
                Assert.Equal(new[] { 1, 2, 3 }, new[] { 0, 1, 2 }.Select(s => PackManager.FindExamE(s, go).iWordsPerSplit));
                ExamE e = PackManager.FindExamE(1, go);
                Assert.Equal("went - gone", e.aszSelections[e.iAnswer - 1]);
            }
        }

        [Fact]
        public void AChoiceIsRightOnlyWhenItIsTheAnswer()
        {
            using (AppData data = new AppData())
            {
                data.LoadSampleContent();
                Word father = PackManager.FindStandardWord2("father");
                Word go = PackManager.IrregularWords.First(w => w.szWord == "go");
                ExamCheatA a = new ExamCheatA(father, PackManager.FindExamA(father));
                ExamCheatB b = new ExamCheatB(father, PackManager.FindExamB(father));
                ExamCheatD d = new ExamCheatD(father, PackManager.FindExamD(father));
                ExamCheatE e = new ExamCheatE(go, PackManager.FindExamE(2, go));

                // None of the new cheats counts as correct before a choice is made.
                Assert.False(a.IsCorrect() || b.IsCorrect() || d.IsCorrect() || e.IsCorrect());
                a.iSelection = a.cReference.iAnswer;
                // iAnswer % 3 + 1 always lands on another of the three choices: 1 gives 2, 2 gives
                // 3, and 3 gives 1.
                b.iSelection = b.cReference.iAnswer % 3 + 1;
                d.iSelection = d.cReference.iAnswer;
                e.iSelection = e.cReference.iAnswer;
                Assert.Equal(new[] { true, false, true, true }, new[] { a.IsCorrect(), b.IsCorrect(), d.IsCorrect(), e.IsCorrect() });
            }
        }

        [Fact]
        public void TheSpellingKeypadHoldsTheWordsLettersAndTheFirstLetterIsGiven()
        {
            using (AppData data = new AppData())
            {
                data.LoadSampleContent();
                Word word = PackManager.FindStandardWord2("o'clock");
                // For o'clock the keypad holds 9 distinct letters, including o, c, l and k. The
                // first letter and the apostrophe come filled in and locked, which leaves five
                // editable slots out of seven.
                ExamCheatC c = new ExamCheatC(word, null);

                Assert.Equal(9, c.aszLetters.Distinct().Count());
                Assert.All("oclk", letter => Assert.Contains(letter.ToString(), c.aszLetters));
                Assert.Equal(new[] { "o", "'" }, c.acSelectedLetters.Take(2).Select(s => s.szLetter));
                Assert.False(c.acSelectedLetters[1].bIsEditable);
                Assert.Equal(5, c.acSelectedLetters.Count(s => s.bIsEditable));

                // Built from the exam-C question alone: given letters stay, hidden letters become
                // empty slots and the space is kept, giving g, blank, blank, space, u, blank.
                ExamCheatC phrasal = new ExamCheatC(null, PackManager.FindExamC(PackManager.PhrasalWords.First(w => w.szWord == "get up")));
                Assert.Equal(new[] { "g", "", "", " ", "u", "" }, phrasal.acSelectedLetters.Select(s => s.szLetter));
                Assert.All("etp", letter => Assert.Contains(letter.ToString(), phrasal.aszLetters));
            }
        }

        [Fact]
        public void ASentenceSplitsIntoAtMostNineButtonsAndMustBeRebuiltInOrder()
        {
            // Eleven words exceed the nine buttons, so 11 - 9 = 2 leading pairs are merged ("one
            // two", "three four"), and the remaining seven words get one button each.
            Word longOne = new Word(Categories.Standard) { szSentence = "one two three four five six seven eight nine ten eleven" };
            ExamCheatSentence sentence = new ExamCheatSentence(longOne);

            Assert.Equal(9, sentence.acCurSentence.Length);
            Assert.Equal(new[] { "one two", "three four", "five", "six", "seven", "eight", "nine", "ten", "eleven" }, sentence.acOriginal.Select(w => w.szWord));
            Assert.False(sentence.IsCorrect());

            // Matching ignores case: upper-cased parts in the original order are correct, while
            // repeating part 7 in the last slot makes the sentence wrong.
            for (int i = 0; i < 9; i++) sentence.acCurSentence[i] = new SentenceWord(i, sentence.acOriginal[i].szWord.ToUpper());
            Assert.True(sentence.IsCorrect());
            sentence.acCurSentence[8] = sentence.acCurSentence[7];
            Assert.False(sentence.IsCorrect());
        }
    }
}
