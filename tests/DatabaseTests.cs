/*
 * Checks the local study database directly, without the player screen. The first test checks that
 * the file is created from the sample content with the expected subject names. The second checks
 * that AppController's static save methods add up time, count, dates and the pass flag on the
 * current subject's row.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace VocaTests
{
    /// <summary>The app's study record in VOCA_TEST.db, through dbAccess and AppController.</summary>
    public class DatabaseTests
    {
        /// <summary>
        /// Creates a dbAccess component on a new GameObject and registers it as AppController.db,
        /// so the static save methods write through it. Only then does it open the file named by
        /// AppController.dbName.
        /// </summary>
        static dbAccess OpenDatabase()
        {
            dbAccess db = new GameObject("db").AddComponent<dbAccess>();
            AppController.db = db;
            db.OpenDB(AppController.dbName);
            return db;
        }

        [Fact]
        public void TheDatabaseIsMadeWithARowForEachCellOfTheSampleContent()
        {
            using (AppData data = new AppData())
            {
                data.LoadSampleContent();
                dbAccess db = OpenDatabase();

                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(data.Folder, "VOCA_TEST.db")));
                // Spot-checks subject names at fixed No values. The names on rows with sec_no 0
                // must be exactly the subjects PackManager loaded; both lists are sorted, so order
                // does not matter.
                Assert.Equal(new[] { "Family", "Weekly Review", "LongTerm Review", "Travel", "A-B-C Verbs 1", "Irregular Verb Test", "Phrasal Verb Test" },
                    new[] { 1, 6, 13, 56, 138, 142, 145 }.Select(no => db.SingleSelectWhere("Voca1StudyList", "subject_name", "No", "=", no.ToString())[0]));
                var names = db.SingleSelectWhere2("Voca1StudyList", "subject_name", "sec_no", "=", "0");
                Assert.Equal(PackManager.Subjects.Select(s => s.szSubject).OrderBy(s => s), names.OrderBy(s => s));
                db.CloseDB();
            }
        }

        [Fact]
        public void StudyTimeCountAndDatesAddUpOnTheSubjectsRow()
        {
            using (AppData data = new AppData())
            {
                dbAccess db = OpenDatabase();
                // testNum 2 matches row No 2, the row every save call below is checked against.
                AppController.testNum = 2;

                // Two sessions of 3725 and 10 seconds add up to attend_time 3735, which
                // LoadStudyTime shows as 01:02:15 (3600 + 120 + 15).
                AppController.startTime = DateTime.Now.AddSeconds(-3725);
                AppController.SaveStudyTime();
                AppController.startTime = DateTime.Now.AddSeconds(-10);
                AppController.SaveStudyTime();
                AppController.SaveStudyCount();
                AppController.SaveStudyCount();
                AppController.SaveStudyDate();
                // Back-dating both dates and saving again shows that the first date is kept, while
                // the last date moves to today.
                db.UpdateIntoWhere("Voca1StudyList", "attend_last_date", "'2000-01-01'", "No", "=", "2");
                db.UpdateIntoWhere("Voca1StudyList", "attend_first_date", "'2000-01-01'", "No", "=", "2");
                AppController.SaveStudyDate();
                AppController.SavePassed();

                string[] row = db.MultipleSelectWhere("Voca1StudyList", new[] { "attend_time", "attend_cnt", "attend_first_date", "attend_last_date", "is_passed" }, "No", "=", "2");
                Assert.Equal(new[] { "3735", "2", "2000-01-01", DateTime.Now.ToString("yyyy-MM-dd"), "Y" }, row);
                Assert.Equal("01:02:15", AppController.LoadStudyTime());
                db.CloseDB();
            }
        }
    }
}
