/*
 * Calls the word list model, the saved and missed word stores and a list cell directly on content
 * in AppData, without the running UI. The first test seeds the prefs, builds saved and missed
 * lists, filters one by grade, and checks that changes to the favourites survive a save and
 * reload. The second writes a two-row pack file and checks the cell's icon and definition layout.
 */
using System.Linq;
using Belvovo;
using UnityEngine;
using Xunit;

namespace VocaTests
{
    /// <summary>The word book's lists and the saved words behind them.</summary>
    public class WordListTests
    {
        [Fact]
        public void TheWordBookListsSavedOrMissedWordsAndFiltersThemByGrade()
        {
            using (AppData data = new AppData())
            {
                data.LoadSampleContent();
                // The prefs are set before Initialize so that the stores load them.
                PlayerPrefs.SetString("favWordsList", "[{\"inx\":1},{\"inx\":51},{\"inx\":61}]");
                PlayerPrefs.SetString("missedWordsList", "[{\"inx\":3}]");
                PDFavWords.Initialize();
                PDMissedWords.Initialize();

                WordsListModel saved = new WordsListModel();
                saved.LinkParameters(new ObjectMap().SetValue(MapKeys.WordsList_Modes, (int)WordsListModes.Bookmarked));
                // Order follows the stored list: 1, 51 and 61 give father, trip and nature.
                Assert.Equal(new[] { "father", "trip", "nature" }, saved.lcWords.Select(i => i.cWord.szWord));
                // DetermineWordsList rebuilds lcWords after iFilterMode changes; filter 2 keeps
                // only trip.
                saved.iFilterMode = 2;
                saved.DetermineWordsList();
                Assert.Equal(new[] { "trip" }, saved.lcWords.Select(i => i.cWord.szWord));

                WordsListModel missed = new WordsListModel();
                missed.LinkParameters(new ObjectMap().SetValue(MapKeys.WordsList_Modes, (int)WordsListModes.Missed));
                Assert.Equal(new[] { "brother" }, missed.lcWords.Select(i => i.cWord.szWord));

                // Adding 2 and removing 51, then saving and reloading, gives 1, 61, 2: the added
                // word goes last and the rest keep their order.
                PDFavWords.AddWord(PackManager.FindWord(2));
                PDFavWords.RemoveWord(PackManager.FindWord(51));
                PDFavWords.Save();
                PDFavWords.Initialize();
                Assert.Equal(new[] { 1, 61, 2 }, Enumerable.Range(0, PDFavWords.Count()).Select(i => PDFavWords.Get(i).iInx));
            }
        }

        [Fact]
        public void ARowsSecondMeaningIsLaidOutForItsOwnType()
        {
            using (AppData data = new AppData())
            {
                // The second row leaves the leading columns empty and repeats hello with another
                // part of speech and meaning, so it is laid out as hello's second meaning.
                data.WriteText("GradeA.txt", PackTests.Header,
                    "1\tDay1\tGreetings\t인사\ta\ta\ta_s\t1\thello\t감탄사\t안녕\t\t\tHello, Tom.\t안녕, 톰.",
                    "\t\t\t\t\t\t\t\thello\t명사\t인사\t\t\t\t");
                PackManager.Initialize();

                WordsListGroup.WordsListCell cell = Object.Instantiate((GameObject)Resources.Load("_UI/P_WordsListCell")).GetComponent<WordsListGroup.WordsListCell>();
                cell.Initialize(new WordsListModel.Item(PackManager.FindStandardWord2("hello")));
                // Checks both type icons' sprites and widths, and the width of the second
                // definition.
                Assert.Equal(new object[] { "voca_icon_08", 100, "voca_icon_01_2", 42, 464 },
                    new object[] { cell.usType.spriteName, cell.usType.width, cell.usType2.spriteName, cell.usType2.width, cell.ulDefinition2.width });
            }
        }
    }
}
