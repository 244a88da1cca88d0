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
                PlayerPrefs.SetString("favWordsList", "[{\"inx\":1},{\"inx\":51},{\"inx\":61}]");
                PlayerPrefs.SetString("missedWordsList", "[{\"inx\":3}]");
                PDFavWords.Initialize();
                PDMissedWords.Initialize();

                WordsListModel saved = new WordsListModel();
                saved.LinkParameters(new ObjectMap().SetValue(MapKeys.WordsList_Modes, (int)WordsListModes.Bookmarked));
                Assert.Equal(new[] { "father", "trip", "nature" }, saved.lcWords.Select(i => i.cWord.szWord));
                saved.iFilterMode = 2;
                saved.DetermineWordsList();
                Assert.Equal(new[] { "trip" }, saved.lcWords.Select(i => i.cWord.szWord));

                WordsListModel missed = new WordsListModel();
                missed.LinkParameters(new ObjectMap().SetValue(MapKeys.WordsList_Modes, (int)WordsListModes.Missed));
                Assert.Equal(new[] { "brother" }, missed.lcWords.Select(i => i.cWord.szWord));

                PDFavWords.AddWord(PackManager.FindWord(2));
                PDFavWords.RemoveWord(PackManager.FindWord(51));
                PDFavWords.Save();
                PDFavWords.Initialize();
                Assert.Equal(new[] { 1, 61, 2 }, Enumerable.Range(0, PDFavWords.Count()).Select(i => PDFavWords.Get(i).iInx));
            }
        }
    }
}
