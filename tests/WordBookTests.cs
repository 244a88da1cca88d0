/*
 * Drives the running app through PlayerSession by sending named UI events and setting widget
 * values, then checks the rendered screen text, the log, database rows and stored prefs. Each UI
 * test starts from the stored lecture plus the saved and missed words in Saved. Helpers open the
 * range selector through the side menu, run a search, and read word labels out of a screen dump.
 * One test instead plays files on disk through the audio source directly. Each step waits for the
 * view or text the next step depends on before it goes on.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace VocaTests
{
    /// <summary>The word book, the word audio, the search and the word card, behind the licence where the side menu checks it.</summary>
    public class WordBookTests
    {
        /// <summary>
        /// Prefix for every UI path passed to Run; each path is this prefix followed by a view
        /// path.
        /// </summary>
        const string Root = "UI Root/_Root/";
        /// <summary>
        /// Prefs lines in "key\tvalue" form, added after the stored lecture: favourites hold word
        /// indices 1, 2 and 51, and missed holds 3. The tests below see these as father, mother,
        /// trip and brother.
        /// </summary>
        static readonly string[] Saved = PlayerSession.StoredLecture.Concat(new[]
        {
            "favWordsList\t[{\"inx\":1},{\"inx\":2},{\"inx\":51}]", "missedWordsList\t[{\"inx\":3}]",
        }).ToArray();

        /// <summary>
        /// Goes through Learner's side menu, which the class summary says checks the licence, and
        /// returns the screen once the range selector is shown.
        /// </summary>
        static string OpenRangeSelector(PlayerSession app)
        {
            new Learner(app).SideMenu("OnAudio");
            return app.WaitFor("P_WordRangeSelectorView");
        }

        /// <summary>Types the query into the top menu's search bar (opening the search first) and searches.</summary>
        static string Search(PlayerSession app, string query)
        {
            // Opens the search only when it is not already on screen, so a second call reuses the
            // open bar and replaces the query. The first call needs the main view up before the
            // top menu's search button is sent.
            if (!app.Screen().Contains("P_SearchView"))
            {
                app.WaitFor("P_MainView");
                app.Run("send " + Root + "P_TopMenuView OnSearchButton");
                app.WaitFor("P_SearchView");
            }
            // The text is set before OnSearchBar is sent, and the screen is read right after the
            // send with no wait.
            app.Run("set " + Root + "P_TopMenuView/objTitle_Search/uiTitle_Search " + query);
            app.Run("send " + Root + "P_TopMenuView OnSearchBar");
            return app.Screen();
        }

        /// <summary>
        /// Returns the word cells' labels in screen order, joined by commas. The first cell has no
        /// "#n" suffix and later ones have #1, #2 and so on, so the optional group matches both,
        /// and group 2 holds the quoted word. Three cells give "father,mother,trip"; no cells give
        /// "".
        /// </summary>
        static string Words(string screen)
        {
            return string.Join(",", Regex.Matches(screen, @"P_WordsListCell(#\d+)?/ulWord  ""([^""]*)""").Cast<Match>().Select(m => m.Groups[2].Value));
        }

        [Fact]
        public void TheRangeSelectorOpensTheMissedAndSavedWordsAndTheChosenSubjectsAudio()
        {
            using (PlayerSession app = new PlayerSession(true, true, Saved))
            {
                OpenRangeSelector(app);
                app.Run("send " + Root + "P_WordRangeSelectorView OnMissedWords");
                // Waits for the first word cell rather than the view, so the list is filled before
                // it is read.
                string missed = app.WaitFor("P_WordsListCell/ulWord");
                Assert.Contains("ulTitle_Text  \"틀린 단어 듣기\"", missed);
                Assert.Equal("brother", Words(missed));

                // Each list is opened fresh from the range selector, so the test goes back to it
                // before the next one.
                app.Run("send " + Root + "P_TopMenuView OnBackButton");
                app.WaitFor("P_WordRangeSelectorView");
                app.Run("send " + Root + "P_WordRangeSelectorView OnFavWords");
                // Cell #2 is the third cell, so waiting for it makes sure all three saved words
                // are listed.
                Assert.Equal("father,mother,trip", Words(app.WaitFor("P_WordsListCell#2/ulWord")));

                app.Run("send " + Root + "P_TopMenuView OnBackButton");
                app.WaitFor("P_WordRangeSelectorView");
                app.Run("send " + Root + "P_WordRangeSelectorView OnSubjects");
                Assert.Contains("P_GradeSelectorView/ubNext", app.WaitFor("P_GradeSelectorView/GradeA"));
                // Both grades are chosen before Next. The wait above then checks that the subject
                // list runs past cell #10, "Travel".
                app.Run("send " + Root + "P_GradeSelectorView OnGradeA");
                app.Run("send " + Root + "P_GradeSelectorView OnGradeB");
                app.Run("send " + Root + "P_GradeSelectorView OnNextButton");
                Assert.Contains("P_SubjectSelectorCell#10/ulSubject  \"Travel\"", app.WaitFor("P_SubjectSelectorCell#11/ulSubject"));
                // Cells 0 and 10 are selected, and their audio starts at 1 of 10 on father.
                app.Run("send " + Root + "P_SubjectSelectorView/ugHolder/P_SubjectSelectorCell#0 OnSelectSubject");
                app.Run("send " + Root + "P_SubjectSelectorView/ugHolder/P_SubjectSelectorCell#10 OnSelectSubject");
                app.Run("send " + Root + "P_SubjectSelectorView OnAudioListen");
                string audio = app.WaitFor("ulProgress  \"1 / 10\"");
                Assert.Contains("ulWord  \"father\"", audio);
                Assert.Contains("ulProgress  \"1 / 10\"", audio);
            }
        }

        [Fact]
        public void RemovingSavedWordsUnderAGradeFilterRemovesTheOnesSelected()
        {
            using (PlayerSession app = new PlayerSession(true, true, Saved))
            {
                // Rewrites the Family and Travel rows' word lists, so the removal below shows up
                // in the table.
                app.Sql("UPDATE Voca1StudyList SET vocabulary_word_list = 'father,mother' WHERE subject_name = 'Family'");
                app.Sql("UPDATE Voca1StudyList SET vocabulary_word_list = 'trip' WHERE subject_name = 'Travel'");
                OpenRangeSelector(app);
                app.Run("send " + Root + "P_WordRangeSelectorView OnFavWords");
                string list = app.WaitFor("P_WordsListCell#2/ulWord");
                Assert.Contains("P_WordsListCell#2/ulDefinition  \"여행\"", list);
                Assert.Contains("P_WordsListCell#0/usType  sprite:voca_icon_01_2", list);

                // Choosing this grade filter leaves only trip visible.
                app.Run("set " + Root + "P_WordsListView/uplGradeSelection 5, 6학년");
                Assert.Equal("trip", Words(app.Screen()));
                // Ticking the one visible cell switches the select-all button to the label checked
                // below.
                app.Run("set " + Root + "P_WordsListView/udpHolder/P_WordsListCell/utgSelect true");
                Assert.Contains("selectAll1  \"선택해제\"", app.Screen());
                // With a word ticked, this send brings up an OK/Cancel box whose text is checked.
                // OK removes the ticked word.
                app.Run("send " + Root + "P_WordsListView OnDeselectAll");
                Assert.Contains("지우시겠습니까?", app.WaitFor("P_MessageBox_OkCancel/B_Ok"));
                app.Run("send " + Root + "P_MessageBox_OkCancel/B_Ok OnClick");
                app.Run("set " + Root + "P_WordsListView/uplGradeSelection 전체");
                // After OK and resetting the filter to all grades, the test waits up to 10 s for
                // the box to close; father and mother remain.
                Assert.Equal("father,mother", Words(app.WaitFor(s => !s.Contains("P_MessageBox"), 10f)));
                // The removal cleared row 56's word list and left row 1's list unchanged.
                Assert.Equal("", app.Row(56)["vocabulary_word_list"]);
                Assert.Equal("father,mother", app.Row(1)["vocabulary_word_list"]);

                // One cell is listened to first. Listen-all then runs over the two remaining
                // words, starting at 1 / 2.
                app.Run("send " + Root + "P_WordsListView/udpHolder/P_WordsListCell#1 OnListenButton");
                app.Run("send " + Root + "P_WordsListView OnSelectAll");
                app.Run("send " + Root + "P_WordsListView OnListenAll");
                Assert.Contains("ulProgress  \"1 / 2\"", app.WaitFor("ulProgress  \"1 / 2\""));
                Assert.Contains("AudioSource plays a_family_02", app.Log);

                // The favourites pref read after the restart must no longer hold inx 51.
                app.Restart();
                app.WaitFor("P_MainView");
                Assert.DoesNotMatch("\"inx\":51", app.Pref("favWordsList"));
            }
        }

        [Fact]
        public void TheWordAudioPlaysAsTheSettingsSayAndMovesThroughTheWords()
        {
            // Adds a repeat count of 2 and play type 1 to the saved prefs.
            using (PlayerSession app = new PlayerSession(true, true, Saved.Concat(new[] { "audioRepeatCount\t2", "audioPlayType\t1" }).ToArray()))
            {
                OpenRangeSelector(app);
                app.Run("send " + Root + "P_WordRangeSelectorView OnFavWords");
                app.WaitFor("P_WordsListCell#2/ulWord");
                app.Run("send " + Root + "P_WordsListView OnSelectAll");
                app.Run("send " + Root + "P_WordsListView OnListenAll");
                app.WaitFor("ulProgress  \"1 / 3\"");
                app.Run("send " + Root + "P_WordAudioView OnPlayButton");
                // Waits up to 20 s because each word is played twice before the player moves on.
                Assert.Contains("ulProgress  \"2 / 3\"", app.WaitFor("ulProgress  \"2 / 3\"", 20f));
                // The first five clips show the repeat count at work: a_family_01 and its _s clip,
                // twice, then the next word's a_family_02.
                Assert.Equal(new[] { "a_family_01", "a_family_01_s", "a_family_01", "a_family_01_s", "a_family_02" },
                    Regex.Matches(app.Log, @"AudioSource plays (\S+)").Cast<Match>().Select(m => m.Groups[1].Value).Take(5));

                app.Run("send " + Root + "P_WordAudioView OnPauseButton");
                Assert.Contains("P_WordAudioView/objPlay", app.WaitFor("P_WordAudioView/objPlay"));
                // Prev from word 2 goes back to word 1, father.
                app.Run("send " + Root + "P_WordAudioView OnPrevAudio");
                Assert.Contains("ulWord  \"father\"", app.WaitFor("ulProgress  \"1 / 3\""));
                app.Run("send " + Root + "P_WordAudioView OnRepeatButton");
                app.Run("set " + Root + "P_WordAudioView/uslVolume 0.5");
                Assert.Contains("uslVolume  value:0.50", app.Screen());

                app.Run("send " + Root + "P_TopMenuView OnBackButton");
                app.WaitFor(s => !s.Contains("P_WordAudioView"), 10f);
                app.Run("send " + Root + "P_WordsListView OnSelectAll");
                app.Run("send " + Root + "P_WordsListView OnListenAll");
                // Reopening the audio view shows repeat as off.
                Assert.Contains("P_WordAudioView/usRepeat  off", app.WaitFor("ulProgress  \"1 / 3\""));
                // Prev from the first word wraps to 3 / 3, and the player then comes round to 1 /
                // 3 again. From the last b_travel_01 play onward, the log must not contain
                // a_family_01.
                app.Run("send " + Root + "P_WordAudioView OnPrevAudio");
                app.WaitFor("ulProgress  \"3 / 3\"");
                app.WaitFor("ulProgress  \"1 / 3\"");
                Assert.DoesNotContain("a_family_01", app.Log.Substring(app.Log.LastIndexOf("plays b_travel_01")));
            }
        }

        [Fact]
        public void AMissingFileEndsItsLoadAndAWordAskedForWhileAnotherLoadsIsPlayed()
        {
            // AppData supplies a folder for the test's files.
            using (AppData data = new AppData())
            {
                // Builds three paths, but only "first" and "second" are created, by copying the
                // placeholder; "missing" never exists.
                string[] files = new[] { "missing", "first", "second" }.Select(f => Path.Combine(data.Folder, f + ".mp3")).ToArray();
                File.Copy(Path.Combine(VocaServer.ReplacementServer.FindDataFolder(), "placeholder.mp3"), files[1]);
                File.Copy(files[1], files[2]);
                Belvovo.Netko.Initialize();
                EditorVocaAudioSource audio = EditorVocaAudioSource.Initialize();
                UnityEngine.AudioSource source = audio.GetComponent<UnityEngine.AudioSource>();
                try
                {
                    // Playing the missing file must end within 2 s, so IsPlaying becomes false.
                    audio.Play(new[] { files[0] }, true);
                    Assert.True(UnityEngine.EngineLoop.RunUntil(() => !audio.IsPlaying(), 2f));
                    // "second" is requested while "first" may still be loading, and the source
                    // must end up playing "second".
                    audio.Play(new[] { files[1] }, true);
                    audio.Play(new[] { files[2] }, true);
                    Assert.True(UnityEngine.EngineLoop.RunUntil(() => source.isPlaying, 2f));
                    Assert.Equal("second", source.clip.name);
                }
                finally
                {
                    // Resets the engine loop in finally, so it is reset even when an assertion
                    // fails.
                    UnityEngine.EngineLoop.Reset();
                }
            }
        }

        [Fact]
        public void WithoutALectureTheSearchLooksAtTheFirstFiftyWords()
        {
            using (PlayerSession app = new PlayerSession())
            {
                // "other" finds mother and then brother, in that order.
                string found = Search(app, "other");
                Assert.Equal(new[] { "mother", "brother" }, Regex.Matches(found, @"P_SearchCell(#\d+)?/ulWord  ""([^""]*)""").Cast<Match>().Select(m => m.Groups[2].Value));

                // Without a lecture, searching for "trip" shows no cells, in line with the test
                // name's first fifty words.
                Assert.DoesNotContain("P_SearchCell", Search(app, "trip"));

                // Resetting the search bar empties its input before the search is closed.
                app.Run("send " + Root + "P_TopMenuView OnSearchBarReset");
                Assert.Contains("uiTitle_Search  input:\"\"", app.Screen());
                app.Run("send " + Root + "P_SearchView OnCloseSearch");
                Assert.DoesNotContain("P_SearchView", app.WaitFor(s => !s.Contains("P_SearchView"), 10f));
            }
        }

        [Fact]
        public void AWordCardFromTheSearchSavesTheWordPlaysItAndClosesBackToTheSearch()
        {
            using (PlayerSession app = new PlayerSession())
            {
                Search(app, "o'clock");
                app.Run("send " + Root + "P_SearchView/ugHolder/P_SearchCell SelectWord");
                // Waits until the word card is shown with its sentence translation and the main
                // view is gone. The third argument describes what is being waited for.
                string card = app.WaitFor(s => s.Contains("P_StudyTypeDView/upSentenceMode/ulSentenceTrans  \"") && !s.Contains("P_MainView/"), 10f, "the word card alone");
                Assert.Contains("upWordMode/ulWord  \"o'clock\"", card);
                Assert.Contains("ulSentence  \"It is seven o'clock now.\"", card);

                // Three toggles: the first shows learning_my_voca_icon, the second shows
                // learning_my_voca2_icon, and the third leaves it like the first. The check after
                // the restart shows that this state keeps the word saved.
                app.Run("send " + Root + "P_StudyTypeDView OnWordFav");
                Assert.Contains("ubFav  button:learning_my_voca_icon", app.Screen());
                app.Run("send " + Root + "P_StudyTypeDView OnWordFav");
                Assert.Contains("ubFav  button:learning_my_voca2_icon", app.Screen());
                app.Run("send " + Root + "P_StudyTypeDView OnWordFav");
                app.Run("send " + Root + "P_StudyTypeDView OnAudioListen");

                app.Run("send " + Root + "P_TopMenuView OnBackButton");
                // Going back shows the search again over the main view, with the query kept.
                string back = app.WaitFor(s => s.Contains("P_SearchView/") && s.Contains("P_MainView/") && !s.Contains("P_StudyTypeDView"), 10f);
                Assert.Contains("uiTitle_Search  input:\"o'clock\"", back);
                Assert.Contains("AudioSource plays a_time_04", app.Log);
                app.Restart();
                // (?!\d) stops the index from matching the start of a longer number, such as 1
                // inside 12.
                Assert.Matches("\"inx\":" + Learner.WordIndex("o'clock") + "(?!\\d)", app.Pref("favWordsList"));
            }
        }
    }
}
