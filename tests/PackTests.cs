/*
 * Checks how PackManager parses tab-separated grade files. AppData gives each test its own data
 * folder, and WriteText writes a header and rows into it; PackManager.Initialize must run after
 * the files are written, because it reads them into the static collections the finders search.
 * Standard grades carry word, type, meaning and sentence columns, while GradeD's irregular layout
 * has base, past and past participle instead. LoadSampleContent builds the whole model from the
 * sample content, and PDSubjects combines it with the completedSubjects preference to decide which
 * reviews open.
 */
using System.Linq;
using Xunit;

namespace VocaTests
{
    /// <summary>The text pack as the app's parsers read it.</summary>
    public class PackTests
    {
        /// <summary>
        /// Column order of a standard grade file, fifteen fields per row; for example, Day3 in
        /// column 1 is read back as iDay 3.
        /// </summary>
        internal const string Header = "No\tDay\tSubject\tSubjectKorean\tImage\tWordAudio\tSentenceAudio\tNum\tWord\tType\tMeaning\tRelType\tRelWord\tSentence\tSentenceKorean";

        [Fact]
        public void PackManagerReadsAWordBackFromTheTextPack()
        {
            using (AppData data = new AppData())
            {
                data.WriteText("GradeA.txt", Header,
                    "1\tDay3\tFamily\t가족\ta_family_01\ta_family_01\ta_family_01_s\t1\tfather\t명사\t아버지\t관련어\tdad\tMy father is tall.\t나의 아버지는 키가 크다.");

                PackManager.Initialize();

                Word word = PackManager.FindStandardWord2("father");
                // The Day prefix is stripped to a number, the audio name gains .mp3, and the
                // word's subject is the very instance held as the first grade's first subject.
                Assert.Equal(1, word.iInx);
                Assert.Equal(3, word.iDay);
                Assert.Equal(WordType.Noun, word.emType);
                Assert.Equal("아버지", word.szDefinition);
                Assert.Equal("a_family_01.mp3", word.szWordAudioFile);
                Assert.Equal("Family", word.cSubject.szSubject);
                Assert.Same(word.cSubject, PackManager.Grades[0].lcSubjects[0]);
            }
        }

        [Fact]
        public void ExtraMeaningsAreNumberedInTheirOrder()
        {
            using (AppData data = new AppData())
            {
                // Rows with an empty No column that repeat the word add meanings to the row above;
                // the two extras become lcAlternatives in order.
                data.WriteText("GradeA.txt", Header,
                    "1\tDay1\tSchool\t학교\tb\tb\tb_s\t1\tbook\t명사\t책\t\t\tI read a book.\t나는 책을 읽는다.",
                    "\t\t\t\t\t\t\t\tbook\t동사\t예약하다\t\t\t\t",
                    "\t\t\t\t\t\t\t\tbook\t형용사\t장부의\t\t\t\t");

                PackManager.Initialize();

                Word book = PackManager.FindStandardWord2("book");
                // The main word is 0 and its alternatives 1 and 2, in row order.
                Assert.Equal(new[] { 0, 1, 2 }, new[] { book, book.lcAlternatives[0], book.lcAlternatives[1] }.Select(w => w.wordCount));
                // GetWordFromType picks the meaning whose type matches, here the second row's.
                Assert.Equal("예약하다", book.GetWordFromType(WordType.Verb).szDefinition);
            }
        }

        [Fact]
        public void AMissingFileIsPassedOverAndEachWordJoinsTheSubjectOfItsName()
        {
            using (AppData data = new AppData())
            {
                // Only GradeB and GradeD are written, so Initialize must pass over the missing
                // grade files; GradeB interleaves Family and School rows to show that words are
                // grouped by subject name, not by row position.
                data.WriteText("GradeB.txt", Header,
                    "1\tDay1\tFamily\t가족\ta\ta\ta_s\t1\tfather\t명사\t아버지\t\t\tMy father is tall.\t",
                    "2\tDay1\tSchool\t학교\tb\tb\tb_s\t1\tbook\t명사\t책\t\t\tI read a book.\t",
                    "3\tDay1\tFamily\t가족\tc\tc\tc_s\t1\tmother\t명사\t어머니\t\t\tMy mother cooks.\t");
                // GradeD uses the irregular-verb layout, with no sentence column.
                data.WriteText("GradeD.txt", "No\tDay\tSubject\tImage\tWordAudio\tBase\tPast\tPastParticiple\tMeaning",
                    "1\tDay1\tVerbs 1\td1\td1\tgo\twent\tgone\t가다",
                    "2\tDay1\tVerbs 2\td2\td2\teat\tate\teaten\t먹다",
                    "3\tDay1\tVerbs 1\td3\td3\tsee\tsaw\tseen\t보다");

                PackManager.Initialize();

                Subject family = PackManager.FindSubject("Family");
                Assert.Equal(new[] { "father", "mother" }, family.lcWords.Select(w => w.szWord));
                Assert.Same(family, PackManager.FindStandardWord2("mother").cSubject);
                Subject verbs = PackManager.FindSubject("Verbs 1");
                Assert.Equal(new[] { "go", "see" }, verbs.lcWords.Select(w => w.szWord));
                // IrregularWords[2] is see, the third verb row, so it joins Verbs 1 with go.
                Assert.Same(verbs, PackManager.IrregularWords[2].cSubject);
            }
        }

        [Fact]
        public void TheSampleContentMakesTheGradesReviewsAndExamsTheAppExpects()
        {
            using (AppData data = new AppData())
            {
                data.LoadSampleContent();

                Assert.Equal(4, PackManager.Grades.Count);
                Grade a = PackManager.Grades[0];
                // Grade A has 10 subjects and three terms: weekly reviews over 0-5 and 5-10, and a
                // long-term review over 0-10, each spanning at least 20 words.
                Assert.Equal(10, a.lcSubjects.Count);
                Assert.Equal(new[] { "0-5 True", "5-10 True", "0-10 False" }, a.lcTerms.Select(t => t.iMinInx + "-" + t.iMaxInx + " " + t.bIsShortTerm));
                Assert.All(a.lcTerms, t => Assert.True(t.lcSubjects.SelectMany(s => s.lcWords).Count() >= 20));

                Grade d = PackManager.Grades[3];
                // Grade D's terms are the irregular test and then the phrasal test; the irregular
                // term spans 20 words, and the phrasal term spans 2 subjects.
                Assert.Equal(new[] { Categories.Irregular, Categories.Phrasal }, d.lcTerms.Select(t => t.emCategory));
                Assert.Equal(20, d.lcTerms[0].lcSubjects.SelectMany(s => s.lcWords).Count());
                Assert.Equal(2, d.lcTerms[1].lcSubjects.Count);

                // Every word has exams of types A and D, phrasal words have type C, and irregular
                // words have one type E exam per form 0 to 2; irregular words have an empty
                // sentence.
                Assert.All(PackManager.Words, w => Assert.Same(w, PackManager.FindExamA(w).cWord));
                Assert.All(PackManager.Words, w => Assert.Same(w, PackManager.FindExamD(w).cWord));
                Assert.All(PackManager.PhrasalWords, w => Assert.Same(w, PackManager.FindExamC(w).cWord));
                Assert.All(PackManager.IrregularWords, w => Assert.All(new[] { 0, 1, 2 }, s => Assert.Same(w, PackManager.FindExamE(s, w).cWord)));
                Assert.All(PackManager.IrregularWords, w => Assert.Equal(string.Empty, w.szSentence));
            }
        }

        [Fact]
        public void AReviewIsAvailableOnlyOnceEachOfItsSubjectsIsComplete()
        {
            using (AppData data = new AppData())
            {
                data.LoadSampleContent();
                // The preference is set before PDSubjects.Initialize, which reads it; four of the
                // first five subjects are complete.
                UnityEngine.PlayerPrefs.SetString("completedSubjects", "Family^School^Food^Animals");
                PDSubjects.Initialize();
                Term weekly = PackManager.FindTerm(0, 0, 5);

                // The 0-5 weekly review stays closed and names Time as the one subject missing.
                Assert.False(weekly.IsAvailable);
                Assert.Equal(new[] { "Time" }, weekly.IncompleteSubjects.Select(s => s.szSubject));

                // Completing Time opens the weekly review, while the 0-10 long-term review stays
                // closed because subjects from 5 on are incomplete.
                PDSubjects.SetSubjectComplete(PackManager.FindSubject("Time"));
                Assert.True(weekly.IsAvailable);
                Assert.False(PackManager.FindTerm(0, 0, 10).IsAvailable);
            }
        }
    }
}
